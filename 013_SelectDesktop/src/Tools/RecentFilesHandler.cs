using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace SelectDesktop.Tools
{
    /// <summary>
    /// A project file in the recent-files list.
    /// </summary>
    public class RecentFile
    {
        public RecentFile(string fullFileName, DateTime lastAccessed)
        {
            FullFileName = fullFileName;
            LastAccessed = lastAccessed;
        }

        public string FullFileName { get; set; }

        public DateTime LastAccessed { get; set; }

        public override string ToString()
        {
            return FullFileName;
        }
    }

    /// <summary>
    /// Keeps the recent-files list in one setting string: a line per file, holding the time it was
    /// last opened and its path, separated by a '|' (a character no Windows path holds).
    /// </summary>
    public static class RecentFilesHandler
    {
        /// <summary>
        /// The files of the setting, the most recently opened first.
        /// </summary>
        public static List<RecentFile> DeStringifyRecentFiles(string recentFiles)
        {
            var list = new List<RecentFile>();
            foreach (var line in (recentFiles ?? string.Empty).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = line.Split(new[] { '|' }, 2);
                DateTime lastAccessed;
                if (parts.Length == 2 && DateTime.TryParse(parts[0], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out lastAccessed))
                    list.Add(new RecentFile(parts[1], lastAccessed));
            }
            return list.OrderByDescending(r => r.LastAccessed).ToList();
        }

        public static string StringifyRecentFiles(List<RecentFile> recentFiles)
        {
            return string.Join("\n", recentFiles.Select(r => r.LastAccessed.ToString("o", CultureInfo.InvariantCulture) + "|" + r.FullFileName));
        }
    }
}
