/*
 * Serializable record of a download in progress: its temp file, hash and info strings.
 */
using System;

namespace SelectDesktop.Tools
{
    [Serializable]
    public class DownloadData
    {

        public string CurrentTempFile { get; set; }

        public string CurrentDownloadHash { get; set; }

        public string CurrentDownloadInfo { get; set; }
    }
}
