/*
 * Loads embed markup into the VideoPlayer control with its width and height attributes stretched
 * to fill the control, and swaps in an empty page on stop.
 */
using System.Windows;
using System.Windows.Controls;

namespace WpfYoutubePlayer
{
    /// <summary>
    /// Interaction logic for UserControl1.xaml
    /// </summary>
    public partial class YoutubePlayer : UserControl
    {
        private bool _nowPlaying = false;

        public YoutubePlayer()
        {
            InitializeComponent();
        }

        public void Play(string embedUrl)
        {
            Stop();
            System.Text.RegularExpressions.Regex pattern1 = new System.Text.RegularExpressions.Regex("width=\\s*\"\\d+\"");
            System.Text.RegularExpressions.Regex pattern2 = new System.Text.RegularExpressions.Regex("height=\\s*\"\\d+\"");
            // For example, width="560" becomes width= "100%"; markup without such attributes
            // passes through unchanged.
            string sizedUrl = pattern1.Replace(embedUrl, "width= \"100%\"");
            sizedUrl = pattern2.Replace(sizedUrl, "height= \"100%\"");
            VideoPlayer.NavigateToString(sizedUrl);
            _nowPlaying = true;
        }

        public void Stop() {
            // Skips navigation when nothing is playing, so repeated Stop calls do nothing.
            if (!_nowPlaying) return;
            VideoPlayer.NavigateToString("<html />");
            _nowPlaying = false;
        }

    }

}
