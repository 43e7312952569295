/*
 * Plays an embedded video playlist inside the window. On load an iframe markup string is built
 * around a fixed embed address and handed to the player, and closing the window stops playback.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.WindowsUI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using AccountingProject.Facade;

namespace AccountingProject.View
{
    /// <summary>
    /// Interaction logic for AccountingEducationVideos.xaml
    /// </summary>
    public partial class AccountingEducationVideos : DXWindow
    {
        public AccountingEducationVideos()
        {
            InitializeComponent();
        }

        private void DXWindow_Loaded(object sender, RoutedEventArgs e)
        {
            string url = "https://www.youtube.com/embed/VIDEO_ID?list=PLAYLIST_ID";
            // The iframe fills the player area and allows full screen.
            MyPlayer.Play("<iframe width='100%' height='100%' src='" + url + "' frameborder='0' allowfullscreen></iframe>");
        }

        private void DXWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            MyPlayer.Stop();
        }
    }
}
