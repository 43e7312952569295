/*
 * Pairs a display name with an internal name. The two-argument constructor turns the HTML degree
 * entity into "°" and needs a non-null displayName.
 */
using DevExpress.Mvvm;

namespace SelectDesktop.ViewModels
{
    public class TableNameViewModel : BindableBase
    {
        public string DisplayName { get; set; }
        public string InternalName { get; set; }

        public TableNameViewModel()
        {
            DisplayName = string.Empty;
            InternalName = string.Empty;
        }

        public TableNameViewModel(string displayName, string internalName)
        {
            DisplayName = displayName.Replace("&#176;", "°");
            InternalName = internalName;
        }
    }
}
