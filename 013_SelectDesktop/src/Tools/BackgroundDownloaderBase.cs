/*
 * Keeps the state of a background download in an XML file holding one DownloadData record, found
 * at _dataFolder plus ConfigFile. The expected order is: set _dataFolder, call ConfirmDataFolder,
 * then SetupDownloadInfrastructure, because the other methods read _downloadData or write into
 * that folder.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace SelectDesktop.Tools
{
    public class BackgroundDownloaderBase
    {
        protected string _dataFolder;
        protected long _downloadSize;
        protected long _downloadedSize;
        protected Guid _downloadId;
        protected DownloadData _downloadData;
        public Version _softwareVersion;

        /// <summary>
        /// Empty here, and paths are joined by plain concatenation, so _dataFolder needs a trailing
        /// separator: "D:\\dl\\" with "state.xml" gives "D:\\dl\\state.xml".
        /// </summary>
        protected virtual string ConfigFile => string.Empty;

        public bool DownloadAvailable { get; set; }
        public bool DownloadComplete { get; set; }
        public long DownloadedSize => _downloadedSize;

        public BackgroundDownloaderBase()
        {

        }

        protected void SaveDownloadData(DownloadData data)
        {
            var dataSerializer = new XmlSerializer(typeof(DownloadData));
            using (var writer = XmlWriter.Create(_dataFolder + ConfigFile))
            {
                dataSerializer.Serialize(writer, data);
            }
        }

        protected DownloadData GetDownloadData()
        {
            var dataSerializer = new XmlSerializer(typeof(DownloadData));
            DownloadData data = null;
            // Throws if the file is missing or is not a valid DownloadData document, which is why
            // SetupDownloadInfrastructure checks that it exists first.
            using (var reader = XmlReader.Create(_dataFolder + ConfigFile))
            {
                data = (DownloadData)dataSerializer.Deserialize(reader);
            }
            return data;
        }

        protected void ConfirmDataFolder()
        {
            if (!System.IO.Directory.Exists(_dataFolder))
            {
                System.IO.Directory.CreateDirectory(_dataFolder);
            }
        }

        protected void SetupDownloadInfrastructure()
        {
            if (System.IO.File.Exists(_dataFolder + ConfigFile))
            {
                _downloadData = GetDownloadData();
            }
            else
            {
                _downloadData = new DownloadData();
                SaveDownloadData(_downloadData);
            }

            // A loaded or new record may have no temp file name, so a GUID-based one is assigned
            // and saved at once, and later runs reuse that same temp file.
            if (_downloadData.CurrentTempFile == null)
            {
                _downloadData.CurrentTempFile = $"{Guid.NewGuid()}.tmp";
                SaveDownloadData(_downloadData);
            }
        }

        /// <summary>
        /// Deletes the partial temp file, blanks both hash and info, then saves with a fresh temp
        /// name, so the next download starts from nothing.
        /// </summary>
        protected void ClearDownloadData()
        {
            if (System.IO.File.Exists(_dataFolder + _downloadData.CurrentTempFile))
            {
                System.IO.File.Delete(_dataFolder + _downloadData.CurrentTempFile);
            }
            _downloadData.CurrentDownloadHash = string.Empty;
            _downloadData.CurrentDownloadInfo = string.Empty;
            _downloadData.CurrentTempFile = $"{Guid.NewGuid()}.tmp";
            SaveDownloadData(_downloadData);
        }

        /// <summary>
        /// Like the overload above, but it records newHash and leaves the info untouched, so the
        /// record follows the new download while its bytes restart in a new temp file.
        /// </summary>
        protected void ClearDownloadData(string newHash)
        {
            if (System.IO.File.Exists(_dataFolder + _downloadData.CurrentTempFile))
            {
                System.IO.File.Delete(_dataFolder + _downloadData.CurrentTempFile);
            }
            _downloadData.CurrentDownloadHash = newHash;
            _downloadData.CurrentTempFile = $"{Guid.NewGuid()}.tmp";
            SaveDownloadData(_downloadData);
        }
    }
}
