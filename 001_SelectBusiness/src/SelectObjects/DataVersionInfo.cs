/*
 * Holds the version, revision and per-file status of loaded data, plus flags and expiry details
 * for a key. Both constructors create an empty status dictionary; the second also sets the key
 * expiry from an OLE Automation date number and sets the key version.
 */
using System;
using System.Collections.Generic;

namespace SelectBusiness.SelectObjects
{
    public class DataVersionInfo
    {
        public int DataVersion { get; set; }

        public int DataRevision { get; set; }

        public string DataFullVersionInfo { get; set; }

        public Dictionary<string, string> DataFileStatus { get; set; }

        public bool KeyFileExists { get; set; }

        public bool DataFilesRequireKey { get; set; }

        public bool SoftwareRequiresKey { get; set; }

        public bool IsInvalidKey { get; set; }

        public DateTime KeyExpiryDate { get; set; }

        public int KeyVersion { get; set; }

        public DataVersionInfo()
        {
            // Both constructors create the dictionary, so DataFileStatus is non-null unless it is
            // later set to null.
            DataFileStatus = new Dictionary<string, string>();
        }

        public DataVersionInfo(double date, int version)
        {
            // DateTime.FromOADate reads the double as an OLE Automation date: days as the whole
            // part and time of day as the fraction.
            KeyExpiryDate = DateTime.FromOADate(date);
            KeyVersion = version;
            DataFileStatus = new Dictionary<string, string>();
        }
    }
}
