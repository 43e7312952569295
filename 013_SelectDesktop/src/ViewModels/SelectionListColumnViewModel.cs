/*
 * Describes a selectable column. A new instance starts with Name "-1" and an empty DisplayName.
 */
using DevExpress.Mvvm;

namespace SelectDesktop.ViewModels
{
    public class SelectionListColumnViewModel : BindableBase
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }

        public SelectionListColumnViewModel()
        {
            Name = "-1";
            DisplayName = string.Empty;
        }
    }
}
