using System;
using System.Collections.Generic;
using System.IO;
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
    /// assembly, and a downloaded data update waiting to be installed.
    /// </summary>
    public class DesktopTests
    {
        [Fact]
        public void RecentFilesComeBackFromTheSettingNewestFirst()
        {
            var files = new List<RecentFile>
            {
                new RecentFile(@"C:\Projects\old.sel8", new DateTime(2026, 1, 2, 3, 4, 5)),
                new RecentFile(@"C:\Projects\new|er.sel8", new DateTime(2026, 6, 1, 0, 0, 0))
            };

            var read = RecentFilesHandler.DeStringifyRecentFiles(RecentFilesHandler.StringifyRecentFiles(files));

            Assert.Equal(new[] { @"C:\Projects\new|er.sel8", @"C:\Projects\old.sel8" }, read.ConvertAll(r => r.FullFileName));
            Assert.Equal(files[0].LastAccessed, read[1].LastAccessed);
            Assert.Empty(RecentFilesHandler.DeStringifyRecentFiles(null));
        }

        [Fact]
        public void UpdatePreferencesStartAtPromptAndOkStoresTheChoice()
        {
            var settings = SelectDesktop.Properties.Settings.Default;
            settings.UpdateOption = (int)UpdatePreference.NotSet;

            var firstRun = new SelectDesktop.ViewModels.UpdatePreferencesViewModel();
            Assert.True(firstRun.PromptToDownloadPromptToInstall);
            Assert.False(firstRun.AllowCancel);

            firstRun.NoUpdates = false;
            Assert.True(firstRun.NoUpdates);
            Assert.False(firstRun.PromptToDownloadPromptToInstall);
            firstRun.SavePreferences();

            Assert.Equal((int)UpdatePreference.NoUpdates, settings.UpdateOption);
            Assert.True(new SelectDesktop.ViewModels.UpdatePreferencesViewModel().AllowCancel);
        }

        [Fact]
        public void PdfReportHoldsTheCoverTheReportAndTheDrawingInThatOrder()
        {
            var chain = new Chain();
            var cover = new ReportHtmlGenerator(chain.ViewModelFactory, chain.VersionManager, chain.UserManager, "8.0.0.0", "en").GetReportCover();
            int coverPages = PdfReader.Open(new MemoryStream(cover), PdfDocumentOpenMode.Import).PageCount;

            var withAll = new Reporting().PdfReport("<p>report</p>", 120, "header", 80, "footer", new MemoryStream(cover), cover);
            var reportOnly = new Reporting().PdfReport("<p>report</p>", 80, "header", 80, "footer", null, null);

            Assert.Equal(2 * coverPages + 1, PdfReader.Open(new MemoryStream(withAll), PdfDocumentOpenMode.Import).PageCount);
            Assert.Equal(1, PdfReader.Open(new MemoryStream(reportOnly), PdfDocumentOpenMode.Import).PageCount);
        }

        [Fact]
        public void DownloadedDataUpdateInstallsIntoTheDataAndLanguageFolders()
        {
            string Folder(Environment.SpecialFolder root, string setting) =>
                Environment.GetFolderPath(root) + Config.GetSetting(setting) + Config.BuildConfiguration + "\\";
            var files = Folder(Environment.SpecialFolder.ApplicationData, "AppDataPath") + "Download\\Files\\";
            var data = Folder(Environment.SpecialFolder.CommonApplicationData, "AppDataPath");
            var languages = Folder(Environment.SpecialFolder.CommonApplicationData, "LanguagePath");
            foreach (var folder in new[] { files, data, languages })
                Directory.CreateDirectory(folder);
            File.WriteAllText(files + "fr.csv", "Acc,Acc");
            File.WriteAllText(files + "update-test.dat", "data");
            try
            {
                Assert.True(DataFileBackgroundDownloader.DatabaseUpdateReadyToInstall());

                DataFileBackgroundDownloader.InstallDatabaseUpdate();

                Assert.False(DataFileBackgroundDownloader.DatabaseUpdateReadyToInstall());
                Assert.Equal("Acc,Acc", File.ReadAllText(languages + "fr.csv"));
                Assert.Equal("data", File.ReadAllText(data + "update-test.dat"));
            }
            finally
            {
                File.Delete(languages + "fr.csv");
                File.Delete(data + "update-test.dat");
            }
        }
    }
}
