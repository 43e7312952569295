namespace SelectDesktop.Windows {
    using System;
    using System.Threading;
    using System.Windows;
    using System.Windows.Threading;
    using DevExpress.Xpf.Core;
    using FileReader;
    using SelectConfiguration;
    using SelectDesktop.Tools;
    using SelectDesktop.ViewModels;

    /// <summary>
    /// Interaction logic for SplashLoader.xaml
    /// </summary>
    public partial class SplashLoader : Window {
        private DispatcherTimer Timer { get; set; }

        public SplashLoader() {
            InitializeComponent();

            // Runs before the update checks below, so the first-run copy happens first; the
            // first-run state is captured beforehand for those checks.
            bool firstRun = !Properties.Settings.Default.FirstRunComplete;
            DoFileValidation();

            txtCopyright.Text = string.Format("Copyright © 1998-{0} Velledex Climate Technologies GmbH. All rights reserved.", DateTime.Now.Year);

            if (Config.GetSetting("AllowUpdates") == "true") {
                //Remove installer used for previous software update
                SoftwareUpdateBackgroundDownloader.DeleteUsedInstaller();

                // This uses the flag as it was before DoFileValidation set it, so this block runs
                // on the first run after install or upgrade.
                if (firstRun) {
                    //First run since upgrade.  Remove download data for previous version.
                    SoftwareUpdateBackgroundDownloader.ClearDataFromPreviousVersion();

                    //show notes screens
                    Properties.Settings.Default.SofwareNotesShown = false;
                    Properties.Settings.Default.Save();

                    //Prompt for update preference
                    UpdatePreferencesDialog upd = new UpdatePreferencesDialog();
                    // Shown modally; the constructor runs these dialogs before the splash window
                    // itself is displayed.
                    upd.ShowDialog();
                }

                //Prompt for update preference if it has not been set
                if (Properties.Settings.Default.UpdateOption == (int)SelectDesktop.Tools.UpdatePreference.NotSet) {
                    UpdatePreferencesDialog upd = new UpdatePreferencesDialog();
                    upd.ShowDialog();
                }


                //Check for downloaded database update
                if (DataFileBackgroundDownloader.DatabaseUpdateReadyToInstall() && Properties.Settings.Default.UpdateOption != (int)SelectDesktop.Tools.UpdatePreference.NoUpdates) {
                    if (Properties.Settings.Default.UpdateOption == (int)SelectDesktop.Tools.UpdatePreference.AutoDownloadAutoInstall) {
                        //Run installer with Force = 1 to avoid prompting the user to install
                        DataFileBackgroundDownloader.InstallDatabaseUpdate();

                        //Show Notes on next launch
                        Properties.Settings.Default.DataNotesShown = false;
                        Properties.Settings.Default.Save();
                        
                    }
                    else {
                        DatabaseUpdateDialog updateDialog = new DatabaseUpdateDialog();
                        updateDialog.ShowDialog();

                        if(updateDialog.UpdateInstalled) {
                            //Show Notes on next launch
                            Properties.Settings.Default.DataNotesShown = false;
                            Properties.Settings.Default.Save();
                        }
                    }				
                }

                //Check for downloaded software update
                if (SoftwareUpdateBackgroundDownloader.SoftwareUpdateReadyToInstall() && Properties.Settings.Default.UpdateOption != (int)SelectDesktop.Tools.UpdatePreference.NoUpdates) {
                    if (Properties.Settings.Default.UpdateOption == (int)SelectDesktop.Tools.UpdatePreference.AutoDownloadAutoInstall) {
                        string updateEXE = AppDomain.CurrentDomain.BaseDirectory + "SelectDesktopUpdater.exe";
                        string parentEXE = AppDomain.CurrentDomain.BaseDirectory + "SelectDesktop.exe";

                        //Run installer with Force = 1 to avoid prompting the user to install
                        bool installerLaunched = SoftwareUpdateBackgroundDownloader.StartSoftwareUpdateInstaller(updateEXE, parentEXE);

                        //if installer is launched successfully, shutdown this copy of SELECT so it can be updated
                        if (installerLaunched) {
                            // Returning keeps the constructor from continuing after shutdown is
                            // requested; the Loaded timer would otherwise still open the main
                            // window.
                            Application.Current.Shutdown();
                            return;
                        }
                    }
                    else {
                        SoftwareUpdateDialog updateDialog = new SoftwareUpdateDialog();
                        updateDialog.ShowDialog();
                    }
                }
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {
            Timer = new DispatcherTimer();
            // keep on display for 100 milliseconds
            Timer.Interval = new TimeSpan(0, 0, 0, 0, 100);
            Timer.Tick += Timer_Tick;

            Timer.Start();
        }

        private void DoFileValidation() {
            string sourceDataDirPath = AppDomain.CurrentDomain.BaseDirectory + "Data\\" + SelectConfiguration.Config.BuildConfiguration + "\\";
            string destDataDirPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Select8\\Data\\" + SelectConfiguration.Config.BuildConfiguration + "\\";
            string sourceLanguagesDirPath = AppDomain.CurrentDomain.BaseDirectory + "Languages\\" + SelectConfiguration.Config.BuildConfiguration + "\\";
            string destLanguagesDirPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Select8\\Languages\\" + SelectConfiguration.Config.BuildConfiguration + "\\";

            //copy data files from Program folder to ProgramData folder, if this is the first post install run
            if (!Properties.Settings.Default.FirstRunComplete) {
                // With updates disabled, nothing is copied, but the first-run flag is still set.
                if (Config.GetSetting("AllowUpdates") == "true") {
                    FileValidator.EnsureDataFilesExist(sourceDataDirPath, destDataDirPath, true);
                    FileValidator.EnsureDataFilesExist(sourceLanguagesDirPath, destLanguagesDirPath, true);
                }

                Properties.Settings.Default.FirstRunComplete = true;
                Properties.Settings.Default.Save();
            }
            else {
                //for all other runs, only copy if source file is newer than the one in ProgramData
                if (Config.GetSetting("AllowUpdates") == "true") {
                    FileValidator.EnsureDataFilesExist(sourceDataDirPath, destDataDirPath, false);
                    FileValidator.EnsureDataFilesExist(sourceLanguagesDirPath, destLanguagesDirPath, false);
                }
            }
        }

        private void Timer_Tick(object sender, EventArgs e) {
            // Stopped first so the tick fires once and only one main window is created.
            Timer.Stop();

            // This is the second validation of the start-up, after the one in the constructor; on
            // this pass FirstRunComplete is already true, so only newer files are copied.
            DoFileValidation();

            var mainWindow = new MainWindow(new MainViewModel());

            mainWindow.Show();

            // The main window is shown before the splash closes, so the application never has zero
            // open windows in between.
            this.Close();
        }
    }
}
