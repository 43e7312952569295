/*
 * Hosts a login page and watches its navigations for the login success address. When that address
 * is reached, it pulls the access token from the URL fragment into AccessToken and closes the
 * window, so the caller reads the token afterwards.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Resources;
using MapMeasurement.Utilities;
using System.Web;

namespace MapMeasurement
{
    /// <summary>
    /// Interaction logic for Browser.xaml
    /// </summary>
    public partial class Browser : Window
    {
        public string AccessToken { get; set; }
        private ResourceManager resourceManager = new ResourceManager("MapMeasurement.Properties.Resources", System.Reflection.Assembly.GetExecutingAssembly());

        public Browser()
        {
            InitializeComponent();

            Title = string.Format("{0} - {1}", Utility.GetCultureStringValue(resourceManager, "APPLICATION_NAME"), Utility.GetCultureStringValue(resourceManager, "WINDOW_TITLE_BROWSER"));
        }

        private void wbr_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            if (e.Uri.ToString().StartsWith("https://www.facebook.com/connect/login_success.html"))
            {
                if (e.Uri.Fragment.Contains("access_token"))
                {
                    // The fragment is rewritten as a query string so it can be parsed, e.g.
                    // "#access_token=abc&expires_in=3600" yields "abc".
                    AccessToken =  HttpUtility.ParseQueryString(e.Uri.Fragment.Replace("#", "?"))["access_token"].ToString();
                }

                // Closes on any success address, even without a token, leaving AccessToken unset.
                Close();
            }
        }
    }
}
