using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using SelectBusiness.Abstract;
using SelectBusiness.ViewModels;
using SelectConfiguration;

namespace SelectBusiness.Concrete
{
    // Singleton
    public class LanguageDataProvider : ILanguageDataProvider
    {
        /// <summary>
        /// File names are appended to this by plain concatenation, so it must end with a directory
        /// separator.
        /// </summary>
        protected string LanguagePath { get; set; }

        private static LanguageDataProvider _instance;
        /// <summary>
        /// Whichever of Instance or GetInstance runs first creates the instance. After that, a path
        /// passed to GetInstance is ignored.
        /// </summary>
        public static ILanguageDataProvider Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new LanguageDataProvider();
                }

                return _instance;
            }
        }

        // Providing parameters for path from outside, should be rather used by unit tests
        public static ILanguageDataProvider GetInstance(string languagePath)
        {
            if (_instance == null)
            {
                _instance = new LanguageDataProvider(languagePath);
            }

            return _instance;
        }


        public LanguageDataProvider()
        {
            // Compared exactly with "true", so "True" or "1" counts as false.
            bool allowUpdates = Config.GetSetting("AllowUpdates") == "true";
            string InstallPath = allowUpdates ? Config.GetSetting("LanguagePath") : Config.GetSetting("LanguageInstallPath");

            // With updates allowed, files live under the common application data folder, otherwise
            // beside the application. The parts are joined by concatenation, so the configured
            // path must supply any separator.
            string baseDir = (allowUpdates ?
                                 (Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData))
                                 : (AppDomain.CurrentDomain.BaseDirectory));

                // Appending the build configuration makes InstallPath non-empty, so the Languages
                // fallback below applies only when the configuration is Standard.
                if (Config.BuildConfiguration != BuildVersion.Standard)
                  InstallPath += Config.BuildConfiguration.ToString() + "\\";

            if (!string.IsNullOrWhiteSpace(InstallPath))
                LanguagePath = baseDir + InstallPath;
            else
                LanguagePath = AppDomain.CurrentDomain.BaseDirectory + "\\Languages\\";
        }

        public LanguageDataProvider(string languagePath)
        {
            this.LanguagePath = languagePath;
        }

        // Public interface and implementation
        public Dictionary<string, string> GetLanguageData(string language)
        {
            Dictionary<string, string> languageData = new Dictionary<string, string>();

            try
            {
                // Lookup order is the full code, e.g. "de-AT.csv", then its first two letters
                // "de.csv", then "default.csv", then "en.csv". If none exists, the result is an
                // empty dictionary.
                string filepath = LanguagePath + language + ".csv";

                if (!File.Exists(filepath))
                {
                    // A null language throws here; the catch below turns that into an empty
                    // dictionary.
                    if (language.Length > 2)
                    {
                        language = language.Substring(0, 2);
                        filepath = LanguagePath + language + ".csv";
                    }

                    // Fallback logic: if no valid language file is found the fallback is default
                    if (!File.Exists(filepath))
                    {
                        filepath = LanguagePath + "default.csv";
                    }

                    // Fallback logic: if no valid language file is found the fallback is en
                    if (!File.Exists(filepath))
                    {
                        filepath = LanguagePath + "en.csv";
                    }
                }

                if (File.Exists(filepath))
                {
                    // TextReader preserves the binary structure, if you use StreamReader.ReadToEnd to serve as 
                    // a reader for a StringReader, linefeed will sometimes not lead to a new line
                    TextReader srFile = new StreamReader(filepath, Encoding.Default, true);
                    string fileContent = srFile.ReadToEnd();
                    srFile.Close();
                    srFile.Dispose();

                    StringReader reader = new StringReader(fileContent);

                    // Lines are parsed in order, so a key repeated later overwrites the earlier
                    // value.
                    while (reader.Peek() != -1)
                    {
                        this.ParseLine(ref languageData, reader.ReadLine().Trim());
                    }

                    reader.Close();
                    reader.Dispose();
                }
            }
            catch
            {
                // If there was any trouble parsing the files, return an empty dictionary
                languageData = new Dictionary<string, string>();
            }

            return languageData;
        }

        public List<LanguageViewModel> GetAvailableLanguages()
        {
            List<LanguageViewModel> availableLanguages = new List<LanguageViewModel>();

            // GetFiles returns full paths, which is why LanguagePath is stripped from each name
            // below.
            string[] files = System.IO.Directory.GetFiles(this.LanguagePath);

            foreach (string file in files)
            {
                if (file.EndsWith(".csv") && !file.StartsWith("default"))
                {
                    try
                    {
                        LanguageViewModel vm = new LanguageViewModel();
                        // For example LanguagePath + "fr.csv" gives the code "fr".
                        vm.Code = file.Substring(0, file.Length - 4).Replace(this.LanguagePath, String.Empty);

                        // Only two-letter codes are offered, so region files such as "de-AT" and
                        // "default" are never listed.
                        if (vm.Code.Length == 2)
                        {
                            // An unknown two-letter code throws here and the file is skipped.
                            CultureInfo li = new CultureInfo(vm.Code);
                            vm.DisplayName = li.TextInfo.ToTitleCase(li.NativeName);
                            availableLanguages.Add(vm);
                        }
                    }
                    catch
                    {
                        // Just suppress this error, because the CultureInfo constructor will throw an exception 
                        // when trying to instantiate with an unvalid string. We are just double checking to be safe...
                    }
                }
            }

            return availableLanguages;
        }

        /// <summary>
        /// Splits at the first comma, so values may contain commas. For example, title,"Hello,
        /// world",, gives key "title" and value Hello, world.
        /// </summary>
        protected void ParseLine(ref Dictionary<string, string> wordList, string line)
        {
            // The length guard stops trimming at two characters. Such short lines then fail the
            // check below and are ignored.
            while (line.EndsWith(",") && line.Length > 2)
            {
                line = line.Substring(0, line.Length - 1);
            }

            while (line.StartsWith(",") && line.Length > 2)
            {
                line = line.Substring(1, line.Length - 1);
            }

            // Explicitely checking for length in each iteration is needed for potentially empty strings makes unit tests fail
            if (line.Contains(",") && !line.StartsWith(",") && !line.EndsWith(",") && line.Length > 2)
            {
                string key = line.Substring(0, line.IndexOf(","));
                string value = line.Substring(line.IndexOf(",") + 1, line.Length - key.Length - 1);

                // Quotes are removed only when both ends are quoted and the value is longer than
                // two characters, so "" stays as two quote characters.
                if (value.Length > 2 && value.StartsWith("\"") && value.EndsWith("\""))
                    value = value.Substring(1, value.Length - 2);

                wordList[key.Trim()] = value.Trim();
            }
        }
    }
}
