/*
 * Steps the user through a data-file update after invalid data is found, moving through the
 * InvalidDataStep stages as Next is clicked. Slow work runs on background threads: one builds the
 * DataFileBackgroundDownloader and checks whether a download is available, and another runs the
 * download. These threads report only through shared fields: availability flags, the error flag
 * and message, and byte counts exposed as IDownloadDelegate properties. A DispatcherTimer on the
 * UI thread polls those fields to switch views and buttons. Each finished path hides Next and
 * shows Close.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using SelectBusiness.ViewModels;
using SelectConfiguration;
using SelectDesktop.Abstract;
using SelectDesktop.Tools;

namespace SelectDesktop.Windows
{
    public partial class InvalidDataDialog : IDownloadDelegate
    {
        /// <summary>
        /// Wizard stages in the order Next moves through them; BtnNext_OnClick acts only on
        /// FileStatus and DownloadPrompt, so clicks in any other stage do nothing.
        /// </summary>
        private enum InvalidDataStep
        {
            FileStatus = 10,
            DownloadPrompt = 20,
            NoDownload = 25,
            DownloadStatus = 30,
            Complete = 40
        }

        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register("ViewModel", typeof(VersionStatusViewModel), typeof(InvalidDataDialog));

        /// <summary>
        /// The dialog passes itself to the downloader as its IDownloadDelegate; the progress timer
        /// reads the backing fields of these counters to drive the progress bar.
        /// </summary>
        public long DataDownloadSize
        {
            get { return _dataDownloadSize; }
            set { _dataDownloadSize = value; }
        }

        public long DataDownloadedBytes
        {
            get { return _dataDownloadedBytes; }
            set { _dataDownloadedBytes = value; }
        }

        public bool DataDownloadComplete
        {
            get { return _dataDownloadComplete; }
            set { _dataDownloadComplete = value; }
        }

        /// <summary>
        /// These fields are written by the worker threads and read by the timer ticks on the UI
        /// thread; the two thread methods here touch only fields, leaving all control updates to
        /// the ticks.
        /// </summary>
        private InvalidDataStep _step = InvalidDataStep.FileStatus;
        private long _dataDownloadSize;
        private long _dataDownloadedBytes;
        private bool _dataDownloadComplete;
        private bool _isError;
        private string _errorMessage;

        private DispatcherTimer _downloadDataPromptTimer;
        private DataFileBackgroundDownloader _downloader;
        private bool _downloadAvailabilityCheckComplete;
        private bool _downloadAvailable;
        private DispatcherTimer _downloadDataProgressTimer;

        private VersionInfoViewModel VersionInfo { get; set; }

        public VersionStatusViewModel ViewModel
        {
            get { return GetValue(ViewModelProperty) as VersionStatusViewModel; }
            set { SetValue(ViewModelProperty, value); }
        }

        public InvalidDataDialog(VersionInfoViewModel versionInfo)
        {
            InitializeComponent();

            VersionInfo = versionInfo;

            DataContext = this;
        }

        private void DXWindow_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove only works while the left button is down, so other buttons are ignored;
            // this lets the window be dragged by pressing anywhere on it.
            if (e.ChangedButton == MouseButton.Left)
            {
                DragMove();
            }
        }


        private void BtnNext_OnClick(object sender, RoutedEventArgs e)
        {
            switch (_step)
            {
                case InvalidDataStep.FileStatus:
                    fileStatusView.Visibility = Visibility.Collapsed;
                    btnNext.IsEnabled = false;
                    // Only the exact text "true" enables updates; any other value, or none, shows
                    // the disabled view and finishes.
                    if (Config.GetSetting("AllowUpdates") == "true")
                    {
                        _step = InvalidDataStep.DownloadPrompt;
                        waitingView.Visibility = Visibility.Visible;
                        // The prompt timer polls once a second for the result of the availability
                        // check started on the thread below.
                        _downloadDataPromptTimer = new DispatcherTimer();
                        _downloadDataPromptTimer.Interval = new TimeSpan(0, 0, 0, 1);
                        _downloadDataPromptTimer.Tick += downloadDataPromptTimer_Tick;
                        _downloadDataPromptTimer.Start();
                        var readyPromptToDownloadDataThread = new Thread(ReadyPromptToDownloadData) {IsBackground = true, Name = "Ready Data Prompt Thread"};
                        readyPromptToDownloadDataThread.Start();
                    }
                    else
                    {
                        btnNext.Visibility = Visibility.Collapsed;
                        btnClose.Visibility = Visibility.Visible;
                        downloadDisabledView.Visibility = Visibility.Visible;
                        _step = InvalidDataStep.Complete;
                    }
                    break;
                case InvalidDataStep.DownloadPrompt:
                    downloadPromptView.Visibility = Visibility.Collapsed;
                    downloadProgressView.Visibility = Visibility.Visible;
                    // Next is disabled while downloading; the progress timer, polling every 100
                    // ms, decides when the download has finished or failed.
                    _step = InvalidDataStep.DownloadStatus;
                    btnNext.IsEnabled = false;
                    _downloadDataProgressTimer = new DispatcherTimer();
                    _downloadDataProgressTimer.Interval = new TimeSpan(0, 0, 0, 0, 100);
                    _downloadDataProgressTimer.Tick += downloadDataProgressTimer_Tick;
                    _downloadDataProgressTimer.Start();
                    var downloadDataThread = new Thread(DownloadData) {Name = "Download Data Thread", IsBackground = true};
                    downloadDataThread.Start();
                    break;
            }
        }

        private void downloadDataProgressTimer_Tick(object sender, EventArgs e)
        {
            // Nothing is shown until the total size is known, and completion is likewise detected
            // only once the size is above zero.
            if (_dataDownloadSize > 0)
            {
                downloadProgress.Minimum = 0.0;
                downloadProgress.Maximum = _dataDownloadSize;
                downloadProgress.Value = _dataDownloadedBytes;

                // For example, 524288 of 1048576 bytes shows as 512.0 / 1,024.0 kB in an en-US
                // culture, since N1 gives one decimal with the current culture's separators.
                txtDownloadProgress.Text = string.Format("{0} / {1} kB", (_dataDownloadedBytes / 1024m).ToString("N1"), (_dataDownloadSize / 1024m).ToString("N1"));

                // Reaching or passing the expected size counts as done; the timer stops and the
                // complete view replaces the progress view.
                if (_dataDownloadedBytes >= _dataDownloadSize)
                {
                    _downloadDataProgressTimer.IsEnabled = false;
                    btnNext.Visibility = Visibility.Collapsed;
                    btnClose.Visibility = Visibility.Visible;
                    downloadProgressView.Visibility = Visibility.Collapsed;
                    downloadCompleteView.Visibility = Visibility.Visible;
                    _step = InvalidDataStep.Complete;
                }
            }

            // An error from the download thread is checked on every tick, whatever the size, and
            // stops polling with the no-connection view.
            if (_isError)
            {
                _downloadDataProgressTimer.IsEnabled = false;
                btnNext.Visibility = Visibility.Collapsed;
                btnClose.Visibility = Visibility.Visible;
                downloadProgressView.Visibility = Visibility.Collapsed;
                noConnectionView.Visibility = Visibility.Visible;
                _step = InvalidDataStep.Complete;
            }
        }

        private void DownloadData()
        {
            _isError = false;
            _errorMessage = null;

            try
            {
                // The downloader built during the availability check is reused; a new one is built
                // only if that check never assigned it.
                if (_downloader == null)
                {
                    _downloader = new DataFileBackgroundDownloader(VersionInfo.DataVersion, VersionInfo.DataRevision, VersionInfo.SoftwareVersion, this);
                }

                _downloader.DoDownload(true);
            }
            catch (Exception ex)
            {
                _errorMessage = ex.Message;
                _isError = true;
            }
        }

        private void downloadDataPromptTimer_Tick(object sender, EventArgs e)
        {
            // The flag is set only after the check succeeds, so a failing check leaves this branch
            // untaken and only the error test below ends the polling.
            if (_downloadAvailabilityCheckComplete)
            {
                _downloadDataPromptTimer.IsEnabled = false;

                waitingView.Visibility = Visibility.Collapsed;

                // An update already downloaded and ready to install ends the wizard straight away
                // with the complete view.
                if (DataFileBackgroundDownloader.DatabaseUpdateReadyToInstall())
                {
                    downloadPromptView.Visibility = Visibility.Collapsed;
                    _step = InvalidDataStep.Complete;
                    btnNext.Visibility = Visibility.Collapsed;
                    btnClose.Visibility = Visibility.Visible;
                    downloadCompleteView.Visibility = Visibility.Visible;
                }
                else if (_downloadAvailable)
                {
                    // When a download is offered, the step stays DownloadPrompt so the next click
                    // on Next starts the download.
                    btnNext.IsEnabled = true;
                    downloadPromptView.Visibility = Visibility.Visible;
                    txtDownloadVersion.Text = DataFileBackgroundDownloader.GetReadyDatabaseVersion();
                }
                else
                {
                    // With nothing to download, Close is left as the only way out of the dialog.
                    btnNext.Visibility = Visibility.Collapsed;
                    btnClose.Visibility = Visibility.Visible;
                    noDownloadView.Visibility = Visibility.Visible;
                }
            }

            if (_isError)
            {
                _downloadDataPromptTimer.IsEnabled = false;
                waitingView.Visibility = Visibility.Collapsed;
                btnNext.Visibility = Visibility.Collapsed;
                btnClose.Visibility = Visibility.Visible;
                downloadPromptView.Visibility = Visibility.Collapsed;
                noConnectionView.Visibility = Visibility.Visible;
                _step = InvalidDataStep.Complete;
            }
        }

        private void ReadyPromptToDownloadData()
        {
            _isError = false;
            _errorMessage = null;

            try
            {
                _downloader = new DataFileBackgroundDownloader(VersionInfo.DataVersion, VersionInfo.DataRevision, VersionInfo.SoftwareVersion, this);
                // A download counts as available only when the downloader offers one that is not
                // already complete.
                _downloadAvailable = (_downloader.DownloadAvailable && !_downloader.DownloadComplete);
                _downloadAvailabilityCheckComplete = true;
            }
            catch (Exception ex)
            {
                // On failure the availability flags stay false, and the prompt timer reacts to the
                // error flag instead.
                _errorMessage = ex.Message;
                _isError = true;
            }
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
