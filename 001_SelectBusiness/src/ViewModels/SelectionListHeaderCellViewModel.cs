/*
 * One header cell of a selection list, holding a name, a unit and the sort state. The
 * parameterless constructor sets empty strings, while the two-argument constructor stores whatever
 * it is passed, including null.
 */
namespace SelectBusiness.ViewModels
{
    public class SelectionListHeaderCellViewModel : ViewModelBase
    {
        public string Name { get; set; }

        public string Unit { get; set; }

        public bool IsSortColumn { get; set; }

        public bool SortAscending { get; set; }

        public SelectionListHeaderCellViewModel()
        {
            this.Name = string.Empty;
            this.Unit = string.Empty;
        }

        public SelectionListHeaderCellViewModel(string name, string unit)
        {
            this.Name = name;
            this.Unit = unit;
        }
    }
}
