/*
 * Every call reads the whole file into a list of lines, finds the section header and then the key
 * by scanning down to the next header, and a write edits that list and rewrites the file in full.
 * Nothing is cached, so each read sees the file as it is now; the integer calls wrap the string
 * ones with the invariant culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace AccountingProject.DataAccess
{
    /// <summary>
    /// An INI file of [sections] and key=value lines. Reads give the default for a missing file,
    /// section or key; writes add the section or key where needed and save the file at once.
    /// Section and key names are matched without regard to case.
    /// </summary>
    public class IniFile
    {
        private readonly string _path;

        public IniFile(string path)
        {
            _path = path;
        }

        public string GetString(string section, string key, string defaultValue)
        {
            var lines = ReadLines();
            int index = FindKey(lines, section, key);
            // The value is all text after the first '=', trimmed, so a line "Port = 25 " gives
            // "25" and "A=b=c" gives "b=c".
            return index < 0 ? defaultValue : lines[index].Substring(lines[index].IndexOf('=') + 1).Trim();
        }

        public int GetInteger(string section, string key, int defaultValue)
        {
            int value;
            // A missing key makes GetString return null, which TryParse rejects, so both a missing
            // key and text such as "abc" give defaultValue.
            return int.TryParse(GetString(section, key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public void WriteString(string section, string key, string value)
        {
            var lines = ReadLines();
            int index = FindKey(lines, section, key);
            if (index >= 0)
                lines[index] = key + "=" + value;
            else
            {
                int start = FindSection(lines, section);
                if (start < 0)
                {
                    lines.Add("[" + section + "]");
                    lines.Add(key + "=" + value);
                }
                else
                {
                    // A new key goes after the section's last line, just before the next header or
                    // at the file's end, so it stays inside its section.
                    int end = start + 1;
                    while (end < lines.Count && !IsSection(lines[end]))
                        end++;
                    lines.Insert(end, key + "=" + value);
                }
            }
            File.WriteAllLines(_path, lines);
        }

        public void WriteInteger(string section, string key, int value)
        {
            WriteString(section, key, value.ToString(CultureInfo.InvariantCulture));
        }

        private List<string> ReadLines()
        {
            return File.Exists(_path) ? File.ReadAllLines(_path).ToList() : new List<string>();
        }

        private static bool IsSection(string line)
        {
            line = line.Trim();
            return line.StartsWith("[") && line.EndsWith("]");
        }

        private static int FindSection(List<string> lines, string section)
        {
            // Brackets and spaces are trimmed before comparing, so "[ Mail ]" matches "mail"; if a
            // section appears twice, only the first one counts.
            return lines.FindIndex(l => IsSection(l) && string.Equals(l.Trim().Trim('[', ']').Trim(), section, StringComparison.OrdinalIgnoreCase));
        }

        private static int FindKey(List<string> lines, string section, string key)
        {
            int start = FindSection(lines, section);
            if (start < 0)
                return -1;
            for (int i = start + 1; i < lines.Count && !IsSection(lines[i]); i++)
            {
                int equals = lines[i].IndexOf('=');
                // equals > 0 skips lines with no '=' or with '=' first; the first matching key in
                // the section wins.
                if (equals > 0 && string.Equals(lines[i].Substring(0, equals).Trim(), key, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }
    }
}
