/*
 * Code-behind for a WPF conditions panel that relays button, spinner and popup events to a
 * MainViewModel held in a dependency property, and stores or reapplies the arrangement of the
 * flcConditions layout control as XML. The control is its own DataContext, so XAML bindings reach
 * the view model through the ViewModel property. The designed layout is captured once in the
 * constructor so ResetLayout can return to it. SaveLayout writes the current layout to a file
 * under application data. RestoreLayout applies that file only while Settings.Default.LayoutSaved
 * is true and deletes it otherwise.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using DevExpress.Xpf.Editors;
using SelectDesktop.ViewModels;
using SelectDesktop.Windows;
using SelectConfiguration;
using SelectDesktop.Properties;
using SelectBusiness.Models;
using System.Xml;
using System.IO;

namespace SelectDesktop.Controls
{
    /// <summary>
    /// Interaction logic for Conditions.xaml
    /// </summary>
    public partial class Conditions : UserControl
    {
        /// <summary>
        /// Registered without a default value or change callback, so ViewModel stays null until
        /// XAML or code assigns it; most handlers below check for null first.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(MainViewModel), typeof(Conditions));

        private bool _loadingInProgress = false;

        /// <summary>
        /// Layout XML captured right after construction; ResetLayout reapplies it and skips it when
        /// empty or whitespace.
        /// </summary>
        private string DefaultLayout { get; set; }

        public MainViewModel ViewModel
        {
            get
            {
                // The as cast yields null when nothing, or a value of another type, has been set.
                return GetValue(ViewModelProperty) as MainViewModel;
            }
            set
            {
                SetValue(ViewModelProperty, value);
            }
        }

        public Conditions()
        {
            InitializeComponent();
            // Pointing DataContext at the control itself lets XAML bind paths such as ViewModel.X
            // without an outside data context.
            DataContext = this;
            // Must follow InitializeComponent so flcConditions exists and its designed arrangement
            // is captured before any restored layout is applied.
            this.DefaultLayout = this.GetLayoutXml();
        }

        #region Temperature Presets

        private void btnLowTemp_Click(object sender, RoutedEventArgs e)
        {
            if (ViewModel != null)
            {
                // When the system view is active it is cleared, passing true, before the preset
                // runs, so the preset's values are written after the clear.
                if (ViewModel.SystemView)
                {
                    this.ViewModel.ClearSystemView(true);
                }

                ViewModel.SetToLowTempPreset();
            }
        }

        private void btnMediumTemp_Click(object sender, RoutedEventArgs e)
        {
            if (ViewModel != null)
            {
                if (ViewModel.SystemView)
                {
                    this.ViewModel.ClearSystemView(true);
                }

                ViewModel.SetToMediumTempPreset();
            }
        }

        private void btnHighTemp_Click(object sender, RoutedEventArgs e)
        {
            if (ViewModel != null)
            {
                if (ViewModel.SystemView)
                {
                    this.ViewModel.ClearSystemView(true);
                }

                ViewModel.SetToHighTempPreset();
            }
        }

        private void btnAsercom_Click(object sender, RoutedEventArgs e)
        {
            if (ViewModel != null)
            {
                if (ViewModel.SystemView)
                {
                    this.ViewModel.ClearSystemView(true);
                }

                ViewModel.SetToAsercomPreset();
            }
        }

        #endregion

        #region Calculate Pack

        private void btnCalculatePack_Click(object sender, RoutedEventArgs e)
        {
            if (ViewModel != null)
            {
                ViewModel.CalculatePack();
            }
        }

        #endregion

        #region Loading/Speed

        private void spnLoading_Spin_1(object sender, SpinEventArgs e)
        {
            // Keeps the spinner at 10 or above: spinning down from 10 stays at 10, and spinning up
            // from 5 jumps straight to 10 instead of 6; from 12 either way the editor applies its
            // normal step because the event is not handled.
            if (!e.IsSpinUp && spnLoading.Value <= 10)
            {
                e.Handled = true;
                this.spnLoading.Value = 10;
            }

            if (e.IsSpinUp && spnLoading.Value < 10)
            {
                e.Handled = true;
                this.spnLoading.Value = 10;
            }
        }

        #endregion

        #region Conditions Width Change

        private void flcConditions_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // A wide area stacks groups vertically, a tall or square one horizontally; for example
            // 800x300 gives Vertical, 300x300 gives Horizontal.
            if (e.NewSize.Width > e.NewSize.Height)
            {
                this.flcConditions.Orientation = System.Windows.Controls.Orientation.Vertical;
            }
            else
            {
                this.flcConditions.Orientation = System.Windows.Controls.Orientation.Horizontal;
            }
        }

        #endregion

        #region Single Refrigerant Dropdown

        private void btnCloseRefrigerants_Click(object sender, RoutedEventArgs e)
        {
            // Unchecking the toggle closes the refrigerant dropdown it controls.
            refrigerantsDropDown.IsChecked = false;
        }

        private void btnClearRefrigerants_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.ClearSelectedRefrigerants();
        }


        #endregion

        #region Custom Loads Dropdown

        private void customLoadsPopup_Closed(object sender, EventArgs e)
        {
            // Closing the popup by any means commits the custom loads first, then raises the
            // status update.
            ViewModel.SaveCustomLoads();
            ViewModel.StatusUpdated();
        }

        private void btnResetCustomLoads_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.ResetCustomLoads();
        }

        private void btnCloseCustomLoads_Click(object sender, RoutedEventArgs e)
        {
            customLoadsDropDown.IsChecked = false;
        }

        #endregion

        #region System Diagram

        private void compressorCycleDiagram_Click(object sender, EventArgs e)
        {
            ShowSystemDiagram();
        }

        private void ShowSystemDiagram()
        {
            // ShowDialog blocks until the dialog closes; the view model only takes the edited
            // system view when IsOkay is set.
            SystemDiagramDialog diag = new SystemDiagramDialog(this.ViewModel);
            diag.ShowDialog();

            if (diag.IsOkay)
            {
                this.ViewModel.UpdateSystemView(diag.SystemViewModel);
            }
        }

        #endregion

        #region Layout Methods

        public void ResetLayout()
        {
            if (!string.IsNullOrWhiteSpace(this.DefaultLayout))
            {
                this.SetLayoutXml(this.DefaultLayout);
            }
        }

        public void SaveLayout()
        {
            // The path is built by plain concatenation, so the LayoutPath setting must carry its
            // own separators and the folder must already exist for WriteAllText to succeed.
            string filePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("LayoutPath") + "settings_layout.xml";

            File.WriteAllText(filePath, this.GetLayoutXml());
        }

        public void RestoreLayout()
        {
            string filePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("LayoutPath") + "settings_layout.xml";

            if (File.Exists(filePath))
            {
                // A file left over after LayoutSaved was turned off is deleted instead of applied.
                if (Settings.Default.LayoutSaved)
                {
                    this.SetLayoutXml(File.ReadAllText(filePath));
                }
                else
                {
                    File.Delete(filePath);
                }
            }
        }

        private string GetLayoutXml()
        {
            var sb = new StringBuilder();

            using (XmlWriter xmlWriter = XmlWriter.Create(sb))
            {
                // Refreshing layout before serializing makes the written XML reflect the current
                // arrangement.
                this.flcConditions.UpdateLayout();
                this.flcConditions.WriteToXML(xmlWriter);
            }

            return sb.ToString();
        }

        private void SetLayoutXml(string layoutXml)
        {
            using (StringReader sr = new StringReader(layoutXml))
            {
                using (XmlReader reader = XmlReader.Create(sr))
                {
                    // The reader is disposed before the string reader because of the nesting order
                    // of the using blocks.
                    this.flcConditions.ReadFromXML(reader);
                    this.flcConditions.UpdateLayout();
                }
            }
        }

        #endregion

        private void btnSystemDiagram_Click(object sender, RoutedEventArgs e)
        {
            ShowSystemDiagram();
        }

        private void btnResetLosses_Click(object sender, RoutedEventArgs e)
        {
            // Passes false, unlike the preset handlers, which pass true.
            this.ViewModel.ClearSystemView(false);
        }

        private void btnCloseLosses_Click(object sender, RoutedEventArgs e)
        {
            // Only turns the flag off; it does not clear any system view data.
            this.ViewModel.SystemView = false;
        }

        private void btnFrequency_Click(object sender, RoutedEventArgs e)
        {
            // Any sender other than btn60Hz selects fifty hertz; the two IsChecked lines then make
            // the clicked button the only one checked.
            this.ViewModel.SelectedPowerFrequency = sender == btn60Hz ? SelectBusiness.SelectObjects.PowerFrequency.sixtyHz : SelectBusiness.SelectObjects.PowerFrequency.fiftyHz;
            btn50Hz.IsChecked = sender == btn50Hz;
            btn60Hz.IsChecked = sender == btn60Hz;
        }
    }
}
