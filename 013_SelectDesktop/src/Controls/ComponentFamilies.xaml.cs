/*
 * Builds a language-specific link from configuration and opens it when the tool button is clicked,
 * showing any failure in a message box instead of letting it escape the click handler.
 */
#region USING_DIRECTIVES

using System;
using System.Windows;
using System.Diagnostics;
using System.Windows.Controls;
using SelectConfiguration;
using SelectDesktop.Properties;

#endregion

namespace SelectDesktop.Controls
{
    public partial class ComponentFamilies
    {
        #region EXTERNAL_NAMESPACES

        #region SelectDesktop.Controls

        #endregion SelectDesktop.Controls

        #region SelectDesktop.Properties

        #endregion SelectDesktop.Properties

        #endregion EXTERNAL_NAMESPACES

        #region PROPERTIES

        #region PUBLIC
        public string ObbemexToolsLink
        {
            // Recomputed on every read, so a language change takes effect on the next click; for
            // example, a setting containing {LANG} with language en yields the same link with en
            // in its place.
            get { return Config.GetSetting("ObbemexToolLink").Replace("{LANG}", Settings.Default.Language); }
        }
        #endregion PUBLIC

        #endregion PROPERTIES

        public ComponentFamilies()
        {
            this.InitializeComponent();
        }

        #region PUBLIC

        #region OTHERS

        #region EVENT_HANDLERS

        private void btnObbemexTool_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The property is read inside the try, so a failure while building the link is
                // caught and shown just like a failure to start it.
                Process.Start(ObbemexToolsLink);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion EVENT_HANDLERS

        #endregion OTHERS

        #endregion PUBLIC
    }
}
