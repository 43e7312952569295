/*
 * Looks up the two-letter country code for an English country name in the legacy country table
 * read from the resources.
 */
using System.Collections.Generic;
using SelectBusiness.Resources;

namespace SelectBusiness
{
    public static class LegacyConversions
    {
        public static string GetTwoLetterISOCountryCodeFromEnglishName(string name)
        {
            Dictionary<string,string> conversionDictionary = ResourceReader.GetLegacyCountryData();
            // An unknown name gives null instead of throwing.
            return (conversionDictionary.ContainsKey(name)) ?  conversionDictionary[name] : null;
        }
    }
}
