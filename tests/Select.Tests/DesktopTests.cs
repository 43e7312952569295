/*
 * Runs desktop jobs without WPF: the recent-files setting, update preferences, PDF report
 * assembly, and data and software downloads. The downloads talk to UpdateServiceHost on a free
 * port. The static constructor points the configured client endpoints at that port and resolves
 * the service contract names. StartServices gives each download test fresh packages and an empty
 * download folder. The tests share Settings.Default and the download and data folders, and xUnit
 * runs tests of one class one after another.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Reflection.Emit;
using System.ServiceModel;
using System.ServiceModel.Configuration;
using System.Text.RegularExpressions;
using PdfSharp.Pdf.IO;
using SelectBusiness.Concrete;
using SelectBusiness.HelperClasses;
using SelectConfiguration;
using SelectDesktop.Tools;
using Xunit;

namespace Select.Tests
{
    /// <summary>
    /// The desktop program's jobs that run without WPF: the recent-files setting, the PDF report's
    /// assembly, the update preferences, and data and software updates from the update services.
    /// </summary>
    public class DesktopTests
    {
        [Fact]
        public void RecentFilesComeBackFromTheSettingNewestFirst()
        {
            // The newer entry is listed second and has "|" in its name, so the round trip must
            // reorder the list and keep the name whole.
            var files = new List<RecentFile>
            {
                new RecentFile(@"C:\Projects\old.sel8", new DateTime(2026, 1, 2, 3, 4, 5)),
                new RecentFile(@"C:\Projects\new|er.sel8", new DateTime(2026, 6, 1, 0, 0, 0))
            };

            var read = RecentFilesHandler.DeStringifyRecentFiles(RecentFilesHandler.StringifyRecentFiles(files));

            Assert.Equal(new[] { @"C:\Projects\new|er.sel8", @"C:\Projects\old.sel8" }, read.ConvertAll(r => r.FullFileName));
            // The older entry's timestamp, down to the second, survives the round trip.
            Assert.Equal(files[0].LastAccessed, read[1].LastAccessed);
            // A missing setting gives an empty list, not an error.
            Assert.Empty(RecentFilesHandler.DeStringifyRecentFiles(null));
        }

        [Fact]
        public void UpdatePreferencesStartAtPromptAndOkStoresTheChoice()
        {
            var settings = SelectDesktop.Properties.Settings.Default;
            // Resets the stored choice so the view model behaves as on a first run.
            settings.UpdateOption = (int)UpdatePreference.NotSet;

            var firstRun = new SelectDesktop.ViewModels.UpdatePreferencesViewModel();
            Assert.True(firstRun.PromptToDownloadPromptToInstall);
            // On a first run the dialog cannot be cancelled.
            Assert.False(firstRun.AllowCancel);

            // The assertions show that assigning false still selects NoUpdates and clears the
            // prompt option.
            firstRun.NoUpdates = false;
            Assert.True(firstRun.NoUpdates);
            Assert.False(firstRun.PromptToDownloadPromptToInstall);
            // Writes into the shared Settings.Default, which the next view model reads.
            firstRun.SavePreferences();

            Assert.Equal((int)UpdatePreference.NoUpdates, settings.UpdateOption);
            // Once a choice is stored, a new dialog allows cancelling.
            Assert.True(new SelectDesktop.ViewModels.UpdatePreferencesViewModel().AllowCancel);
        }

        [Fact]
        public void PdfReportHoldsTheCoverTheReportAndTheDrawingInThatOrder()
        {
            var chain = new Chain();
            var cover = new ReportHtmlGenerator(chain.ViewModelFactory, chain.VersionManager, chain.UserManager, "8.0.0.0", "en").GetReportCover();
            // Page count of the cover alone, used as the unit for the expected totals.
            int coverPages = PdfReader.Open(new MemoryStream(cover), PdfDocumentOpenMode.Import).PageCount;

            var withAll = new Reporting().PdfReport("<p>report</p>", 120, "header", 80, "footer", new MemoryStream(cover), cover);
            var reportOnly = new Reporting().PdfReport("<p>report</p>", 80, "header", 80, "footer", null, null);

            // With the cover given both as the stream and as the bytes, the result holds its pages
            // twice plus one report page. With both null, only the report page remains.
            Assert.Equal(2 * coverPages + 1, PdfReader.Open(new MemoryStream(withAll), PdfDocumentOpenMode.Import).PageCount);
            Assert.Equal(1, PdfReader.Open(new MemoryStream(reportOnly), PdfDocumentOpenMode.Import).PageCount);
        }

        /// <summary>
        /// Special folder, then the configured relative path, then the build configuration name and
        /// a backslash.
        /// </summary>
        private static string Folder(Environment.SpecialFolder root, string setting) =>
            Environment.GetFolderPath(root) + Config.GetSetting(setting) + Config.BuildConfiguration + "\\";

        /// <summary>
        /// Download state, temp files and extracted files all live here, and StartServices deletes
        /// this folder.
        /// </summary>
        private static readonly string Download = Folder(Environment.SpecialFolder.ApplicationData, "AppDataPath") + "Download\\";

        /// <summary>
        /// Mono's WCF finds a configured contract by scanning the types of every loaded assembly,
        /// which fails here on the program's WPF types; the contract name is answered through
        /// TypeResolve instead, with an interface of that name deriving from the program's contract.
        /// </summary>
        /// <summary>A free port on this machine, where the client endpoints of the test's configuration point.</summary>
        private static readonly int Port;

        /// <summary>
        /// Binding port 0 lets the system choose a free port. The listener is stopped at once so
        /// the update-service host can bind that port later.
        /// </summary>
        static DesktopTests()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // Rewrites only the port of each client endpoint in this process's loaded
            // configuration, so the program's generated clients call the local host.
            foreach (ChannelEndpointElement endpoint in ((ClientSection)ConfigurationManager.GetSection("system.serviceModel/client")).Endpoints)
                endpoint.Address = new UriBuilder(endpoint.Address) { Port = Port }.Uri;

            // Called when a type name cannot be resolved. Only names of SelectDesktop types are
            // answered, and every other name gets null.
            AppDomain.CurrentDomain.TypeResolve += (sender, args) =>
            {
                var contract = typeof(DataFileBackgroundDownloader).Assembly.GetType("SelectDesktop." + args.Name);
                if (contract == null)
                    return null;
                var module = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName(args.Name + ".Contract"), AssemblyBuilderAccess.Run).DefineDynamicModule(args.Name);
                var type = module.DefineType(args.Name, TypeAttributes.Public | TypeAttributes.Interface | TypeAttributes.Abstract, null, new[] { contract });
                // The tempuri namespace matches the element namespace the host reads and writes.
                // ConfigurationName ties the emitted interface to its configured endpoint.
                type.SetCustomAttribute(new CustomAttributeBuilder(typeof(ServiceContractAttribute).GetConstructor(Type.EmptyTypes), new object[0],
                    new[] { typeof(ServiceContractAttribute).GetProperty("Namespace"), typeof(ServiceContractAttribute).GetProperty("ConfigurationName") },
                    new object[] { "http://tempuri.org/", args.Name }));
                // The type must be created before the returned assembly can supply it.
                type.CreateType();
                return module.Assembly;
            };
        }

        /// <summary>
        /// Starts the update-service stand-in on a free port over a folder holding the given files,
        /// with the program's client endpoints pointed at it, and a clean download folder.
        /// </summary>
        private static UpdateService.UpdateServiceHost StartServices(params (string Name, byte[] Bytes)[] files)
        {
            // A new folder each call. Packages go under the build configuration's name, the
            // subfolder the host searches for the build type a client asks for.
            var root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, Config.BuildConfiguration.ToString()));
            foreach (var file in files)
                File.WriteAllBytes(Path.Combine(root, Config.BuildConfiguration.ToString(), file.Name), file.Bytes);
            // Clears downloads and state left by earlier tests, so no partial or finished download
            // is picked up.
            if (Directory.Exists(Download))
                Directory.Delete(Download, true);

            // Returned to the caller's using block, so Dispose closes the listener when the test
            // ends.
            var host = new UpdateService.UpdateServiceHost(root, Port);
            host.Start();
            return host;
        }

        /// <summary>
        /// A package with one language file and one data file, which installing sends to different
        /// folders.
        /// </summary>
        private static byte[] DataPackage(string data)
        {
            var zip = new MemoryStream();
            using (var package = new Ionic.Zip.ZipFile())
            {
                package.AddEntry("fr.csv", "Acc,Acc");
                package.AddEntry("update-test.dat", data);
                package.Save(zip);
            }
            return zip.ToArray();
        }

        [Fact]
        public void DataUpdateDownloadsInChunksAndInstallsIntoTheDataAndLanguageFolders()
        {
            var data = Folder(Environment.SpecialFolder.CommonApplicationData, "AppDataPath");
            var languages = Folder(Environment.SpecialFolder.CommonApplicationData, "LanguagePath");
            Directory.CreateDirectory(data);
            Directory.CreateDirectory(languages);
            // Makes the package large, for the chunked download the test's name describes.
            var padding = new string('x', 300000);
            // Versions compare numerically, so 850.13 is newer than 850.9, even though the text
            // "850.9" would sort above it.
            using (StartServices(("850.9.zip", DataPackage("old")), ("850.13.zip", DataPackage(padding))))
            {
                // At 850/13 nothing newer is on offer.
                Assert.False(new DataFileBackgroundDownloader(850, 13, new Version(8, 0, 0)).DownloadAvailable);
                var downloader = new DataFileBackgroundDownloader(850, 12, new Version(8, 0, 0));
                Assert.True(downloader.DownloadAvailable && !downloader.DownloadComplete);

                downloader.DoDownload(true);

                Assert.True(DataFileBackgroundDownloader.DatabaseUpdateReadyToInstall());
                // The text the host's GetDownloadInfo builds for a data package: major, " / ",
                // minor.
                Assert.Equal("850 / 13", DataFileBackgroundDownloader.GetReadyDatabaseVersion());
                DataFileBackgroundDownloader.InstallDatabaseUpdate();
            }

            // Installing consumes the ready package.
            Assert.False(DataFileBackgroundDownloader.DatabaseUpdateReadyToInstall());
            Assert.Equal("Acc,Acc", File.ReadAllText(languages + "fr.csv"));
            Assert.Equal(padding, File.ReadAllText(data + "update-test.dat"));
            // The data and language folders are shared, so the installed test files are removed.
            File.Delete(languages + "fr.csv");
            File.Delete(data + "update-test.dat");
        }

        [Fact]
        public void SoftwareUpdateDownloadsTheNewestInstallerAndMakesItReady()
        {
            var installer = new byte[250000];
            // A fixed seed makes the installer bytes the same on every run.
            new Random(1).NextBytes(installer);
            // 8.1.2 is newer than 8.0.9 and is the package offered, if it is above this build's
            // version.
            using (StartServices(("8.1.2.msi", installer), ("8.0.9.msi", new byte[10])))
            {
                // the version info the program hands on, with this build's software version
                var downloader = new SoftwareUpdateBackgroundDownloader(new Chain().VersionManager.GetFullVersionInfo().SoftwareVersion);
                Assert.True(downloader.DownloadAvailable);

                downloader.DoDownload();
                Assert.True(downloader.DownloadComplete);
            }

            Assert.Equal("8.1.2", SoftwareUpdateBackgroundDownloader.GetReadySoftwareVersion());
            // The installer is saved under a fixed name whatever the package is called on the
            // server, and is compared byte for byte.
            Assert.Equal(installer, File.ReadAllBytes(Download + "Installer\\installer.msi"));
        }

        [Fact]
        public void DownloadWhoseHashDoesNotMatchIsDiscardedAndFetchedAgain()
        {
            var package = DataPackage("fresh");
            using (StartServices(("850.13.zip", package)))
            {
                // Constructing a downloader records its state, including the temp file name, in
                // db-download-data.xml.
                new DataFileBackgroundDownloader(850, 12, new Version(8, 0, 0));
                var state = File.ReadAllText(Download + "db-download-data.xml");
                var tempFile = Regex.Match(state, "<CurrentTempFile>(.*)</CurrentTempFile>").Groups[1].Value;
                // A temp file of the right length but all zeros, so its size matches while its
                // SHA-1 hash does not.
                File.WriteAllBytes(Download + tempFile, new byte[package.Length]);

                var downloader = new DataFileBackgroundDownloader(850, 12, new Version(8, 0, 0));
                Assert.False(downloader.DownloadComplete);
                // The mismatched temp file is removed and the download is not counted as complete.
                Assert.False(File.Exists(Download + tempFile));

                downloader.DoDownload(true);
            }

            Assert.True(DataFileBackgroundDownloader.DatabaseUpdateReadyToInstall());
            // The finished package's files are unpacked under Download\Files.
            Assert.Equal("fresh", File.ReadAllText(Download + "Files\\update-test.dat"));
            Directory.Delete(Download, true);
        }
    }
}
