using System.Collections.Generic;
using System.Linq;
using SelectBusiness.ViewModels;

namespace SelectBusiness.Abstract
{
    /// <summary>
    /// Represents the way to provide language translation for the application.
    /// Clients can change the current language and get the translated text for any word or piece of text.
    /// </summary>
    public interface ILanguageProvider
    {
        /// <summary>
        /// Represents the current language being used by the application
        /// </summary>
        string CurrentLanguage { get; set; }

        /// <summary>
        /// Adds the specified object to the list of event listeners for language changes
        /// So they are informed when the language used by the application changes
        /// </summary>
        /// <param name="listener">The object to inform when the language changes</param>
        void AddListener(ILanguageChangedEventListener listener);

        /// <summary>
        /// Removes the specified object from the list of event listeners for language changes
        /// So they are no longer informed when the language changes
        /// </summary>
        /// <param name="listener">The object to be removed, so it is no longer informed when the language changes</param>
        void RemoveListener(ILanguageChangedEventListener listener);

        /// <summary>
        /// Returns the translated word for the specified language and key
        /// </summary>
        /// <param name="language">The language to return the translated word for</param>
        /// <param name="key">The key of the word to return the translation for</param>
        /// <returns>The translated word</returns>
        string GetTranslatedWord(string language, string key);

        /// <summary>
        /// Returns the translated text for the specified language and suppled plain text
        /// </summary>
        /// <param name="language">The language to return the translated text for</param>
        /// <param name="text">The text to return the translation for</param>
        /// <returns>The translated text</returns>
        string GetTranslatedText(string language, string text);

        /// <summary>
        /// Gets the available languages
        /// </summary>
        /// <returns>A list of available languages</returns>
        List<LanguageViewModel> GetAvailableLanguages();

        /// <summary>
        /// Reloads all language data and informs the system that the current language has changed
        /// </summary>
        void ReloadLanguageData();
    }
}
