/*
 * Hosts the main ribbon window. The constructor creates per-user folders under roaming AppData,
 * loads the user details and either the auto-saved project or a blank one, and captures and
 * restores the docking layout. It can also show release notes once. Update downloads depend on the
 * UpdateOption setting: in prompt mode a background thread checks for a download and sets a
 * nullable flag, which a one-second dispatcher timer polls on the UI thread before asking the
 * user; allowed or accepted downloads then run on background threads. Ribbon handlers pass file
 * dialog choices to view-model open, save and export calls, and each records the chosen folder as
 * LastSaveDirectory; closing the window saves the layout and auto-saves.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Layout.Core;
using DevExpress.Xpf.Ribbon;
using Microsoft.Win32;
using SelectDesktop.Controls;
using SelectDesktop.Tools;
using SelectDesktop.ViewModels;
using SelectDesktop.Windows;
using SelectConfiguration;
using System.Diagnostics.CodeAnalysis;
using DevExpress.Xpf.Bars;
using System.Threading;

namespace SelectDesktop
{
    [SuppressMessage("ReSharper", "RedundantCatchClause")]
    [SuppressMessage("ReSharper", "CatchAllClause")]
    public partial class MainWindow : SelectDesktopRibbonWindowBase
    {
        #region Fields

        /// <summary>
        /// One-second timer started in the constructor. On each tick it re-reads the ViewModel
        /// bindings of the three panel controls, and it stops itself once all three have a view
        /// model.
        /// </summary>
        private readonly DispatcherTimer _reloadTimer;
        /// <summary>
        /// Created only in prompt mode when nothing has been downloaded yet. It polls
        /// _promptToDownloadData until the probe thread sets it, then stops.
        /// </summary>
        private DispatcherTimer _downloadDataPromptTimer;
        private DispatcherTimer _downloadSoftwarePromptTimer;
        /// <summary>
        /// Set by CheckForDownloadPermission or by an accepted prompt, and read by
        /// InitiateBackgroundDataDownload, which does nothing while this is false.
        /// </summary>
        private bool _allowDataDownload;
        /// <summary>
        /// Software counterpart of _allowDataDownload; InitiateBackgroundSoftwareDownload starts a
        /// thread only when this is true.
        /// </summary>
        private bool _allowSoftwareDownload;
        /// <summary>
        /// Assigned on the download thread by BackgroundDataDownload and replaced on every run.
        /// </summary>
        private DataFileBackgroundDownloader _dataFileBackgroundDownloader;
        private SoftwareUpdateBackgroundDownloader _softwareUpdateBackgroundDownloader;
        #endregion Fields

        #region Properties

        /// <summary>
        /// True when the auto-save restored a project. When it is false, the Loaded handler runs
        /// NewProject, including its details dialog, once and then sets it to true.
        /// </summary>
        private bool InitialProjectLoaded { get; set; }

        /// <summary>
        /// A closed WPF window cannot be shown again, so ShowInfoPopup replaces this with a new
        /// InfoWindow whenever it finds it closed.
        /// </summary>
        private InfoWindow InfoPopup { get; set; }

        /// <summary>
        /// Handled the same way as InfoPopup, but filled with release-notes content.
        /// </summary>
        private InfoWindow ReleaseNotesPopup { get; set; } 

        public MainViewModel ViewModel { get; set; }

        /// <summary>
        /// Snapshot of the docking layout as declared in the markup, taken before any saved layout
        /// is applied. Each reader rewinds it to position 0 afterwards so the next reader starts
        /// from the beginning.
        /// </summary>
        private MemoryStream DefaultLayout { get; set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// The order matters: folders come first, then the user details (their UserId keys the
        /// auto-save), then the project, Initialise and the layout. Update checks start only after
        /// those steps.
        /// </summary>
        public MainWindow(MainViewModel viewModel)
        {
            InitializeComponent();
            // Bindings in the markup resolve against the window itself, not directly against the
            // view model.
            DataContext = this;
            InfoPopup = new InfoWindow();
            ReleaseNotesPopup = new InfoWindow();

            // The custom data, layout and auto-save folders under the user's roaming AppData are
            // created up front, so later reads and writes there can assume they exist.
            if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("CustomDataPath")))
                Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("CustomDataPath"));
            // CreateDirectory does nothing when the folder already exists, so these two need no
            // existence check. The settings are appended straight to the AppData path, so each
            // must begin with a path separator. LayoutPath must also end with one, because
            // "layout.xml" is appended to it directly.
            foreach (var setting in new[] { "LayoutPath", "AutoSavePath" })
                Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting(setting));

            ViewModel = viewModel;
            ViewModel.LoadUserDetails();
            // LoadFromAutoSave reports whether a project was restored; that result decides whether
            // a blank project is created here and whether Loaded later shows the project details
            // dialog.
            InitialProjectLoaded = ViewModel.LoadFromAutoSave(ViewModel.UserDetails.UserId);
            
            if (!InitialProjectLoaded)
            {
                // Only the view model is reset here. The dialog-driven NewProject of this window
                // runs later, from Loaded, once the window is on screen.
                ViewModel.NewProject(ViewModel.UserDetails.UserId);
            }

            ViewModel.Initialise();
            InfoPopup.ViewModel = ViewModel.GetContentForInfoWindow();
            ReleaseNotesPopup.ViewModel = ViewModel.GetContentForReleaseNotesWindow(true, true, false);
            // Needs InitializeComponent to have run, because SetupLayout snapshots the docking
            // layout from the markup before applying a stored one.
            SetupLayout();
            
            // Updates are considered only with a valid key or when no key is needed. Otherwise
            // both allow flags stay false and every later download call does nothing.
            if (ViewModel.VersionStatus.IsValidKey || !ViewModel.VersionStatus.KeyRequired)
            {
                if (ViewModel.AllowUpdates)
                    CheckForDownloadPermission();
            }

            _reloadTimer = new DispatcherTimer();
            _reloadTimer.Interval = new TimeSpan(0, 0, 1);
            _reloadTimer.Tick += reloadTimer_Tick;
            _reloadTimer.Start();

            // The setting names are used as they stand. The notes window is modal, so the
            // constructor waits here until it is closed. Both flags are then set to true, even if
            // only one of them was false.
            if (!Properties.Settings.Default.SofwareNotesShown || !Properties.Settings.Default.DataNotesShown)
            {
                var notesWindow = new InfoWindow
                {
                    ViewModel = ViewModel.GetContentForReleaseNotesWindow(
                        !Properties.Settings.Default.SofwareNotesShown,
                        !Properties.Settings.Default.DataNotesShown,
                        true)
                };

                notesWindow.ShowDialog();
                Properties.Settings.Default.SofwareNotesShown = true;
                Properties.Settings.Default.DataNotesShown = true;
                Properties.Settings.Default.Save();
            }
        }

        #endregion Constructors

        #region Methods

        private void CheckForDownloadPermission()
        {
	        switch (Properties.Settings.Default.UpdateOption)
	        {
		        case 3: // Prompt before downloading
			        // If some bytes were already downloaded in an earlier run, permission counts
			        // as given and no prompt is shown.
			        if (DataFileBackgroundDownloader.DownloadedBytes > 0)
				        _allowDataDownload = true;
			        else
			        {
				        _downloadDataPromptTimer = new DispatcherTimer();
				        _downloadDataPromptTimer.Interval = new TimeSpan(0, 0, 1);
				        _downloadDataPromptTimer.Tick += downloadDataPromptTimer_Tick;
				        _downloadDataPromptTimer.Start();
				        // The availability check runs off the UI thread because it builds a
				        // downloader. The timer above picks up the result, because the prompt
				        // dialog has to be opened on the UI thread, where DispatcherTimer ticks
				        // run.
				        new Thread(ReadyPromptToDownloadData) { Name = "Ready Data Prompt Thread", IsBackground = true }.Start();
			        }

			        if (SoftwareUpdateBackgroundDownloader.DownloadedBytes > 0)
				        _allowSoftwareDownload = true;
			        else
			        {
				        _downloadSoftwarePromptTimer = new DispatcherTimer();
				        _downloadSoftwarePromptTimer.Interval = new TimeSpan(0, 0, 1);
				        _downloadSoftwarePromptTimer.Tick += downloadSoftwarePromptTimer_Tick;
				        _downloadSoftwarePromptTimer.Start();
				        new Thread(ReadyPromptToDownloadSoftware) { Name = "Ready Software Prompt Thread", IsBackground = true }.Start();
			        }
			        break;
		        case 4: // Downloads are never allowed
			        break;
		        default: // Downloads are allowed
			        _allowDataDownload = true;
			        _allowSoftwareDownload = true;
			        break;
	        }
        }

		/// <summary>
		/// Runs on the probe thread. The flag becomes true only when a download is available and
		/// not yet complete, false otherwise. Any exception also gives false, so the polling timer
		/// stops without prompting.
		/// </summary>
		private void ReadyPromptToDownloadData()
		{
			var versionInfo = ViewModel.GetVersionInfo();
			
			try
			{
				var dataFileBackgroundDownloader = new DataFileBackgroundDownloader(versionInfo.DataVersion, versionInfo.DataRevision, versionInfo.SoftwareVersion);
				_promptToDownloadData = dataFileBackgroundDownloader.DownloadAvailable && !dataFileBackgroundDownloader.DownloadComplete;
			}
			catch (Exception)
			{
				_promptToDownloadData = false;
			}
		}

	    /// <summary>
	    /// Tri-state result of the probe: null while it is still running, true to prompt, false to
	    /// skip the prompt.
	    /// </summary>
	    private bool? _promptToDownloadData;
		private void downloadDataPromptTimer_Tick(object sender, EventArgs e)
		{
			if (_promptToDownloadData != null)
			{
				// The timer is stopped before ShowDialog. The modal dialog pumps messages, so a
				// running timer could tick again and open a second prompt.
				_downloadDataPromptTimer.Stop();

				if (_promptToDownloadData == true)
				{
					// The prompt receives a translated label and the version string that the
					// downloader reports as ready.
					var promptWindow = new DownloadPrompt(ViewModel.TranslateText("[key.DataVersion]"), DataFileBackgroundDownloader.GetReadyDatabaseVersion());
					promptWindow.ShowDialog();

					if (promptWindow.DownloadAccepted)
					{
						_allowDataDownload = true;
						// The allow flag has to be set before this call, because
						// InitiateBackgroundDataDownload checks it and otherwise does nothing.
						InitiateBackgroundDataDownload();
					}
				}
			}
		}

		/// <summary>
		/// Software counterpart of ReadyPromptToDownloadData; any failure while building the
		/// downloader sets the flag to false.
		/// </summary>
		private void ReadyPromptToDownloadSoftware()
		{
			var versionInfo = ViewModel.GetVersionInfo();

			try
			{
				var softwareUpdateBackgroundDownloader = new SoftwareUpdateBackgroundDownloader(versionInfo.SoftwareVersion);
				_promptToDownloadSoftware = softwareUpdateBackgroundDownloader.DownloadAvailable && !softwareUpdateBackgroundDownloader.DownloadComplete;
			}
			catch
			{
				_promptToDownloadSoftware = false;
			}
		}

	    private bool? _promptToDownloadSoftware;
		private void downloadSoftwarePromptTimer_Tick(object sender, EventArgs e)
		{
			// Polled in the same way as the data prompt, and stopped before the modal prompt for
			// the same reason.
			if (_promptToDownloadSoftware != null)
			{
				_downloadSoftwarePromptTimer.Stop();

				if (_promptToDownloadSoftware == true)
				{
					var promptWindow = new DownloadPrompt(ViewModel.TranslateText("[key.SoftwareVersion]"), SoftwareUpdateBackgroundDownloader.GetReadySoftwareVersion());
					promptWindow.ShowDialog();

					if (promptWindow.DownloadAccepted)
					{
						_allowSoftwareDownload = true;
						// This only starts a thread because _allowSoftwareDownload was set on the
						// previous line.
						InitiateBackgroundSoftwareDownload();
					}
				}
			}
		}

		/// <summary>
		/// Each tick forces every panel whose ViewModel is still null to re-read its binding from
		/// the source. Once conditions, families and display all have a view model, the timer
		/// stops.
		/// </summary>
		private void reloadTimer_Tick(object sender, EventArgs e)
	    {
		    if (conditions.ViewModel == null)
			   BindingOperations.GetBindingExpressionBase(conditions, Controls.Conditions.ViewModelProperty).UpdateTarget();
			if (families.ViewModel == null)
				BindingOperations.GetBindingExpressionBase(families, Controls.Families.ViewModelProperty).UpdateTarget();
			if (display.ViewModel == null)
				BindingOperations.GetBindingExpressionBase(display, Controls.Display.ViewModelProperty).UpdateTarget();
			if (conditions.ViewModel != null && families.ViewModel != null && display.ViewModel != null)
				_reloadTimer.Stop();
	    }

        /// <summary>
        /// The default layout is captured first. A layout file is then applied only if the
        /// LayoutSaved setting is true; a file with LayoutSaved false is deleted. When no file
        /// exists, LayoutSaved is reset to false. The conditions panel restores its own layout
        /// separately.
        /// </summary>
        private void SetupLayout()
        {
            string defaultLocation = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("LayoutPath") + "layout.xml";

            DefaultLayout = new MemoryStream();
            mainDockLayoutManager.SaveLayoutToStream(DefaultLayout);
            // Rewound so that RestoreDefaultLayout reads the snapshot from its start.
            DefaultLayout.Seek(0, SeekOrigin.Begin);

            if (File.Exists(defaultLocation))
            {
                if (Properties.Settings.Default.LayoutSaved)
                    mainDockLayoutManager.RestoreLayoutFromXml(defaultLocation);
                else
                    File.Delete(defaultLocation);
            }
            else
            {
                Properties.Settings.Default.LayoutSaved = false;
                Properties.Settings.Default.Save();
            }

            conditions.RestoreLayout();
        }

        /// <summary>
        /// Applies the startup snapshot and rewinds it so it can be applied again. Panel titles are
        /// then set up again and the conditions panel resets its own layout.
        /// </summary>
        private void RestoreDefaultLayout()
        {
            mainDockLayoutManager.RestoreLayoutFromStream(DefaultLayout);
            DefaultLayout.Seek(0, SeekOrigin.Begin);
            ViewModel.SetupPanelTitles();
            conditions.ResetLayout();
        }

        /// <summary>
        /// Open popups are closed and pack selection is toggled off, so the layout save and the
        /// auto-save that follow are taken with pack selection off. Shutdown then ends the
        /// application.
        /// </summary>
        private void MainWindow_Closed(object sender, EventArgs e)
        {
            if (!InfoPopup.IsClosed)
                InfoPopup.Close();

            if (!ReleaseNotesPopup.IsClosed)
                ReleaseNotesPopup.Close();

            if (ViewModel.ShowPack)
                ViewModel.TogglePackSelection();
            
            SaveLayout();

            if (ViewModel != null)
                ViewModel.AutoSave();

            Application.Current.Shutdown();
        }

        /// <summary>
        /// Writing the file together with LayoutSaved set to true makes the next SetupLayout
        /// restore this layout. The display panel's selected tab is stored with it.
        /// </summary>
        private void SaveLayout()
        {
            string defaultLocation = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("LayoutPath") + "layout.xml";
            mainDockLayoutManager.SaveLayoutToXml(defaultLocation);

            Properties.Settings.Default.SelectedTab = display.SelectedTab();
            Properties.Settings.Default.LayoutSaved = true;
            Properties.Settings.Default.Save();

            conditions.SaveLayout();
        }

        /// <summary>
        /// After a language change the popup closes, the display panel is redrawn and the panel
        /// titles are set up again for the new language.
        /// </summary>
        private void lstLanguage_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            barItemLanguage.PopupControl.ClosePopup();
            display.InvalidateVisual();
            ViewModel.SetupPanelTitles();
        }

        private void barItemDefaultLayout_ItemClick(object sender, ItemClickEventArgs e)
        {
            RestoreDefaultLayout();
        }

        private void btnSelectOnline_ItemClick(object sender, ItemClickEventArgs e)
        {
            OpenSelectOnline();
        }

        protected void OpenSelectOnline()
        {
            // The page path includes the current Language setting, so the site opens in the same
            // language as the application.
            Process.Start("http://selectonline.example/SelectOnline/" + Properties.Settings.Default.Language + "/login");
        }

        private void btnInfo_ItemClick(object sender, ItemClickEventArgs e)
        {
            ShowInfoPopup();
        }

        /// <summary>
        /// Works as a toggle. A visible popup is closed. Otherwise a popup that was closed earlier
        /// is rebuilt with fresh content before it is shown.
        /// </summary>
        protected void ShowInfoPopup()
        {
            if (InfoPopup.IsVisible)
                InfoPopup.Close();
            else
            {
                if (InfoPopup.IsClosed)
                {
                    InfoPopup = new InfoWindow();
                    InfoPopup.ViewModel = ViewModel.GetContentForInfoWindow();
                }

                InfoPopup.Show();
            }
        }

        /// <summary>
        /// Starts from the default layout, empties the root, re-adds the three panels and moves
        /// families left of display, then op-cons left of families. The result is op-cons, families
        /// and display from left to right.
        /// </summary>
        private void SetThreeColumnLayout()
        {
            RestoreDefaultLayout();
            mainDockLayoutManager.LayoutRoot.Clear();
            mainDockLayoutManager.LayoutRoot.Add(pnlOpCons);
            mainDockLayoutManager.LayoutRoot.Add(pnlFamilies);
            mainDockLayoutManager.LayoutRoot.Add(pnlDisplay);
            mainDockLayoutManager.LayoutController.Move(pnlFamilies, pnlDisplay, MoveType.Left);
            mainDockLayoutManager.LayoutController.Move(pnlOpCons, pnlFamilies, MoveType.Left);

            // Fixed docked widths for the two left panels; the float sizes apply when a panel is
            // undocked.
            pnlOpCons.ItemWidth = new GridLength(332);
            pnlFamilies.ItemWidth = new GridLength(370);
            pnlOpCons.FloatSize = new Size(332, 600);
            pnlFamilies.FloatSize = new Size(370, 600);
            pnlDisplay.FloatSize = new Size(630, 600);
            ViewModel.SetupPanelTitles();
        }

        private void btnThreeColumnLayout_ItemClick(object sender, ItemClickEventArgs e)
        {
            SetThreeColumnLayout();
        }

        private void btnMail_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Nothing happens when the setting is missing. If no mail handler can be started, a
            // translated message is shown instead of the exception.
            string emailAddress = Config.GetSetting("TargetAddress");
            if (emailAddress != null)
            {
                try
                {
                    Process.Start("mailto:" + emailAddress);
                }
                catch
                {
                    MessageBox.Show(LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "NoEmailClient"));
                }
            }
        }

        private void btnWebsite_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The address comes from the translation table, so it can differ by language. Any
            // failure to open it shows the exception text.
            string webAddress = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "VelledexLogoLink");
            if (webAddress != null)
            {
                try
                {
                    Process.Start(webAddress);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        private void btnPack_ItemClick(object sender, ItemClickEventArgs e)
        {
            ViewModel.TogglePackSelection();
        }

        private void btnNew_ItemClick(object sender, ItemClickEventArgs e)
        {
            // With unsaved changes: Yes always runs Save As and continues only if a file was
            // chosen; No discards the changes; Cancel or closing the box does nothing.
            if (ViewModel.ModelUpdated)
            {
                var messageBoxResult = MessageBox.Show(
                    LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "NewProjectText"),
                    LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "NewProject"),
                    MessageBoxButton.YesNoCancel);

                switch (messageBoxResult)
                {
                    case MessageBoxResult.Yes:

                        if (SaveProjectAs())
                            NewProject();

                        break;
                    case MessageBoxResult.No:
                        NewProject();
                        break;
                }
            }
            else
            {
                NewProject();
            }
        }

        /// <summary>
        /// Resets the view model, then asks for project details with the dialog's true flag set.
        /// Cancelling keeps the new project with the details it was created with. The default tab
        /// and a reload follow in either case.
        /// </summary>
        protected void NewProject()
        {
            ViewModel.NewProject(ViewModel.UserDetails.UserId);
            var projectDetailsDialog = new ProjectDetailsDialog(true, ViewModel.GetCountryList());
            projectDetailsDialog.SetupProjectDetails(ViewModel.ProjectDetails);
            projectDetailsDialog.Owner = this;
            projectDetailsDialog.ShowDialog();

            if (projectDetailsDialog.IsOkay)
                ViewModel.UpdateProjectDetails(projectDetailsDialog.ProjectDetails);

            display.SetDefaultTab();
            ViewModel.Reload();
        }

        /// <summary>
        /// The flags are passed straight to the view model. The English, AHRI and custom handlers
        /// pass false/false, true/false and false/true.
        /// </summary>
        protected void ExportPolynomials(bool isAhri, bool isCustom)
        {
            var saveFileDialog = new SaveFileDialog();
            saveFileDialog.InitialDirectory = ViewModel.LastSaveDirectory;
            saveFileDialog.FileName = "polynomials";
            saveFileDialog.DefaultExt = ".csv";
            saveFileDialog.Filter = string.Format("{0} (*.csv)|*.csv",
                LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "CommaSeparatedValues"));
            saveFileDialog.OverwritePrompt = true;

            var result = saveFileDialog.ShowDialog(this);

            if (result == true)
            {
                ViewModel.ExportPolynomials(saveFileDialog.FileName, isAhri, isCustom);
                // Keeps everything before the last backslash, so "C:\Work\polynomials.csv" stores
                // "C:\Work" as the next starting folder.
                ViewModel.LastSaveDirectory = saveFileDialog.FileName.Substring(0,
                    saveFileDialog.FileName.LastIndexOf("\\"));
            }
        }

        private void btnEnPolynomials_ItemClick(object sender, ItemClickEventArgs e)
        {
            ExportPolynomials(false, false);
        }

        private void btnAhriPolynomials_ItemClick(object sender, ItemClickEventArgs e)
        {
            ExportPolynomials(true, false);
        }

        /// <summary>
        /// Uses the same save, discard or cancel prompt as btnNew before opening a file.
        /// </summary>
        private void btnOpen_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ViewModel.ModelUpdated)
            {
                var messageBoxResult = MessageBox.Show(
                    LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "OpenProjectSaveQuery"),
                    LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "OpenProject"),
                    MessageBoxButton.YesNoCancel);

                switch (messageBoxResult)
                {
                    case MessageBoxResult.Yes:

                        if (SaveProjectAs())
                            OpenProject();

                        break;
                    case MessageBoxResult.No:
                        OpenProject();
                        break;
                }
            }
            else
            {
                OpenProject();
            }
        }

        /// <summary>
        /// The view model loads the chosen .sel8 file; the folder is remembered and the view
        /// reloaded. Cancelling the dialog leaves everything unchanged.
        /// </summary>
        private void OpenProject()
        {
            var openFileDialog = new OpenFileDialog();
            openFileDialog.InitialDirectory = ViewModel.LastSaveDirectory;
            openFileDialog.DefaultExt = ".sel8";
            openFileDialog.Filter = string.Format("{0} (*.sel8)|*.sel8",
                LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "SelectDesktopProjects"));
            var result = openFileDialog.ShowDialog(this);

            if (result == true)
            {
                ViewModel.OpenProject(openFileDialog.FileName);
                ViewModel.LastSaveDirectory = openFileDialog.FileName.Substring(0,
                    openFileDialog.FileName.LastIndexOf("\\"));
                ViewModel.Reload();
            }
        }

        private void btnSave_ItemClick(object sender, ItemClickEventArgs e)
        {
            SaveProject();
        }

        /// <summary>
        /// Saves to the current location when one is known. Otherwise it falls back to Save As,
        /// whose result is discarded here.
        /// </summary>
        protected void SaveProject()
        {
            if (!String.IsNullOrEmpty(ViewModel.CurrentFileSaveLocation))
                ViewModel.SaveProjectToCurrentLocation();
            else
                SaveProjectAs();
        }

        private void btnSaveAs_ItemClick(object sender, ItemClickEventArgs e)
        {
            SaveProjectAs();
        }

        /// <summary>
        /// Returns true only when the user confirmed a file name. Callers use this to decide
        /// whether to continue with New, Open or a recent file.
        /// </summary>
        protected bool SaveProjectAs()
        {
            var saveFileDialog = new SaveFileDialog();
            saveFileDialog.InitialDirectory = ViewModel.LastSaveDirectory;
            saveFileDialog.FileName = "project";
            saveFileDialog.DefaultExt = ".sel8";
            saveFileDialog.Filter = string.Format("{0} (*.sel8)|*.sel8",
                LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "SelectDesktopProjects"));
            saveFileDialog.OverwritePrompt = true;

            var result = saveFileDialog.ShowDialog(this);

            if (result == true)
            {
                ViewModel.SaveProjectToNewLocation(saveFileDialog.FileName);
                ViewModel.LastSaveDirectory = saveFileDialog.FileName.Substring(0,
                    saveFileDialog.FileName.LastIndexOf("\\"));
                return true;
            }
            return false;
        }

        private void btnExit_ItemClick(object sender, ItemClickEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The flag chooses between the standard report and the one with project details. The wait
        /// cursor is shown while the export runs.
        /// </summary>
        private void ExportPdfReport(bool includeProjectDetails)
        {
            var saveFileDialog = new SaveFileDialog();
            saveFileDialog.InitialDirectory = ViewModel.LastSaveDirectory;
            saveFileDialog.FileName = "report";
            saveFileDialog.DefaultExt = ".pdf";
            saveFileDialog.Filter = string.Format("{0} (*pdf)|*.pdf",
                LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "PortableDocumentFormat"));
            saveFileDialog.OverwritePrompt = true;
            var result = saveFileDialog.ShowDialog(this);

            if (result == true)
            {
                Cursor = Cursors.Wait;
                ViewModel.ExportReport(saveFileDialog.FileName, includeProjectDetails);
                Cursor = Cursors.Arrow;
                ViewModel.LastSaveDirectory = saveFileDialog.FileName.Substring(0,
                    saveFileDialog.FileName.LastIndexOf("\\"));
            }
        }

        /// <summary>
        /// The recent-files list works as a command. After handling a pick, the selection is reset
        /// to -1 so the same file can be picked again. That reset raises this event again, but
        /// SelectedItem is then null, so nothing happens.
        /// </summary>
        private void ListBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (lstRecentFiles.SelectedItem != null)
            {
                RecentFile fileSelected = (RecentFile) lstRecentFiles.SelectedItem;

                if (ViewModel.ModelUpdated)
                {
                    var messageBoxResult = MessageBox.Show(
                        LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "OpenProjectSaveQuery"),
                        LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "OpenProject"),
                        MessageBoxButton.YesNoCancel);

                    switch (messageBoxResult)
                    {
                        // Uses the same choices as btnNew: save through Save As first and open
                        // only if saving succeeded.
                        case MessageBoxResult.Yes:

                            if (SaveProjectAs())
                                OpenRecentFile(fileSelected);

                            break;
                        case MessageBoxResult.No:
                            OpenRecentFile(fileSelected);
                            break;
                    }
                }
                else
                {
                    OpenRecentFile(fileSelected);
                }

                lstRecentFiles.SelectedIndex = -1;
                applicationMenu.ClosePopup();
            }
        }

        /// <summary>
        /// The remembered folder is taken from the file's full name by cutting at the last
        /// backslash, as in the other file actions.
        /// </summary>
        protected void OpenRecentFile(RecentFile recentFile)
        {
            ViewModel.OpenRecentFile(recentFile);
            ViewModel.LastSaveDirectory = recentFile.FullFileName.Substring(0,
                recentFile.FullFileName.LastIndexOf("\\"));
            ViewModel.Reload();
        }

        private void btnUserDetails_ItemClick(object sender, ItemClickEventArgs e)
        {
            EditUserDetails();
        }

        /// <summary>
        /// Updates the user details only when the dialog reports OK; cancelling leaves them
        /// unchanged.
        /// </summary>
        protected void EditUserDetails()
        {
            var userDetailsDialog = new UserDetailsDialog(ViewModel.GetCountryList());
            userDetailsDialog.SetupUserDetails(ViewModel.UserDetails);
            userDetailsDialog.Owner = this;
            userDetailsDialog.ShowDialog();

            if (userDetailsDialog.IsOkay)
                ViewModel.UpdateUserDetails(userDetailsDialog.UserDetails);
        }

        private void btnDefaultTableExport_ItemClick(object sender, ItemClickEventArgs e)
        {
            ExportTables(true);
        }

        private void btnAllTableExport_ItemClick(object sender, ItemClickEventArgs e)
        {
            ExportTables(false);
        }

        /// <summary>
        /// The flag chooses between exporting the default tables (true) and all tables (false) to
        /// one CSV file.
        /// </summary>
        protected void ExportTables(bool defaultTables)
        {
            var saveFileDialog = new SaveFileDialog();
            saveFileDialog.InitialDirectory = ViewModel.LastSaveDirectory;
            saveFileDialog.FileName = "tables";
            saveFileDialog.DefaultExt = ".csv";
            saveFileDialog.Filter = string.Format("{0} (*.csv)|*.csv",
                LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "CommaSeparatedValues"));
            saveFileDialog.OverwritePrompt = true;

            var result = saveFileDialog.ShowDialog(this);

            if (result == true)
            {
                if (defaultTables)
                    ViewModel.ExportDefaultTables(saveFileDialog.FileName);
                else
                    ViewModel.ExportAllTables(saveFileDialog.FileName);

                ViewModel.LastSaveDirectory = saveFileDialog.FileName.Substring(0,
                    saveFileDialog.FileName.LastIndexOf("\\"));
            }
        }

        private void btnDefaultSelectionListExport_ItemClick(object sender, ItemClickEventArgs e)
        {
            ExportSelectionList(true);
        }

        private void btnAllSelectionListExport_ItemClick(object sender, ItemClickEventArgs e)
        {
            ExportSelectionList(false);
        }

        /// <summary>
        /// The flag chooses between the default columns (true) and all columns (false) of the
        /// selection list.
        /// </summary>
        protected void ExportSelectionList(bool defaultSelectionList)
        {
            var saveFileDialog = new SaveFileDialog();
            saveFileDialog.InitialDirectory = ViewModel.LastSaveDirectory;
            saveFileDialog.FileName = "selection_list";
            saveFileDialog.DefaultExt = ".csv";
            saveFileDialog.Filter = string.Format("{0} (*.csv)|*.csv",
                LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "CommaSeparatedValues"));
            saveFileDialog.OverwritePrompt = true;

            var result = saveFileDialog.ShowDialog(this);

            if (result == true)
            {
                if (defaultSelectionList)
                    ViewModel.ExportSelectionListWithDefaultColumns(saveFileDialog.FileName);
                else
                    ViewModel.ExportSelectionListWithAllColumns(saveFileDialog.FileName);

                ViewModel.LastSaveDirectory = saveFileDialog.FileName.Substring(0,
                    saveFileDialog.FileName.LastIndexOf("\\"));
            }
        }

        private void btnProjectDetails_ItemClick(object sender, ItemClickEventArgs e)
        {
            EditProjectDetails();
        }

        /// <summary>
        /// Same dialog as NewProject, but with its first flag false.
        /// </summary>
        protected void EditProjectDetails()
        {
            var projectDetailsDialog = new ProjectDetailsDialog(false, ViewModel.GetCountryList());
            projectDetailsDialog.SetupProjectDetails(ViewModel.ProjectDetails);
            projectDetailsDialog.Owner = this;
            projectDetailsDialog.ShowDialog();

            if (projectDetailsDialog.IsOkay)
                ViewModel.UpdateProjectDetails(projectDetailsDialog.ProjectDetails);
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, the dialog appears when a key is required and
        /// is invalid or its file is missing, or when the version is invalid. The dialog is
        /// non-modal, and closing it shuts the application down. Otherwise a first-run project is
        /// created and both downloads are attempted; each does nothing unless its allow flag is
        /// already set.
        /// </summary>
        private void SelectDesktopRibbonWindowBase_Loaded(object sender, RoutedEventArgs e)
        {
            if (ViewModel.VersionStatus.KeyRequired && (ViewModel.VersionStatus.IsInvalidKey || !ViewModel.VersionStatus.KeyFileExists) || ViewModel.VersionStatus.IsInvalidVersion)
            {
                var invalidDataDialog = new InvalidDataDialog(ViewModel.GetVersionInfo());
                invalidDataDialog.Owner = this;
                invalidDataDialog.ViewModel = ViewModel.VersionStatus;
                invalidDataDialog.Closed += invalidDataDialog_Closed;
                invalidDataDialog.Show();
            }
            else
            {
                if (!InitialProjectLoaded)
                {
                    NewProject();
                    InitialProjectLoaded = true;
                }

                InitiateBackgroundDataDownload();
                InitiateBackgroundSoftwareDownload();
            }
        }

        private void invalidDataDialog_Closed(object sender, EventArgs e)
        {
            Application.Current.Shutdown();
        }

        /// <summary>
        /// The save prompt appears only when the project has changes and already has a save
        /// location. Yes saves there, Cancel keeps the window open, and No lets it close.
        /// </summary>
        private void SelectDesktopRibbonWindowBase_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (ViewModel.ModelUpdated && !String.IsNullOrWhiteSpace(ViewModel.CurrentFileSaveLocation))
            {
                var messageBoxResult = MessageBox.Show(
                    LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "CloseSaveQuery"),
                    LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "SaveProject"),
                    MessageBoxButton.YesNoCancel);

                switch (messageBoxResult)
                {
                    case MessageBoxResult.Yes:
                        SaveProject();
                        break;
                    case MessageBoxResult.Cancel:
                        e.Cancel = true;
                        break;
                }
            }
        }

        private void btnStandardReport_ItemClick(object sender, ItemClickEventArgs e)
        {
            ExportPdfReport(false);
        }

        private void btnReportWithProjectDetails_ItemClick(object sender, ItemClickEventArgs e)
        {
            ExportPdfReport(true);
        }

        private void btnHelp_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Builds the help path as base directory + LocalisedFiles\Help\<Language>.pdf. Nothing
            // happens if that file is missing.
            string fullFileName = string.Format("{0}LocalisedFiles\\Help\\{1}.pdf", AppDomain.CurrentDomain.BaseDirectory, Properties.Settings.Default.Language);
            if (File.Exists(fullFileName))
            {
                try
                {
                    Process.Start(fullFileName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        private void btnCustomFamilies_ItemClick(object sender, ItemClickEventArgs e)
        {
            DisplayCustomFamiliesDialog();
        }

        /// <summary>
        /// The dialog is modal. StatusUpdated runs after it closes, whatever was changed in it.
        /// </summary>
        private void DisplayCustomFamiliesDialog()
        {
            var customFamiliesDialog = new CustomFamiliesDialog(ViewModel);
            customFamiliesDialog.ShowDialog();
            ViewModel.StatusUpdated();
        }

        private void btnEnDataSheet_ItemClick(object sender, ItemClickEventArgs e)
        {
            GenerateDataSheet(false);
        }

        private void btnAhriDataSheet_ItemClick(object sender, ItemClickEventArgs e)
        {
            GenerateDataSheet(true);
        }

        private void GenerateDataSheet(bool isAhri)
        {
            var saveFileDialog = new SaveFileDialog();
            saveFileDialog.InitialDirectory = ViewModel.LastSaveDirectory;
            saveFileDialog.FileName = "data sheet";
            saveFileDialog.DefaultExt = ".pdf";
            saveFileDialog.Filter = string.Format("{0} (*pdf)|*.pdf",
                LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "PortableDocumentFormat"));
            saveFileDialog.OverwritePrompt = true;
            var result = saveFileDialog.ShowDialog(this);

            if (result == true)
            {
                Cursor = Cursors.Wait;
                ViewModel.ExportDataSheet(saveFileDialog.FileName, isAhri);
                Cursor = Cursors.Arrow;
                // Uses an ordinal search, unlike the other file actions; for a single backslash
                // the result is the same.
                ViewModel.LastSaveDirectory = saveFileDialog.FileName.Substring(0,
                    saveFileDialog.FileName.LastIndexOf("\\", StringComparison.Ordinal));
            }
        }

        /// <summary>
        /// Closes the units popup as soon as a unit is chosen.
        /// </summary>
        private void lstUnits_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            sbtnUnits.PopupControl.ClosePopup();
        }

        private void btnCustomTables_ItemClick(object sender, ItemClickEventArgs e)
        {
            DisplayCustomTables();
        }

        private void DisplayCustomTables()
        {
            // Same pattern as custom families: a modal dialog, then a status refresh.
            var customTablesDialog = new CustomTablesDialog(ViewModel);
            customTablesDialog.ShowDialog();
            ViewModel.StatusUpdated();
        }

        private void btnRunningCost_Click(object sender, ItemClickEventArgs e)
        {
            ViewModel.ToggleAnnualRunningCost();
        }

        /// <summary>
        /// Closes the currency popup as soon as a currency is chosen.
        /// </summary>
        private void lstCurrencies_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            sbtnCurrency.PopupControl.ClosePopup();
        }

        private void barItemExportARC_ItemClick(object sender, ItemClickEventArgs e)
        {
            ExportAnnualRunningCost();
        }

        /// <summary>
        /// Exports the annual running cost to CSV and remembers the chosen folder.
        /// </summary>
        private void ExportAnnualRunningCost()
        {
            var saveFileDialog = new SaveFileDialog();
            saveFileDialog.InitialDirectory = ViewModel.LastSaveDirectory;
            saveFileDialog.FileName = "annual_running_cost";
            saveFileDialog.DefaultExt = ".csv";
            saveFileDialog.Filter = string.Format("{0} (*.csv)|*.csv",
                LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "CommaSeparatedValues"));
            saveFileDialog.OverwritePrompt = true;

            var result = saveFileDialog.ShowDialog(this);

            if (result == true)
            {
                ViewModel.ExportAnnualRunningCost(saveFileDialog.FileName);
                ViewModel.LastSaveDirectory = saveFileDialog.FileName.Substring(0,
                    saveFileDialog.FileName.LastIndexOf("\\"));
            }
        }

        private void btnCustomPolynomials_ItemClick(object sender, ItemClickEventArgs e)
        {
            ExportPolynomials(false, true);
        }

		/// <summary>
		/// Does nothing unless _allowDataDownload is true. The download runs on a background
		/// thread, so it does not keep the process alive at exit.
		/// </summary>
		private void InitiateBackgroundDataDownload()
		{
			if (_allowDataDownload)
			{
				new Thread(BackgroundDataDownload) { Name = "Background Download Thread", IsBackground = true }.Start();
			}
		}

		/// <summary>
		/// Builds a new downloader, which checks availability again, and downloads only when
		/// something is available and not yet complete. Exceptions inside the try are ignored.
		/// </summary>
		private void BackgroundDataDownload()
		{
			var versionInfo = ViewModel.GetVersionInfo();

			try
			{
				_dataFileBackgroundDownloader = new DataFileBackgroundDownloader(versionInfo.DataVersion, versionInfo.DataRevision, versionInfo.SoftwareVersion);
				if (_dataFileBackgroundDownloader.DownloadAvailable && !_dataFileBackgroundDownloader.DownloadComplete)
				{
					_dataFileBackgroundDownloader.DoDownload(false);
				}
			}
			catch
			{
				
			}
		}

		/// <summary>
		/// Does nothing unless _allowSoftwareDownload is true; it starts a background thread with
		/// the same name as the data one.
		/// </summary>
		private void InitiateBackgroundSoftwareDownload()
		{
			if (_allowSoftwareDownload)
			{
				new Thread(BackgroundSoftwareDownload) { Name = "Background Download Thread", IsBackground = true }.Start();
			}
		}

		/// <summary>
		/// Same flow as BackgroundDataDownload, for the software update.
		/// </summary>
		private void BackgroundSoftwareDownload()
		{
			var versionInfo = ViewModel.GetVersionInfo();

			try
			{
				_softwareUpdateBackgroundDownloader = new SoftwareUpdateBackgroundDownloader(versionInfo.SoftwareVersion);
				if (_softwareUpdateBackgroundDownloader.DownloadAvailable && !_softwareUpdateBackgroundDownloader.DownloadComplete)
				{
					_softwareUpdateBackgroundDownloader.DoDownload();
				}
			}
			catch
			{
				
			}
		}

        /// <summary>
        /// CheckForDownloadPermission reads UpdateOption only from the constructor, so a change
        /// made here takes effect from the next start.
        /// </summary>
        private void btnUpdateSettings_ItemClick(object sender, ItemClickEventArgs e)
        {
            var updatePreferencesDialog = new UpdatePreferencesDialog();
            updatePreferencesDialog.ShowDialog();
        }

        private void btnComponents_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Switches the view model to the components view.
            ViewModel.View = SelectBusiness.SelectObjects.ViewMode.Components;
        }

        private void btnLtSoundReport_ItemClick(object sender, ItemClickEventArgs e)
        {
        }

        private void btnMtSoundReport_ItemClick(object sender, ItemClickEventArgs e)
        {
        }

        private void btnHtSoundReport_ItemClick(object sender, ItemClickEventArgs e)
        {
        }

		private void btnReleaseNotes_ItemClick(object sender, ItemClickEventArgs e)
		{
			ShowReleaseNotesPopup();
		}

		/// <summary>
		/// Works like ShowInfoPopup. The rebuilt content passes false as its third argument, while
		/// the first-run notes in the constructor pass true.
		/// </summary>
		protected void ShowReleaseNotesPopup()
		{
			if (ReleaseNotesPopup.IsVisible)
				ReleaseNotesPopup.Close();
			else
			{
				if (ReleaseNotesPopup.IsClosed)
				{
					ReleaseNotesPopup = new InfoWindow();
					ReleaseNotesPopup.ViewModel = ViewModel.GetContentForReleaseNotesWindow(true,true,false);
				}

				ReleaseNotesPopup.Show();
			}
		}

		/// <summary>
		/// Saves a PDF report under the name given in the dialog, with the wait cursor shown during
		/// the export, and remembers the chosen folder.
		/// </summary>
		private void barItemExportSepr_ItemClick(object sender, ItemClickEventArgs e)
		{
			var saveFileDialog = new SaveFileDialog();
			saveFileDialog.InitialDirectory = ViewModel.LastSaveDirectory;
			saveFileDialog.FileName = "SEPR report";
			saveFileDialog.DefaultExt = ".pdf";
			saveFileDialog.Filter = string.Format("{0} (*pdf)|*.pdf",
				 LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "PortableDocumentFormat"));
			saveFileDialog.OverwritePrompt = true;
			var result = saveFileDialog.ShowDialog(this);

			if (result == true)
			{
				Cursor = Cursors.Wait;
				ViewModel.ExportSeprReport(saveFileDialog.FileName);
				Cursor = Cursors.Arrow;
				ViewModel.LastSaveDirectory = saveFileDialog.FileName.Substring(0,
					 saveFileDialog.FileName.LastIndexOf("\\"));
			}
		}

        #endregion Methods
    }
}
