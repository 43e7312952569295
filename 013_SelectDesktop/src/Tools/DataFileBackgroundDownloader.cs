/*
 * Keeps a per-user copy of a database update in step with a SOAP update service: it downloads the
 * update in resumable chunks, checks it by SHA-1 and unpacks it for a later install. The
 * constructor or DoDownload asks the service for a download id that matches the build
 * configuration, the data version and revision, and the software version. InitialiseDownload then
 * reconciles the stored hash and any partial temp file with the server. DoDownload appends chunks
 * until the file reaches the server size, and CheckDownloadComplete verifies the file and unpacks
 * it. The static members read only the disk, and InstallDatabaseUpdate moves the unpacked files
 * into shared folders.
 */
namespace SelectDesktop.Tools
{
    using System;
    using System.ComponentModel.Design;
    using System.IO;
    using System.Linq;
    using System.Xml.Serialization;
    using SelectConfiguration;
    using System.Xml;
    using SelectDesktop.DatabaseUpdateService;
    using SelectDesktop.Abstract;
    using Ionic.Zip;


    /// <summary>
    /// Class for downloading data via a background thread.
    /// </summary>
    public class DataFileBackgroundDownloader : BackgroundDownloaderBase
    {
        #region fields

        /// <summary>
        /// Name of the XML file in the download folder that holds the saved download state; the
        /// static readers below write the same name out literally.
        /// </summary>
        protected const string CONFIG_FILE = "db-download-data.xml";

        /// <summary>
        /// Data version and revision sent to the service when asking for a download id; DoDownload
        /// reuses them on every attempt.
        /// </summary>
        public int _dataVersion;
        public int _dataRevision;
        #endregion

        #region properties

        /// <summary>
        /// Optional progress receiver; the three-argument constructor leaves it null, and then
        /// DoDownload reports nothing.
        /// </summary>
        protected IDownloadDelegate DownloadDelegate { get; set; }

        protected override string ConfigFile { get { return CONFIG_FILE; } }

        #endregion

        #region constructors

        public DataFileBackgroundDownloader(int dataVersion, int dataRevision, Version softwareVersion, IDownloadDelegate downloadDelegate)
        {
            DownloadDelegate = downloadDelegate;
            CommonConstructor(dataVersion, dataRevision, softwareVersion);
        }

        public DataFileBackgroundDownloader(int dataVersion, int dataRevision, Version softwareVersion)
        {
            CommonConstructor(dataVersion, dataRevision, softwareVersion);
        }

        /// <summary>
        /// Stores the versions and builds the per-user folder from ApplicationData, the AppDataPath
        /// setting and the build configuration, then calls the service. A Guid.Empty id means no
        /// update is on offer. A service failure here propagates out of the constructor, whereas
        /// DoDownload can catch it and retry.
        /// </summary>
        protected void CommonConstructor(int dataVersion, int dataRevision, Version softwareVersion)
        {
            _dataVersion = dataVersion;
            _dataRevision = dataRevision;
            _softwareVersion = softwareVersion;
            _dataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("AppDataPath") + Config.BuildConfiguration + "\\Download\\";
            var client = new DatabaseUpdateServiceSoapClient();

            ConfirmDataFolder();
            SetupDownloadInfrastructure();

            // Only the major, minor and build parts of the software version are sent; the revision
            // is not.
            _downloadId = client.GetAvailableDownloadId(Config.BuildConfiguration.ToString(), dataVersion, dataRevision, softwareVersion.Major, softwareVersion.Minor, softwareVersion.Build);
            DownloadAvailable = (_downloadId != Guid.Empty);
            if (DownloadAvailable)
            {
                InitialiseDownload(client);
            }
            else
            {
                ClearDownloadData();
            }
        }

