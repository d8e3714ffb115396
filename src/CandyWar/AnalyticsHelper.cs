/*
 * Builds analytics level labels by putting "lvl" before the number, so 7 becomes "lvl7".
 */
namespace CandyWar
{
    public static class AnalyticsHelper
    {
        public static string CurrentLevel {
            get
            {
                return GetLevel(PlayData.instance.currentLevel);
            }
        }

        public static string GetLevel(int level)
        {
            return "lvl" + level;
        }

    }
}
