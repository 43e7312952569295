/*
 * Loads two pipe-delimited text files embedded in the assembly and turns them into lookup data: a
 * list of currency pairs and a dictionary of legacy country names. Each method reads the whole
 * resource into one string, then walks it line by line, splitting on '|' and keeping only lines
 * that yield exactly two pieces. A resource that cannot be found gives a null stream and therefore
 * an empty result, not an exception. The two methods share no state and can be called in any
 * order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace SelectBusiness.Resources
{
    // Reads embedded resources containing strings data in a single string
    public static class ResourceReader
    {
        public static List<string[]> GetCurrencyData()
        {
            var currencies = new List<string[]>();
            string data = null;

            var assembly = Assembly.GetExecutingAssembly();
            using (Stream stream = assembly.GetManifestResourceStream("SelectBusiness.Resources.Currencies.txt"))
            {
                if (stream != null)
                {
                    using (var reader = new StreamReader(stream))
                    {
                        data = reader.ReadToEnd();
                    }
                }
            }

            if (data != null)
            {
                var dataReader = new StringReader(data);
                while (dataReader.Peek() != -1)
                {
                    string line = dataReader.ReadLine();
                    if (line != null)
                    {
                        // Empty pieces are dropped, so a line such as "A||B" still gives two
                        // pieces and is kept, while "A|" gives one and is skipped.
                        var splitLine = line.Split(new[] {"|"}, StringSplitOptions.RemoveEmptyEntries);
                        if (splitLine.Length == 2)
                            currencies.Add(splitLine);
                    }
                }
            }

            return currencies;
        }

        public static Dictionary<String, String> GetLegacyCountryData()
        {
            var countries = new Dictionary<String, String>();
            string data = null;

            var assembly = Assembly.GetExecutingAssembly();
            using (Stream stream = assembly.GetManifestResourceStream("SelectBusiness.Resources.old-country-names.txt"))
            {
                if (stream != null)
                {
                    using (var reader = new StreamReader(stream))
                    {
                        data = reader.ReadToEnd();
                    }
                }
            }

            if (data != null)
            {
                var dataReader = new StringReader(data);
                while (dataReader.Peek() != -1)
                {
                    string line = dataReader.ReadLine();
                    if (line != null)
                    {
                        var splitLine = line.Split(new[] {"|"}, StringSplitOptions.RemoveEmptyEntries);
                        if (splitLine.Length == 2)
                            countries[splitLine[1]] = splitLine[0];
                    }
                }
            }

            return countries;
        }
    }
}
