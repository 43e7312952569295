/*
 * Pairs a measurement unit system with the name shown for it in lists.
 */
using SelectBusiness.SelectObjects;
using SelectBusiness.Resources;

namespace SelectBusiness.ViewModels
{
    public class MeasurementUnitViewModel : ViewModelBase
    {
        public string DisplayName { get; set; }
        public MeasurementUnits Units { get; set; }
    }
}
