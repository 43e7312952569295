/*
 * Asks whether to download the given item and version. DownloadAccepted becomes true only when Yes
 * closes the window; it stays false for No or any other way of closing.
 */
using System.Windows;
using DevExpress.Xpf.Core;

namespace SelectDesktop.Windows {
    public partial class DownloadPrompt : DXWindow {
        public bool DownloadAccepted { get; private set; }

        public DownloadPrompt(string downloadType, string version) {
            InitializeComponent();
            txtDownloadVersion.Text = $"{downloadType} {version}";
        }

        private void BtnYes_OnClick(object sender, RoutedEventArgs e) {
            this.DownloadAccepted = true;
            this.Close();
        }

        private void BtnNo_OnClick(object sender, RoutedEventArgs e) {
            this.Close();
        }
    }
}
