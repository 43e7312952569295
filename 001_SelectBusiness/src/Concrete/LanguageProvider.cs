/*
 * Translates keys through a per-language word list loaded from an ILanguageDataProvider, and tells
 * registered listeners when the language changes. Every translation call passes a language and
 * assigns it to CurrentLanguage. Asking for a different language therefore reloads the list and
 * notifies listeners before the lookup. GetTranslatedText finds [key.Name] tokens in text and
 * replaces each with GetTranslatedWord's result. Listeners are held through weak references, so
 * the provider does not keep them alive, and dead ones are dropped while notifying.
 */
using System;
using System.Collections.Generic;
using SelectBusiness.Abstract;
using SelectBusiness.ViewModels;

namespace SelectBusiness.Concrete
{
    public class LanguageProvider : ILanguageProvider
    {
        Dictionary<string, string> _wordList;
        string _language;
        ILanguageDataProvider _languageDataProvider;
        private readonly List<WeakReference> _listeners;
        private readonly object _sync = new object();

        private static LanguageProvider _instance;

        /// <summary>
        /// Lazily creates one shared instance. The argument is used only on the call that creates
        /// it and is ignored afterwards.
        /// </summary>
        public static LanguageProvider GetInstance(ILanguageDataProvider languageDataProvider)
        {
            if (_instance == null)
            {
                _instance = new LanguageProvider(languageDataProvider);
            }

            return _instance;
        }

        public string CurrentLanguage
        {
            get
            {
                return _language;
            }

            set
            {
                if (_language != value)
                {
                    // The first assignment, from null, loads the word list without notifying.
                    // Later changes notify listeners once the new list is in place.
                    bool firstLanguage = _language == null;
                    _language = value;
                    _wordList = _languageDataProvider.GetLanguageData(_language);

                    if (firstLanguage == false)
                    {
                        this.OnLanguageChanged();
                    }
                }
            }
        }

        public LanguageProvider(ILanguageDataProvider languageDataProvider)
        {
            _listeners = new List<WeakReference>();
            _languageDataProvider = languageDataProvider;
        }

        public string GetTranslatedWord(string language, string key)
        {
            Dictionary<string, string> wordList;
            // Setting the language and taking the word list happen under one lock, so the list
            // read matches the language just set.
            lock (_sync)
            {
                this.CurrentLanguage = language;
                wordList = _wordList;
            }
            if (wordList.ContainsKey(key))
            {
                return wordList[key];
            }

            // A missing key comes back unchanged, so untranslated tokens show the bare key.
            return key;
        }

        public string GetTranslatedText(string language, string text)
        {
            this.CurrentLanguage = language;

            if (text != null)
            {
                // Matches "[key." followed by anything up to the next "]". In "[key.Currency_EUR]
                // (EUR)", stripping the brackets and prefix leaves the key Currency_EUR.
                System.Text.RegularExpressions.Regex rx = new System.Text.RegularExpressions.Regex(@"\[key\.[^\]]*\]");
                System.Text.RegularExpressions.MatchCollection matches = rx.Matches(text);

                foreach (System.Text.RegularExpressions.Match match in matches)
                {
                    string matchString = match.ToString();

                    string key = matchString.Replace("[key.", "").Replace("]", "");

                    string translated = this.GetTranslatedWord(language, key);

                    if (translated != null)
                    {
                        // Replace swaps every occurrence, so a token repeated in the text is fully
                        // handled on its first match.
                        text = text.Replace(matchString, translated);
                    }
                }
            }

            return text;
        }


        public List<LanguageViewModel> GetAvailableLanguages()
        {
            return _languageDataProvider.GetAvailableLanguages();
        }

    #region Listeners
        
        public void AddListener(ILanguageChangedEventListener listener)
        {
            // A long weak reference (trackResurrection true). The list never holds the listener
            // strongly.
            WeakReference weakListener = new WeakReference(listener, true);
            _listeners.Add(weakListener);
        }

        public void RemoveListener(ILanguageChangedEventListener listener)
        {
            // Iterates over a copy so entries can be removed during the loop. Targets are compared
            // by reference.
            foreach (WeakReference weakListener in _listeners.ToArray())
            {
                if (weakListener.Target == listener)
                {
                    _listeners.Remove(weakListener);
                }
            }
        }

        private void OnLanguageChanged()
        {
            // Iterates over a copy so listeners whose target was collected can be removed while
            // the others are informed.
            foreach (WeakReference weakListener in _listeners.ToArray())
            {
                var listener = (ILanguageChangedEventListener)weakListener.Target;

                if (listener == null)
                {
                    _listeners.Remove(weakListener);
                }
                else
                {
                    listener.InformLanguageChanged();
                }
            }
        }

        /// <summary>
        /// Reloads the current language's list and notifies listeners even though the language has
        /// not changed.
        /// </summary>
        public void ReloadLanguageData()
        {
            _wordList = _languageDataProvider.GetLanguageData(_language);
            this.OnLanguageChanged();
        }
        #endregion
    }
}
