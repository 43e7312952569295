/*
 * Hosts the main tab display and keeps the selected tab, the view model and command state in step.
 * The constructor picks the starting tab from the saved user setting. When that setting is empty
 * it falls back to the DefaultTabId app setting and saves that value. SetTab finds a tab item by
 * its XAML name. Changing the selection tells the view model whether the sound tab is showing.
 * After loading, a one-second, one-shot timer makes WPF re-evaluate CanExecute on commands.
 */
namespace SelectDesktop.Controls {
    using System;
    using System.CodeDom.Compiler;
    using System.Configuration;
    using System.Resources;
    using System.Runtime.Serialization.Json;
    using System.ServiceModel.Security;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media.Effects;
    using System.Windows.Threading;
    using Omu.ValueInjecter;
    using SelectConfiguration;
    using SelectDesktop.Extensions;
    using SelectDesktop.ViewModels;

    /// <summary>
    /// Interaction logic for Display.xaml
    /// </summary>
    public partial class Display : System.Windows.Controls.UserControl {
        /// <summary>
        /// Registered without metadata, so the default is null and there is no change callback,
        /// which is why the selection handler checks for null.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register("ViewModel", typeof(MainViewModel), typeof(Display));

        // ********************************************** //
        // Instance Members                               //
        // ********************************************** //
        #region instance fields
        private DispatcherTimer _reloadTimer;
        #endregion

        public MainViewModel ViewModel {
            get { return GetValue(ViewModelProperty) as MainViewModel; }
            set { SetValue(ViewModelProperty, value); }
        }

        #region constructors
        /// <summary>
        /// This constructor selects the initial tab.
        /// </summary>
        public Display() {
            // One time initialization
            InitializeComponent();

            // If the key is absent this is null, and that null is what gets stored and passed to
            // SetTab.
            string selectedTab = ConfigurationManager.AppSettings["DefaultTabId"];

            if (!string.IsNullOrEmpty(Properties.Settings.Default.SelectedTab)) {
                selectedTab = Properties.Settings.Default.SelectedTab;
            }
            else {
                // Saving the fallback means the next launch finds a non-empty setting and takes
                // the branch above instead.
                Properties.Settings.Default.SelectedTab = selectedTab;
                Properties.Settings.Default.Save();
            }

            this.SetTab(selectedTab);

            // Bindings in the XAML then resolve against this control's own properties, such as
            // ViewModel.
            this.DataContext = this;
        }
        #endregion

        private void reloadTimer_Tick(object sender, EventArgs e) {
            // Stopping first makes the timer fire only once, so commands requery a single time,
            // about one second after load.
            _reloadTimer.Stop();
            CommandManager.InvalidateRequerySuggested();
        }

        private void DXTabControl_SelectionChanged(object sender, DevExpress.Xpf.Core.TabControlSelectionChangedEventArgs e) {
            if(ViewModel != null) {
                // This is true only while the sound tab item is selected.
                ViewModel.SoundDataVisible = object.Equals(displayTabs.SelectedItem, tabSound);
            }
        }

        public void SetDefaultTab() {
            SetTab(ConfigurationManager.AppSettings["DefaultTabId"]);
        }

        public void SetTab(string tabName)
        {
		    // FindName returns null when no element has that name, and casting null succeeds; an
		    // element of another type throws InvalidCastException.
		    DevExpress.Xpf.Core.DXTabItem tabToSet = (DevExpress.Xpf.Core.DXTabItem)displayTabs.FindName(tabName);
		
		    displayTabs.SelectedTabItem = tabToSet;
        }

        public string SelectedTab()
        {
            // This throws NullReferenceException when no tab item is selected.
            return displayTabs.SelectedTabItem.Name;
        }

        /// <summary>
        /// Executes when when the user control is fully loaded.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e) {			
            // Loaded can fire again when the control re-enters the visual tree, and each time a
            // new timer replaces this field.
            _reloadTimer = new DispatcherTimer();
            _reloadTimer.Interval = new TimeSpan(0, 0, 1);
            _reloadTimer.Tick += reloadTimer_Tick;
            _reloadTimer.Start();
        }
    }
}
