/*
 * Reads named values from the application's appSettings section, and also reports a fixed build
 * variant and the running assembly's version. Every GetSetting overload passes its arguments on to
 * the three-argument form, which supplies a fallback value and can write that fallback into the
 * executable's configuration file.
 */
using System;
using System.Reflection;
using System.Configuration;


namespace SelectConfiguration
{
    public enum BuildVersion
    {
        CSO = 1,
        CUSTOMER = 2,
        INTERNAL = 3,
        OEM = 4,
        TEST = 99,
        /// <summary>
        /// No build-folder suffix.
        /// </summary>
        Standard = 0,
    }
    
    public class Config
    {
        public static BuildVersion BuildConfiguration
        {
            get
            {
                // Change this value prior to building!
                BuildVersion version = BuildVersion.TEST;
                version = BuildVersion.CUSTOMER;

                return version;
            }

        }

        public static string ConnectionString()
        {
            return GetSetting("ConnectionString");
        }

        public static Version AssemblyVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version;
        }

        /// <summary>
        /// Yuck, this uses the presence or absence of "true" as the field value, rather then a TrueFalse bool field
        /// </summary>
        public static bool AllFamiliesAvailable
        {
            get
            {
                // The comparison is exact and case-sensitive, so "True" or a missing key gives
                // false.
                return GetSetting("AllFamiliesAvailable") == "true";
            }
        }

        public static string GetSetting(string settingName)
        {
            // With no default, a missing key returns null, while a failed read returns an empty
            // string.
            return GetSetting(settingName, null, false);
        }

        public static string GetSetting(string settingName, string defaultValue)
        {
            return GetSetting(settingName, defaultValue, false);
        }

        public static string GetSetting(string settingName, string defaultValue, bool createIfNotExists)
        {
            string value;
            try
            {
                value = ConfigurationManager.AppSettings[settingName];
            }
            catch
            {
                value = "";
            }

            // For example, GetSetting("X", "5") returns "5" when X is absent or empty, but a null
            // or empty default leaves the stored value unchanged.
            if (string.IsNullOrEmpty(value) && !string.IsNullOrEmpty(defaultValue))
            {
                value = defaultValue;
                if (createIfNotExists)
                {
                    Configuration Config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                    Config.AppSettings.Settings.Add(settingName, defaultValue);
                    Config.Save();
                    // Refreshing the section makes later reads see the saved key rather than the
                    // cached one.
                    ConfigurationManager.RefreshSection("appSettings");
                }
            }

            return value;
        }
    }
}