        /// <summary>
        /// Fetches the total size, info and hash for the current id. With no saved hash it adopts
        /// the server's and restarts the offset at zero; a different saved hash is cleared. The
        /// length of an existing temp file then becomes the resume offset, so a run that stopped at
        /// 307200 bytes carries on from there.
        /// </summary>
        protected void InitialiseDownload(DatabaseUpdateServiceSoapClient client)
        {
            _downloadSize = client.GetDownloadSize(_downloadId);

            var versionInfo = client.GetDownloadInfo(_downloadId);
            // This info string is what GetReadyDatabaseVersion later returns.
            _downloadData.CurrentDownloadInfo = versionInfo;
            var serverHash = client.GetDownloadHash(_downloadId);
            if (_downloadData.CurrentDownloadHash == null)
            {
                _downloadData.CurrentDownloadHash = serverHash;
                _downloadedSize = 0;
            }
            SaveDownloadData(_downloadData);
            if (_downloadData.CurrentDownloadHash != serverHash)
            {
                //hash doesn't match, delete any existing temp files.
                ClearDownloadData(serverHash);
                _downloadedSize = 0;
            }
            if (File.Exists(_dataFolder + _downloadData.CurrentTempFile))
            {
                var info = new FileInfo(_dataFolder + _downloadData.CurrentTempFile);
                _downloadedSize = info.Length;
                // A file at least as long as the advertised size counts as finished and must pass
                // the SHA-1 check; on a mismatch the data is cleared and the offset goes back to
                // zero.
                if (_downloadedSize >= _downloadSize)
                {
                    var localHash = FileReader.FileValidator.GetSHA1Hash(_dataFolder + _downloadData.CurrentTempFile);
                    if (localHash == serverHash)
                    {
                        DownloadComplete = true;
                        SaveDownloadData(_downloadData);
                        CreateReadyUpdate();
                    }
                    else
                    {
                        ClearDownloadData(serverHash);
                        _downloadedSize = 0;
                        DownloadComplete = false;
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the top-level files of the Files folder, creating the folder first if it is
        /// absent; subfolders stay in place.
        /// </summary>
        protected void ClearDownloadedFiles()
        {
            var path = _dataFolder + @"Files\";
            if (!Directory.Exists(path))
            { Directory.CreateDirectory(path); }
            var oldFiles = Directory.GetFiles(path);
            foreach (var oldFile in oldFiles)
            {
                File.Delete(oldFile);
            }

        }
        /// <summary>
        /// Unpacks the completed temp file into a freshly emptied Files folder, then deletes the
        /// archive. Any failure, including an entry rejected below, deletes the temp file, clears
        /// the saved state and the extracted files, and zeroes the size and id.
        /// </summary>
        protected void CreateReadyUpdate()
        {
            ClearDownloadedFiles();
            var path = _dataFolder + @"Files\";
            if (File.Exists(_dataFolder + _downloadData.CurrentTempFile))
            {
                try
                {
                    using (var zip = ZipFile.Read(_dataFolder + _downloadData.CurrentTempFile))
                    {
                        // Each entry's resolved full path must start with the full Files path; an
                        // entry named ..\x.dll resolves outside it and throws, which lands in the
                        // catch below.
                        var basePath = Path.GetFullPath(path);
                        foreach (var entry in zip)
                        {
                            var targetPath = Path.GetFullPath(Path.Combine(basePath, entry.FileName));
                            if (!targetPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                            {
                                throw new InvalidDataException("Archive entry is outside the extraction folder: " + entry.FileName);
                            }
                            entry.Extract(path, ExtractExistingFileAction.OverwriteSilently);
                        }
                    }
                    if (File.Exists(_dataFolder + _downloadData.CurrentTempFile))
                    {
                        File.Delete(_dataFolder + _downloadData.CurrentTempFile);
                    }
                }
                catch
                {
                    File.Delete(_dataFolder + _downloadData.CurrentTempFile);
                    DownloadComplete = false;
                    ClearDownloadData();
                    ClearDownloadedFiles();
                    _downloadSize = 0;
                    _downloadId = Guid.Empty;
                }
            }

        }

        /// <summary>
        /// Runs the whole download and blocks the caller. First it repeats the id lookup and
        /// InitialiseDownload until they succeed, then it fetches chunks until the offset reaches
        /// the size, then CheckDownloadComplete verifies the file and unpacks it. With
        /// abortOnException true every error is rethrown; otherwise each is appended to
        /// data-download-error-log.txt in the download folder.
        /// </summary>
        public void DoDownload(bool abortOnException)
        {
            _dataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("AppDataPath") + Config.BuildConfiguration + "\\Download\\";
            // The offset is reset before the lookup; InitialiseDownload sets it again from the
            // temp file's length when that file exists.
            _downloadedSize = 0;

            var OK = false;
            // With abortOnException false this retries every five seconds, with no limit, while
            // the service stays unreachable.
            while (!OK)
            {
                try
                {
                    var client = new DatabaseUpdateServiceSoapClient();

                    ConfirmDataFolder();
                    SetupDownloadInfrastructure();

                    _downloadId = client.GetAvailableDownloadId(Config.BuildConfiguration.ToString(), _dataVersion, _dataRevision, _softwareVersion.Major, _softwareVersion.Minor, _softwareVersion.Build);
                    DownloadAvailable = (_downloadId != Guid.Empty);
                    if (DownloadAvailable)
                    {
                        InitialiseDownload(client);
                    }
                    else
                    {
                        ClearDownloadData();
                    }
                    OK = true;
                }
                catch (Exception ex)
                {
                    if (abortOnException)
                    {
                        throw;
                    }
                    else
                    {
                        File.AppendAllText(_dataFolder + "data-download-error-log.txt", string.Format("{0}: (1) {1}\n", DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"), ex.Message));
                        System.Threading.Thread.Sleep(5000);
                    }
                }
            }
            // The delegate gets a first reading before any chunk is fetched; it already shows
            // complete when nothing is left to fetch.
            if (DownloadDelegate != null)
            {
                DownloadDelegate.DataDownloadSize = _downloadSize;
                DownloadDelegate.DataDownloadedBytes = _downloadedSize;
                DownloadDelegate.DataDownloadComplete = (_downloadedSize >= _downloadSize);
            }

            while (_downloadedSize < _downloadSize)
            {
                try
                {
                    var client = new DatabaseUpdateServiceSoapClient();

                    var hash = client.GetDownloadHash(_downloadId);

                    // If the server's content changed mid-download, the partial file is deleted,
                    // the state is reset to the new hash and size, and fetching restarts at offset
                    // zero.
                    if (hash != _downloadData.CurrentDownloadHash)
                    {
                        File.Delete(_dataFolder + _downloadData.CurrentTempFile);
                        ClearDownloadData(hash);
                        _downloadedSize = 0;
                        _downloadSize = client.GetDownloadSize(_downloadId);
                        SaveDownloadData(_downloadData);
                    }

                    // Chunks are 102400 bytes, and the last one is cut to what remains: size
                    // 250000 at offset 204800 requests 45200.
                    var requestSize = 102400;

                    if (_downloadedSize + requestSize > _downloadSize)
                    { requestSize = (int)(_downloadSize - _downloadedSize); }

                    var bytes = client.GetDownloadBytes(_downloadId, _downloadedSize, requestSize);

                    // A null or empty reply adds nothing, so the loop stops and a later run
                    // resumes from the same offset.
                    if (bytes == null || bytes.Length == 0)
                    { break; }
                    if (bytes != null)
                    {
                        // Each chunk is appended, so the file length tracks the offset as long as
                        // every write completes.
                        using (var stream = new FileStream(_dataFolder + _downloadData.CurrentTempFile, FileMode.Append))
                        {
                            stream.Write(bytes, 0, bytes.Length);
                        }
                        _downloadedSize += (long)bytes.Length;
                    }

                    if (DownloadDelegate != null)
                    {
                        DownloadDelegate.DataDownloadSize = _downloadSize;
                        DownloadDelegate.DataDownloadedBytes = _downloadedSize;
                        DownloadDelegate.DataDownloadComplete = _downloadedSize >= _downloadSize;
                    }
                }
                catch (Exception ex)
                {
                    if (abortOnException)
                    {
                        throw;
                    }
                    else
                    {
                        // Unlike the setup loop, a chunk failure without abortOnException is
                        // logged and ends the loop instead of retrying; the bytes already written
                        // stay for the next run.
                        File.AppendAllText(_dataFolder + "data-download-error-log.txt", string.Format("{0}: (2) {1}\n", DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"), ex.Message));
                        break;
                    }
                }

            }
            // Runs even when the loop ended early; it acts only once the temp file has reached the
            // full size.
            CheckDownloadComplete(abortOnException);
        }

        /// <summary>
        /// Fetches the hash again and, if the temp file is at least the expected size, compares the
        /// file's SHA-1 with it. A match marks the download complete, saves state and unpacks the
        /// file; a mismatch clears the state for that hash and zeroes the offset. A shorter file is
        /// left for resuming.
        /// </summary>
        private void CheckDownloadComplete(bool abortOnException)
        {
            try
            {

                var client = new DatabaseUpdateServiceSoapClient();
                var hash = client.GetDownloadHash(_downloadId);

                if (File.Exists(_dataFolder + _downloadData.CurrentTempFile))
                {
                    var info = new FileInfo(_dataFolder + _downloadData.CurrentTempFile);
                    _downloadedSize = info.Length;
                    if (_downloadedSize >= _downloadSize)
                    {
                        var localHash = FileReader.FileValidator.GetSHA1Hash(_dataFolder + _downloadData.CurrentTempFile);
                        if (localHash == hash)
                        {
                            DownloadComplete = true;
                            SaveDownloadData(_downloadData);
                            CreateReadyUpdate();
                        }
                        else
                        {
                            ClearDownloadData(hash);
                            _downloadedSize = 0;
                            DownloadComplete = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (abortOnException)
                {
                    throw;
                }
                else
                {
                    File.AppendAllText(_dataFolder + "data-download-error-log.txt", string.Format("{0}: (3) {1}\n", DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"), ex.Message));
                }
            }
        }

        /// <summary>
        /// Moves each top-level extracted file from the per-user Files folder into the machine-wide
        /// CommonApplicationData folders, overwriting existing copies, then removes the Files
        /// folder and the saved state file. Afterwards DatabaseUpdateReadyToInstall returns false
        /// and GetReadyDatabaseVersion returns its placeholder.
        /// </summary>
        public static void InstallDatabaseUpdate()
        {
            var tempFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("AppDataPath") + Config.BuildConfiguration + "\\Download\\";
            var path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("AppDataPath") + Config.BuildConfiguration + "\\Download\\Files\\";
            var productionFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + Config.GetSetting("AppDataPath") + Config.BuildConfiguration + "\\";
            var languageFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + Config.GetSetting("LanguagePath") + Config.BuildConfiguration + "\\";
            if (Directory.Exists(path))
            {
                var files = Directory.GetFiles(path);
                foreach (var file in files)
                {
                    // Language files go under the LanguagePath setting and all others under
                    // AppDataPath, each keeping its file name.
                    var newFile = string.Format("{0}{1}", IsLanguageFile(file) ? languageFolder : productionFolder, Path.GetFileName(file));
                    File.Copy(file, newFile, true);
                    File.Delete(file);
                }
                // Directory.Delete without recursion requires the folder to be empty at this
                // point.
                Directory.Delete(path);
            }
            if (File.Exists(tempFolder + CONFIG_FILE))
            {
                File.Delete(tempFolder + CONFIG_FILE);
            }
        }

        /// <summary>
        /// A language file is a two-letter code plus .csv, six characters in all, where the code
        /// matches some culture's two-letter ISO name: fr.csv qualifies, prices.csv does not.
        /// </summary>
        private static bool IsLanguageFile(string filePath)
        {
            var fileName = Path.GetFileName(filePath) ?? string.Empty;
            if (fileName.Length == 6 && fileName.EndsWith(".csv"))
            {
                var cultureInfos = System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.AllCultures);
                var ci = cultureInfos.FirstOrDefault(c => c.TwoLetterISOLanguageName == fileName.Substring(0, 2));
                return ci != null;
            }
            return false;
        }

        /// <summary>
        /// Reads the saved state file and returns the info string stored from the service; a
        /// missing file or a null result gives a fixed placeholder. Malformed XML makes Deserialize
        /// throw, and that is not caught here.
        /// </summary>
        public static string GetReadyDatabaseVersion()
        {
            var tempFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("AppDataPath") + Config.BuildConfiguration + "\\Download\\";
            var tempFile = tempFolder + "db-download-data.xml";
            if (File.Exists(tempFile))
            {
                var serializer = new XmlSerializer(typeof(DownloadData));
                DownloadData resultingData = null;
                using (var reader = XmlReader.Create(tempFile))
                {
                    resultingData = (DownloadData)serializer.Deserialize(reader);
                }
                if (resultingData != null)
                {
                    return resultingData.CurrentDownloadInfo;
                }
                else
                {
                    return "??? / ?????";
                }
            }
            return "??? / ?????";
        }

        /// <summary>
        /// True when the Files folder exists and holds at least one top-level file, which is the
        /// case after a successful CreateReadyUpdate and before InstallDatabaseUpdate.
        /// </summary>
        public static bool DatabaseUpdateReadyToInstall()
        {
            var path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("AppDataPath") + Config.BuildConfiguration + "\\Download\\Files\\";
            if (Directory.Exists(path))
            {
                var downloadFiles = Directory.GetFiles(path);
                if (downloadFiles.Length > 0)
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Reports progress from disk alone: the length of the temp file named in the saved state,
        /// or 0 when the state file, its contents or the temp file is missing.
        /// </summary>
        public static long DownloadedBytes
        {
            get
            {
                var tempFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("AppDataPath") + Config.BuildConfiguration + "\\Download\\";
                var tempFile = tempFolder + "db-download-data.xml";
                if (File.Exists(tempFile))
                {
                    var serializer = new XmlSerializer(typeof(DownloadData));
                    DownloadData resultingData = null;
                    using (var reader = XmlReader.Create(tempFile))
                    {
                        resultingData = (DownloadData)serializer.Deserialize(reader);
                    }
                    if (resultingData != null)
                    {
                        var downloadFile = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("AppDataPath") + Config.BuildConfiguration + "\\Download\\" + resultingData.CurrentTempFile;
                        if (File.Exists(downloadFile))
                        {
                            var fileInfo = new FileInfo(downloadFile);
                            return fileInfo.Length;
                        }
                        return 0;
                    }
                    return 0;
                }
                else
                {
                    return 0;
                }
            }
        }

        #endregion

    }
}
