/*
 * A DXWindow dialog for editing system diagram values: it builds a SystemDiagramViewModel from a
 * translated list of variables in the user's units and seeds it from the MainViewModel passed in.
 * OK records in IsOkay whether the model changed, Reset re-seeds it and Cancel just closes, so the
 * caller reads IsOkay after the dialog closes.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using SelectDesktop.ViewModels;
using SelectDesktop.Tools;
using SelectBusiness.Concrete;
using SelectBusiness.Abstract;

namespace SelectDesktop.Windows
{
    /// <summary>
    /// Interaction logic for SystemDiagramDialog.xaml
    /// </summary>
    public partial class SystemDiagramDialog : DXWindow
    {
        private MainViewModel _viewModel;
        public bool IsOkay { get; private set; }

        public SystemDiagramViewModel SystemViewModel { get; set; }

        protected ILanguageProvider LanguageTranslator { get; private set; }

        /// <summary>
        /// LanguageTranslator must be assigned before GetVariables runs, because GetVariables
        /// translates each title with it.
        /// </summary>
        public SystemDiagramDialog(MainViewModel viewModel)
        {
            InitializeComponent();
            _viewModel = viewModel;
            LanguageTranslator = LanguageProvider.GetInstance(LanguageDataProvider.Instance);

            SystemViewModel = new SystemDiagramViewModel(GetVariables(_viewModel.TemperatureUnit, _viewModel.TempDiffUnit), viewModel.ViewModelFactory);
            SystemViewModel.SetupViewModel(_viewModel);
 
            this.DataContext = this;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // IsOkay takes IsDirtyState, so pressing OK without changes reports false, just as
            // Cancel does.
            IsOkay = SystemViewModel.IsDirtyState;
            this.Close();
        }

        /// <summary>
        /// Builds six entries: SuctionLinePd, DischargeLinePd, UsefulSuperheat and
        /// EviLiquidLineTempRise take tempDiffUnit, LiquidTemperature and SuctionGasReturn take
        /// temperatureUnit. If tempDiffUnit is "K", the first title is "[key.SuctionLinePd] K", and
        /// that whole string goes to GetTranslatedText.
        /// </summary>
        private ObservableCollection<SystemVariableListItem> GetVariables(string temperatureUnit, string tempDiffUnit)
        {
            ObservableCollection<SystemVariableListItem> items = new ObservableCollection<SystemVariableListItem>();

            items.Add(new SystemVariableListItem{ Title = string.Format("[key.SuctionLinePd] {0}", tempDiffUnit), Variable = SystemVariables.SuctionLinePd });
            items.Add(new SystemVariableListItem{ Title = string.Format("[key.DischargeLinePd] {0}", tempDiffUnit), Variable = SystemVariables.DischargeLinePd });
            items.Add(new SystemVariableListItem{ Title = string.Format("[key.LiquidTemperature] {0}", temperatureUnit), Variable = SystemVariables.LiquidTemperature });
            items.Add(new SystemVariableListItem{ Title = string.Format("[key.UsefulSuperheat] {0}", tempDiffUnit), Variable = SystemVariables.UsefulSuperheat });
            items.Add(new SystemVariableListItem{ Title = string.Format("[key.SuctionGasReturn] {0}", temperatureUnit), Variable = SystemVariables.SuctionGasReturn });
            items.Add(new SystemVariableListItem{ Title = string.Format("[key.EviLiquidLineTempRise] {0}", tempDiffUnit), Variable = SystemVariables.EviLiquidLineTempRise });

            foreach (var item in items)
            {
                item.Title = LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, item.Title);
            }

            return items;
        }

        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            // Re-seeds the existing SystemViewModel instead of creating a new one, so the window's
            // bindings keep pointing at the same object.
            SystemViewModel.SetupViewModel(_viewModel);
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
