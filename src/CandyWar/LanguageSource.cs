/*
 * Holds one language's localized terms, each a key with text, a sprite or a font, chosen by
 * termType.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CandyWar
{
    [Serializable]
    public class TermData
    {
        public string key;
        public TermType termType;
        [Multiline] public string text;
        public Sprite sprite;
        public Font font;
    }

    public class LanguageSource : MonoBehaviour
    {
        public string languageName;
        public string languageCode;
        public string appName;

        public List<TermData> termData = new List<TermData>();
    }
}
