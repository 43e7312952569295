/*
 * Plays a single video in a DevExpress window and shows how far it has got. On load it reads a
 * file name from key "ad" in section "VIDEO" of settings.ini in the startup folder, and sets the
 * media element's source to that name under the Video folder. The play, pause and stop buttons
 * drive the media element directly, and a one-second timer writes the elapsed and total time into
 * the status label.
 */
using DevExpress.Xpf.Core;
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using AccountingProject.DataAccess;
using System.Windows.Threading;
using System.IO;

namespace AccountingProject.View
{
    /// <summary>
    /// Interaction logic for AccountingEducationVideos2.xaml
    /// </summary>
    public partial class AccountingEducationVideos2 : DXWindow
    {
        public AccountingEducationVideos2()
        {
            InitializeComponent();
            // The timer refreshes the position readout once a second for as long as the window
            // lives; it is stopped when the window closes.
            DispatcherTimer timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromSeconds(1);
            timer.Tick += new EventHandler(timer_Tick);
            timer.Start();
            this.Closed += (s, args) => timer.Stop();
        }

        private void DXWindow_Loaded(object sender, RoutedEventArgs e)
        {
            IniFile ini = new IniFile(System.Windows.Forms.Application.StartupPath + "\\settings.ini");
            var vValue = ini.GetString("VIDEO", "ad", " ");
            // Path.Combine with "Video\" ends in a separator, so plain concatenation gives a full
            // file path, e.g. StartupPath\Video\intro.mp4.
            var path = Path.Combine(System.Windows.Forms.Application.StartupPath, (@"Video\")) + vValue;
            mePlayer.Source = new Uri(path, UriKind.Absolute); 
        }

        void timer_Tick(object sender, EventArgs e)   {          
            // The timer starts in the constructor, before DXWindow_Loaded sets Source, so the
            // label can show the no-file text until then.
            if (mePlayer.Source != null)
            {
                // NaturalDuration has no TimeSpan until the media has opened, so the label is left
                // alone until then. The mm:ss format drops hours, so 1:05:30 shows as 05:30.
                if (mePlayer.NaturalDuration.HasTimeSpan)
                    lblStatus.Content = string.Format("{0} / {1}", mePlayer.Position.ToString(@"mm\:ss"), mePlayer.NaturalDuration.TimeSpan.ToString(@"mm\:ss"));
            }
            else
                lblStatus.Content = "No file selected...";      
        }

        private void btnPlay_Click(object sender, RoutedEventArgs e)
        {
            mePlayer.Play();
        }

        private void btnPause_Click(object sender, RoutedEventArgs e)
        {
            mePlayer.Pause();
        }

        private void btnStop_Click(object sender, RoutedEventArgs e)
        {
            mePlayer.Stop();
        }
    }
}
