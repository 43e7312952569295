/*
 * One text-only display row: item, symbol, Lt and Mt values and unit, or a section header when
 * IsSectionHeader is set.
 */
namespace SelectBusiness.ViewModels
{
    public class SeprDataItemViewModel
    {
        public string Item { get; set; }
        public string Symbol { get; set; }
        public string LtValue { get; set; }
        public string MtValue { get; set; }
        public string Unit { get; set; }
        public bool IsSectionHeader { get; set; }
    }
}
