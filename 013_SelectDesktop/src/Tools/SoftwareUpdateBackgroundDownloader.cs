/*
 * Fetches a software update installer from the SoftwareUpdateService SOAP client in 100 KB chunks,
 * appending to a temporary file in the per-user Download folder so an interrupted download resumes
 * from the file's length. The constructor and DoDownload both look up the download id for the
 * running build and version and run InitialiseDownload, which reconciles the stored hash and any
 * partial file; DoDownload then loops over chunks and ends with CheckDownloadComplete, which
 * verifies the SHA1 hash and copies the file to Installer\installer.msi. Shared state lives in
 * inherited fields and in software-download-data.xml, which the static helpers read without an
 * instance.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System.IO;
using SelectDesktop.SoftwareUpdateService;
using FileReader;
using System.Xml;
using SelectConfiguration;
using System.Xml.Serialization;
using System.Diagnostics;
using DataManager;


namespace SelectDesktop.Tools
{
    public class SoftwareUpdateBackgroundDownloader : BackgroundDownloaderBase
    {
        /// <summary>
        /// File name of the serialized DownloadData, kept in the Download folder next to the temp
        /// file.
        /// </summary>
        protected const string CONFIG_FILE = "software-download-data.xml";
        protected override string ConfigFile
        {
            get { return CONFIG_FILE; }
        }

        /// <summary>
        /// Runs the lookup synchronously with no retry, so a failing service call throws out of the
        /// constructor; DoDownload repeats the same steps inside a retry loop.
        /// </summary>
        public SoftwareUpdateBackgroundDownloader(Version softwareVersion)
        {
            _softwareVersion = softwareVersion;
            // Path parts are joined by plain concatenation, so the AppDataPath setting must carry
            // its own backslashes; only the trailing \Download\ is added here.
            _dataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("AppDataPath") + Config.BuildConfiguration + @"\Download\";

            SoftwareUpdateServiceSoapClient ws = new SoftwareUpdateServiceSoapClient();
            ConfirmDataFolder();
            SetupDownloadInfrastructure();

            // Asks for a download matching the build configuration and the major, minor and build
            // numbers of the running version; Guid.Empty means none is offered.
            _downloadId = ws.GetAvailableDownloadId(Config.BuildConfiguration.ToString(), softwareVersion.Major, softwareVersion.Minor, softwareVersion.Build);
            DownloadAvailable = (_downloadId != Guid.Empty);
            if (DownloadAvailable)
                InitialiseDownload(ws);
            else
                ClearDownloadData();
        }

        /// <summary>
        /// Fetches size, info text and hash for _downloadId, reconciles them with the saved
        /// DownloadData, then measures any partial temp file; when that file is already full length
        /// and its SHA1 matches, the update is marked complete and copied into place without
        /// further downloading.
        /// </summary>
        protected void InitialiseDownload(SoftwareUpdateServiceSoapClient client)
        {
            _downloadSize = client.GetDownloadSize(_downloadId);

            string currentInfo = client.GetDownloadInfo(_downloadId);
            _downloadData.CurrentDownloadInfo = currentInfo;

            string currentHash = client.GetDownloadHash(_downloadId);

            // First run for this data: adopt the server hash and start from zero bytes.
            if (_downloadData.CurrentDownloadHash == null)
            {
                _downloadData.CurrentDownloadHash = currentHash;
                _downloadedSize = 0;
            }
            // Saving here persists the new info text and any newly adopted hash before the
            // comparison below.
            SaveDownloadData(_downloadData);

            // A stored hash that differs from the server's means a different file is now offered,
            // so progress restarts under the new hash.
            if (_downloadData.CurrentDownloadHash != currentHash)
            {
                ClearDownloadData(currentHash);
                _downloadedSize = 0;
            }

            // Resume point: an existing temp file's length becomes _downloadedSize, so the chunk
            // loop in DoDownload continues from there.
            if (File.Exists(_dataFolder + _downloadData.CurrentTempFile))
            {
                FileInfo fileInfo = new FileInfo(_dataFolder + _downloadData.CurrentTempFile);
                _downloadedSize = fileInfo.Length;

                // A file at least as long as the expected size is hashed; a match completes the
                // download, a mismatch resets progress to zero.
                if (_downloadedSize >= _downloadSize)
                {
                    string fileHash = FileValidator.GetSHA1Hash(_dataFolder + _downloadData.CurrentTempFile);
                    if (fileHash == currentHash)
                    {
                        DownloadComplete = true;
                        SaveDownloadData(_downloadData);
                        CreateReadyUpdate();
                    }
                    else
                    {
                        ClearDownloadData(currentHash);
                        _downloadedSize = 0;
                        DownloadComplete = false;
                    }
                }
            }
        }

        /// <summary>
        /// Makes sure the Installer subfolder exists and deletes every file directly in it;
        /// subfolders are not touched.
        /// </summary>
        protected void ClearDownloadedFiles()
        {
            string installerPath = _dataFolder + @"Installer\";
            if (!Directory.Exists(installerPath))
            {
                Directory.CreateDirectory(installerPath);
            }

            // remove old downloaded files
            string[] oldFiles = Directory.GetFiles(installerPath);
            foreach (string oldFile in oldFiles)
            {
                File.Delete(oldFile);
            }
        }

        /// <summary>
        /// Emptying the Installer folder first leaves installer.msi as its only file; the copy
        /// overwrites and is skipped if the temp file is missing.
        /// </summary>
        protected void CreateReadyUpdate()
        {
            ClearDownloadedFiles();

            // copy download file into place
            string installerPath = _dataFolder + @"Installer\";
            if (File.Exists(_dataFolder + _downloadData.CurrentTempFile))
            {
                File.Copy(_dataFolder + _downloadData.CurrentTempFile, installerPath + "installer.msi", true);
            }
        }

        /// <summary>
        /// Blocking worker: retries setup every 5 seconds until it succeeds, then pulls chunks
        /// until _downloadedSize reaches _downloadSize, checking before each chunk whether the
        /// server hash changed, and finally verifies the file. Errors are appended to
        /// software-download-error-log.txt tagged (1), (2) or (3) by stage; the two loops have no
        /// attempt limit.
        /// </summary>
        public void DoDownload()
        {
            _dataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("AppDataPath") + Config.BuildConfiguration + @"\Download\";

            // Reset before setup; InitialiseDownload raises it to the existing temp file's length,
            // so a partial download resumes.
            _downloadedSize = 0;
            bool avl = false;
            while (!avl)
            {
                try
                {
                    SoftwareUpdateServiceSoapClient ws = new SoftwareUpdateServiceSoapClient();
                    ConfirmDataFolder();
                    SetupDownloadInfrastructure();

                    _downloadId = ws.GetAvailableDownloadId(Config.BuildConfiguration.ToString(), _softwareVersion.Major, _softwareVersion.Minor, _softwareVersion.Build);
                    DownloadAvailable = (_downloadId != Guid.Empty);
                    if (DownloadAvailable)
                        InitialiseDownload(ws);
                    else
                        ClearDownloadData();

                    avl = true;
                }
                catch (Exception ex)
                {
                    // The literal (1) marks a setup failure in the log; each failure waits 5
                    // seconds before the next attempt.
                    File.AppendAllText(_dataFolder + "software-download-error-log.txt", string.Format("\n{0}: (1) {1}",
                        DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"), ex.Message));
                    System.Threading.Thread.Sleep(5000);
                }
            }

            while (_downloadedSize < _downloadSize)
            {
                try
                {
                    SoftwareUpdateServiceSoapClient ws2 = new SoftwareUpdateServiceSoapClient();
                    string currentHash = ws2.GetDownloadHash(_downloadId);
                    // The server now offers a different file: the partial temp file is deleted,
                    // progress and size are reset, and the new state is saved before downloading
                    // continues.
                    if (currentHash != _downloadData.CurrentDownloadHash)
                    {
                        File.Delete(_dataFolder + _downloadData.CurrentTempFile);
                        ClearDownloadData(currentHash);
                        _downloadedSize = 0;
                        _downloadSize = ws2.GetDownloadSize(_downloadId);
                        SaveDownloadData(_downloadData);
                    }

                    // Chunks are 102400 bytes and the last one is trimmed to what remains: with
                    // _downloadSize 250000 and _downloadedSize 204800, 204800 + 102400 exceeds the
                    // size, so 45200 bytes are requested. The cast to int stays in range because
                    // the remainder is then under 102400.
                    int incrementSize = 102400;
                    if (_downloadedSize + incrementSize > _downloadSize)
                        incrementSize = (int)(_downloadSize - _downloadedSize);
                    byte[] bytes = ws2.GetDownloadBytes(_downloadId, _downloadedSize, incrementSize);
                    if (bytes != null)
                    {
                        // FileMode.Append creates the file if absent and writes at its end, so the
                        // file grows in step with _downloadedSize, which advances by the bytes
                        // actually received.
                        using (FileStream stream = new FileStream(_dataFolder + _downloadData.CurrentTempFile, FileMode.Append))
                        {
                            stream.Write(bytes, 0, bytes.Length);
                        }
                        _downloadedSize += bytes.Length;
                    }
                    // A null or empty chunk adds nothing, so the loop waits 5 seconds before
                    // asking again.
                    if (bytes == null || bytes.Length == 0)
                        System.Threading.Thread.Sleep(5000);
                }
                catch (Exception ex)
                {
                    File.AppendAllText(_dataFolder + "software-download-error-log.txt", string.Format("\n{0}: (2) {1}",
                        DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"), ex.Message));
                    System.Threading.Thread.Sleep(5000);
                }
            }

            CheckDownloadComplete();
        }

        /// <summary>
        /// Runs once after the chunk loop: re-reads the file length and, if it reaches
        /// _downloadSize, compares its SHA1 with the server hash; a match marks completion, saves
        /// and builds installer.msi, a mismatch resets progress. Any exception is logged under (3)
        /// and not retried.
        /// </summary>
        private void CheckDownloadComplete()
        {
            try
            {
                SoftwareUpdateServiceSoapClient ws = new SoftwareUpdateServiceSoapClient();
                string currentHash = ws.GetDownloadHash(_downloadId);
                if (File.Exists(_dataFolder + _downloadData.CurrentTempFile))
                {
                    FileInfo fileInfo = new FileInfo(_dataFolder + _downloadData.CurrentTempFile);
                    _downloadedSize = fileInfo.Length;

                    if (_downloadedSize >= _downloadSize)
                    {
                        string fileHash = FileValidator.GetSHA1Hash(_dataFolder + _downloadData.CurrentTempFile);
                        if (fileHash == currentHash)
                        {
                            DownloadComplete = true;
                            SaveDownloadData(_downloadData);
                            CreateReadyUpdate();
                        }
                        else
                        {
                            ClearDownloadData(currentHash);
                            _downloadedSize = 0;
                            DownloadComplete = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                File.AppendAllText(_dataFolder + "software-download-error-log.txt", string.Format("\n{0}: (3) {1}",
                  DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"), ex.Message));
            }
        }

        /// <summary>
        /// Reads CurrentDownloadInfo from the saved DownloadData without an instance; returns a
        /// fixed placeholder string when the file is missing or deserializes to null.
        /// </summary>
        public static string GetReadySoftwareVersion()
        {
            string configFile = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("AppDataPath") + Config.BuildConfiguration + @"\Download\" + CONFIG_FILE;

            if (File.Exists(configFile))
            {
                XmlSerializer deSerializer = new XmlSerializer(typeof(DownloadData));
                DownloadData data = null;
                using (XmlReader xmlReader = XmlReader.Create(configFile))
                {
                    data = (DownloadData)deSerializer.Deserialize(xmlReader);
                }

                if (data != null)
                    return data.CurrentDownloadInfo;
                else
                    return "??? / ?????";
            }

            return "??? / ?????";
        }

        /// <summary>
        /// Only checks that installer.msi exists; the hash is not rechecked here.
        /// </summary>
        public static bool SoftwareUpdateReadyToInstall()
        {
            string installerPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("AppDataPath") + Config.BuildConfiguration + @"\Download\Installer\installer.msi";
            return File.Exists(installerPath);
        }

        /// <summary>
        /// Acts only when Installer\ready-installer.msi exists, a name this class never writes: it
        /// deletes that file, then the temp file and the data XML when the XML deserializes to a
        /// non-null object. installer.msi itself is left in place.
        /// </summary>
        public static void DeleteUsedInstaller()
        {
            string installerPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("AppDataPath") + Config.BuildConfiguration + @"\Download\Installer\ready-installer.msi";

            if (File.Exists(installerPath))
            {
                File.Delete(installerPath);

                string serverFile = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("AppDataPath") + Config.BuildConfiguration + @"\Download\software-download-data.xml";

                if (File.Exists(serverFile))
                {
                    XmlSerializer deSerializer = new XmlSerializer(typeof(DownloadData));
                    DownloadData data = null;
                    using (XmlReader xmlReader = XmlReader.Create(serverFile))
                    {
                        data = (DownloadData)deSerializer.Deserialize(xmlReader);
                    }

                    if (data != null)
                    {
                        string tempFile = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("AppDataPath") + Config.BuildConfiguration + @"\Download\" + data.CurrentTempFile;

                        if (File.Exists(tempFile))
                        {
                            File.Delete(tempFile);
                        }

                        File.Delete(serverFile);
                    }
                }
            }
        }

        /// <summary>
        /// Same clean-up keyed on installer.msi: it deletes that file, then, if the data XML exists
        /// and deserializes, the temp file and the XML too.
        /// </summary>
        public static void ClearDataFromPreviousVersion()
        {
            string installerPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("AppDataPath") + Config.BuildConfiguration + @"\Download\Installer\installer.msi";

            if (File.Exists(installerPath))
            {
                File.Delete(installerPath);

                string serverFile = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("AppDataPath") + Config.BuildConfiguration + @"\Download\software-download-data.xml";

                if (File.Exists(serverFile))
                {
                    XmlSerializer deSerializer = new XmlSerializer(typeof(DownloadData));
                    DownloadData data = null;
                    using (XmlReader xmlReader = XmlReader.Create(serverFile))
                    {
                        data = (DownloadData)deSerializer.Deserialize(xmlReader);
                    }

                    if (data != null)
                    {
                        string tempFile = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("AppDataPath") + Config.BuildConfiguration + @"\Download\" + data.CurrentTempFile;

                        if (File.Exists(tempFile))
                        {
                            File.Delete(tempFile);
                        }

                        File.Delete(serverFile);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the update app into the Download folder, overwriting any earlier copy, and starts
        /// that copy with two quoted arguments, desktopSoftwarePath then the installer.msi path.
        /// Returns true once the process starts, without waiting for it, and false when
        /// updateAppPath does not exist; installer.msi itself is not checked.
        /// </summary>
        public static bool StartSoftwareUpdateInstaller(string updateAppPath, string desktopSoftwarePath)
        {
            if (File.Exists(updateAppPath))
            {
                string downloadFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("AppDataPath") + Config.BuildConfiguration + @"\Download\";
                if (!Directory.Exists(downloadFolder))
                {
                    Directory.CreateDirectory(downloadFolder);
                }

                File.Copy(updateAppPath, downloadFolder + Path.GetFileName(updateAppPath), true);

                string msiPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("AppDataPath") + Config.BuildConfiguration + @"\Download\Installer\installer.msi";

                Process process = new Process();
                process.StartInfo.FileName = downloadFolder + Path.GetFileName(updateAppPath);
                process.StartInfo.Arguments = string.Format("\"{0}\" \"{1}\"", desktopSoftwarePath, msiPath);
                process.Start();

                return true;
            }

            return false;
        }

        /// <summary>
        /// Bytes on disk in the temp file named by the saved DownloadData, partial downloads
        /// included; 0 when the data file, its content or the temp file is missing.
        /// </summary>
        public static long DownloadedBytes
        {
            get
            {
                string configFile = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("AppDataPath") + Config.BuildConfiguration + @"\Download\" + CONFIG_FILE;

                if (File.Exists(configFile))
                {
                    XmlSerializer deSerializer = new XmlSerializer(typeof(DownloadData));
                    DownloadData data = null;
                    using (XmlReader xmlReader = XmlReader.Create(configFile))
                    {
                        data = (DownloadData)deSerializer.Deserialize(xmlReader);
                    }

                    if (data != null)
                    {
                        string tempFile = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("AppDataPath") + Config.BuildConfiguration + @"\Download\" + data.CurrentTempFile;
                        if (File.Exists(tempFile))
                        {
                            FileInfo fileInfo = new FileInfo(tempFile);
                            return fileInfo.Length;
                        }
                        else
                            return 0;

                    }
                    else
                        return 0;
                }
                else
                    return 0;
            }
        }

    }
}
