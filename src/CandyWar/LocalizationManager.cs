/*
 * Singleton that picks a default language once in Awake from the device's system language and
 * serves terms from it. It keeps the index of the first LanguageSource whose languageName appears
 * in the lower-cased system language name. GetTerm searches linearly by key, and GetText returns
 * an empty string for a missing or non-text term.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CandyWar
{
    public class LocalizationManager : UnitySingleton<LocalizationManager>
    {
        public LanguageSource[] languages;

        /// <summary>
        /// Stays 0 when no language matches.
        /// </summary>
        private int _defaultLanguageId;

        protected override void Awake()
        {
            base.Awake();

            InitDefaultLanguageId();
        }

        public List<TermData> GetAllTerms()
        {
            return GetDefaultLanguage().termData;
        }

        public TermData GetTerm(string key)
        {
            TermData result = null;
            LanguageSource language = GetDefaultLanguage();
            if (language != null)
            {
                foreach (var termData in language.termData)
                {
                    // When keys repeat, the first matching term wins.
                    if (termData.key == key)
                    {
                        result = termData;
                        break;
                    }
                }
            }

            return result;
        }

        public string GetText(string key)
        {
            TermData termData = GetTerm(key);
            if (termData == null)
            {
                return "";
            }

            if (termData.termType != TermType.Text)
            {
                return "";
            }

            return termData.text;
        }

        LanguageSource GetDefaultLanguage()
        {
            // An out-of-range index, such as with an empty languages array, returns null; GetTerm
            // checks for it.
            if (_defaultLanguageId >= languages.Length)
            {
                return null;
            }

            return languages[_defaultLanguageId];
        }

        public int GetDefaultLanguageId()
        {
            return _defaultLanguageId;
        }

        void InitDefaultLanguageId()
        {
            string systemLanguageName = Application.systemLanguage.ToString().ToLower();

            for (int i = 0; i < languages.Length; i++)
            {
                var languageSource = languages[i];

                if (!string.IsNullOrEmpty(systemLanguageName))
                {
                    // Matching is by substring against the lower-cased name, so languageName must
                    // be lower case. Example: ChineseSimplified becomes "chinesesimplified", which
                    // contains "chinese".
                    if (systemLanguageName.Contains(languageSource.languageName))
                    {
                        _defaultLanguageId = i;
                        break;
                    }
                }
            }
        }

        public static bool IsChinese()
        {
            string systemLanguageName = Application.systemLanguage.ToString().ToLower();
            if (!string.IsNullOrEmpty(systemLanguageName))
            {
                if (systemLanguageName.Contains("chinese"))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
