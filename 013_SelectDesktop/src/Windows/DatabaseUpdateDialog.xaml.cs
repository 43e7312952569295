/*
 * Offers to install a database update that DataFileBackgroundDownloader already holds, and shows
 * its version. Yes installs the update, sets UpdateInstalled and closes. No only closes. The
 * caller reads UpdateInstalled after the dialog closes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using DevExpress.Xpf.Core;
using SelectDesktop.Tools;

namespace SelectDesktop.Windows
{
    public partial class DatabaseUpdateDialog : DXWindow
    {
        public bool UpdateInstalled { get; private set; }

        public DatabaseUpdateDialog()
        {
            InitializeComponent();

            txtDownloadVersion.Text = DataFileBackgroundDownloader.GetReadyDatabaseVersion();
            UpdateInstalled = false;
        }

        private void BtnYes_OnClick(object sender, RoutedEventArgs e)
        {
            DataFileBackgroundDownloader.InstallDatabaseUpdate();
            // This is set only after InstallDatabaseUpdate returns.
            UpdateInstalled = true;
            Close();
        }

        private void BtnNo_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
