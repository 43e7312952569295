/*
 * Plain data holder for one selection-list entry: a parameter, name, numeric value and visibility
 * flag, plus technical parameter, value text and sort value.
 */
using SelectBusiness.SelectObjects;

namespace SelectBusiness.Models
{
    public class SelectionListDataItem
    {
        public Params Parameter { get; set; }
        public string Name { get; set; }
        public double Value { get; set; }
        public bool Visible { get; set; }

        public bool IsTechItem { get; set; }
        public string TechParameter { get; set; }
        public string TechValue { get; set; }
        public double TechSortValue { get; set; }
    }
}
