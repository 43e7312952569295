/*
 * Shows a panel whose button opens a link read from the configuration, with its {LANG} placeholder
 * filled from the saved language setting. Any exception raised while opening the link is shown in
 * a message box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;

namespace SelectDesktop.Controls
{
    public partial class DisplayComponents : UserControl {
        public string ObbemexToolLink
        {
            get
            {
                return SelectConfiguration.Config.GetSetting("ObbemexToolLink").Replace("{LANG}", Properties.Settings.Default.Language);
            }
        }

        public DisplayComponents() {
            InitializeComponent();
        }

        private void btnObbemexTool_Click(object sender, RoutedEventArgs e) {
            try {
                Process.Start(ObbemexToolLink);
            } catch (Exception ex) {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
