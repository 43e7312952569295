/*
 * Sets up the WPF application: the constructor applies the saved culture settings to the current
 * thread and to every element's default language, and the startup handler refreshes the DevExpress
 * theme name. Menu tile handlers swap each tile's icon between hover and normal variants via
 * ImageHelper. On mouse enter they force an arrow cursor and keep the previous override in Config,
 * which the leave handler restores.
 */
namespace AerialMeasurement
{
    using System;
    using System.Windows;
    using System.Windows.Input;
    using DevExpress.Xpf.Core;
    using System.Globalization;
    using System.Threading;
    using System.Windows.Markup;
    using DevExpress.Xpf.Navigation;
    using System.Resources;

    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            // Runs before any window is built, so the language override below takes effect for
            // every element created afterwards.
            InitializeCultures();
        }

        private void OnAppStartup_UpdateThemeName(object sender, StartupEventArgs e)
        {
            ApplicationThemeHelper.UpdateApplicationThemeName();
        }

        static void InitializeCultures()
        {
            //this code should be called only once per session
            if (!string.IsNullOrEmpty(AerialMeasurement.Properties.Settings.Default.Culture))
                Thread.CurrentThread.CurrentCulture = new CultureInfo(AerialMeasurement.Properties.Settings.Default.Culture);

            if (!string.IsNullOrEmpty(AerialMeasurement.Properties.Settings.Default.UICulture))
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(AerialMeasurement.Properties.Settings.Default.UICulture);

            // Without this, WPF elements default to en-US formatting in bindings regardless of the
            // thread culture.
            FrameworkElement.LanguageProperty.OverrideMetadata(typeof(FrameworkElement), new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag)));
        }

        private void tbiFile_MouseEnter(object sender, MouseEventArgs e)
        {
            TileBarItem tbi = sender as TileBarItem;
            // The tile name minus "tbi" is the ImageHelper key, e.g. "tbiFile" gives "File", which
            // maps to "save", so the hover icon is save_blue.png.
            tbi.TileGlyph = ImageHelper.GetMenuImage(tbi.Name.Replace("tbi", string.Empty), true);
            // Saved here so that MouseLeave can put back whatever override cursor was active
            // before entering the tile.
            Config.LastCursorType = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Arrow;
        }

        private void tbiFile_MouseLeave(object sender, MouseEventArgs e)
        {
            TileBarItem tbi = sender as TileBarItem;
            tbi.TileGlyph = ImageHelper.GetMenuImage(tbi.Name.Replace("tbi", string.Empty), false);
            Mouse.OverrideCursor = Config.LastCursorType;
        }
    }
}
