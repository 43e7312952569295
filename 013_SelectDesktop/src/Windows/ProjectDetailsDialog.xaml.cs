/*
 * Lets the user edit project details and pick a country from a supplied list, with the window
 * bound to itself. The caller constructs it, may call SetupProjectDetails to copy in existing
 * details, shows it, and then reads IsOkay and ProjectDetails. On OK, the chosen country's
 * two-letter ISO code is written into ProjectDetails.Country.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Core;
using Ninject;
using Omu.ValueInjecter;
using SelectBusiness.Abstract;
using SelectBusiness.Concrete;
using SelectBusiness.ViewModels;
using Settings = SelectDesktop.Properties.Settings;

namespace SelectDesktop.Windows
{
    /// <summary>
    /// Interaction logic for ProjectDetailsDialog.xaml
    /// </summary>
    public partial class ProjectDetailsDialog : DXWindow
    {
        #region public properties
        public bool IsOkay { get; private set; }
        public ObservableCollection<CountryViewModel> Countries { get; private set; }
        public CountryViewModel SelectedCountry { get; set; }
        public ProjectDetailsViewModel ProjectDetails { get; private set; }

        [Inject]
        public ILanguageProvider LanguageTranslator { get; set; }
        #endregion

        #region constructor
        public ProjectDetailsDialog(bool isNewProject, ObservableCollection<CountryViewModel> countries)
        {
            InitializeComponent();
            Countries = countries;
            // Set directly here because the title and button text below need a translator during
            // construction.
            LanguageTranslator = LanguageProvider.GetInstance(LanguageDataProvider.Instance);
            ProjectDetails = new ProjectDetailsViewModel();
            // A new project shows Skip where an existing one shows Cancel. Both buttons only close
            // the window, which leaves IsOkay false.
            if (isNewProject)
            {
                Title = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, "NewProject");
                btnCancel.Content = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, "Skip");
            }
            else
            {
                Title = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, "ProjectDetails");
                btnCancel.Content = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, "Cancel");
            }
            DataContext = this;
        }

        public void SetupProjectDetails(ProjectDetailsViewModel projectDetails)
        {
            if (ProjectDetails == null)
            {
                ProjectDetails = new ProjectDetailsViewModel();
            }
            // Copies matching properties into the dialog's own instance, so edits change this copy
            // and not the object passed in.
            ProjectDetails.InjectFrom(projectDetails);
            if (ProjectDetails.Country != null)
            {
                // Null when no country in the list has that code, which leaves no selection.
                SelectedCountry = Countries.FirstOrDefault(c => c.ISOTwoLetterCode == ProjectDetails.Country);
            }
            // The bindings read the details again.
            DataContext = null;
            DataContext = this;
        }
        #endregion

        #region UI event handlers
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // With no selection, the earlier Country value stays.
            if (SelectedCountry != null)
            {
                ProjectDetails.Country = SelectedCountry.ISOTwoLetterCode;
            }
            IsOkay = true;
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        #endregion
    }
}
