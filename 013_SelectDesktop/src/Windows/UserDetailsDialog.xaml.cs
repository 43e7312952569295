/*
 * Dialog code that edits user details on its own UserDetailsViewModel, filled by SetupUserDetails.
 * The country is picked from the given list and stored as its ISO two-letter code.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Core;
using Omu.ValueInjecter;
using SelectBusiness.ViewModels;

namespace SelectDesktop.Windows
{
    /// <summary>
    /// Edits a copy of the user's details; the caller reads UserDetails back when IsOkay.
    /// </summary>
    public partial class UserDetailsDialog : DXWindow
    {
        public bool IsOkay { get; private set; }
        public ObservableCollection<CountryViewModel> Countries { get; private set; }
        public CountryViewModel SelectedCountry { get; set; }
        public UserDetailsViewModel UserDetails { get; private set; }

        public UserDetailsDialog(ObservableCollection<CountryViewModel> countries)
        {
            InitializeComponent();
            Countries = countries;
            UserDetails = new UserDetailsViewModel();
            DataContext = this;
        }

        public void SetupUserDetails(UserDetailsViewModel userDetails)
        {
            // ValueInjecter copies the properties that match by name and type, so later edits
            // change this object and not the caller's.
            UserDetails.InjectFrom(userDetails);
            if (UserDetails.Country != null)
            {
                // A code with no match in Countries leaves SelectedCountry null.
                SelectedCountry = Countries.FirstOrDefault(c => c.ISOTwoLetterCode == UserDetails.Country);
            }
            // The bindings read the details again.
            DataContext = null;
            DataContext = this;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // With no country chosen, Country keeps the injected value.
            if (SelectedCountry != null)
            {
                UserDetails.Country = SelectedCountry.ISOTwoLetterCode;
            }
            // Only OK sets IsOkay; Cancel or closing the window leaves it false.
            IsOkay = true;
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
