using System.Collections.Generic;
using SelectBusiness.ViewModels;

namespace SelectBusiness.Abstract
{
    /// <summary>
    /// Represents a language data source, this could be the database or local data files
    /// </summary>
    public interface ILanguageDataProvider
    {
        /// <summary>
        /// Returns all language data for the specified language
        /// </summary>
        /// <param name="language">The identifier of the language to return</param>
        /// <returns>A dictionary of language keys and translation texts</returns>
        Dictionary<string, string> GetLanguageData(string language);

        /// <summary>
        /// Gets the available languages
        /// </summary>
        /// <returns>A list of available languages</returns>
        List<LanguageViewModel> GetAvailableLanguages();
    }
}
