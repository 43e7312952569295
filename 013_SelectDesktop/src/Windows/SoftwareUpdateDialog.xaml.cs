/*
 * Asks whether to install a software update that SoftwareUpdateBackgroundDownloader has already
 * fetched, and shows that update's version.
 */
namespace SelectDesktop.Windows {
    using DevExpress.Xpf.Core;
    using SelectDesktop.Tools;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Threading;
    
    
    /// <summary>
    /// Interaction logic for SoftwareUpdateDialog.xaml
    /// </summary>
    public partial class SoftwareUpdateDialog : DXWindow {
        public SoftwareUpdateDialog() {
            this.InitializeComponent();
            txtDownloadVersion.Text = SoftwareUpdateBackgroundDownloader.GetReadySoftwareVersion();
        }
        
        /// <summary>
        /// Both executables are expected in the application's base directory. If the downloader
        /// reports that the installer started, the whole application shuts down. Otherwise only
        /// this dialog closes and the application keeps running.
        /// </summary>
        private void BtnYes_OnClick(object sender, RoutedEventArgs e) {
            var updaterPath = AppDomain.CurrentDomain.BaseDirectory + "SelectDesktopUpdater.exe";
            var applicationPath = AppDomain.CurrentDomain.BaseDirectory + "SelectDesktop.exe";
            if (SoftwareUpdateBackgroundDownloader.StartSoftwareUpdateInstaller(updaterPath, applicationPath)) {
                Application.Current.Shutdown();
            }
            else {
                Close();
            }
        }
        
        private void BtnNo_OnClick(object sender, RoutedEventArgs e) {
            Close();
        }
    }
}
