/*
 * One high-score record: the score plus the character and theme it was set with.
 */
using System;
using UnityEngine;

namespace CandyWar
{
    [Serializable]
    public class HighScoreEntry
    {
        public Int64 score;             // 得分
        public String charId;           // 角色ID
        public String themeId;          // 角色主题（一般来说这两个ID对齐）

        public HighScoreEntry(Int64 score, String characterId, String themeId)
        {
            this.score = score;
            charId = characterId;
            this.themeId = themeId;
        }

        /// <summary>
        /// Both operators compare score only; the ids play no part, and a null operand throws on
        /// member access.
        /// </summary>
        public static Boolean operator >(HighScoreEntry lhs, HighScoreEntry rhs)
        {
            return lhs.score > rhs.score;
        }

        public static Boolean operator <(HighScoreEntry lhs, HighScoreEntry rhs)
        {
            return lhs.score < rhs.score;
        }
    }
}
