/*
 * Carries five cycle values for a diagram: outlet vapour, heat exchanger outlet and valve inlet
 * temperatures, plus discharge and suction pressures.
 */
namespace SelectBusiness.ViewModels
{
    public class DiagramSettingsViewModel : ViewModelBase
    {
        public double OutletVapourTemperature { get; set; }
        public double HeatExchangerOutletLiquidTemp { get; set; }
        public double ValveInletLiquidTemp { get; set; }
        public double DischargePressure { get; set; }
        public double SuctionPressure { get; set; }
    }
}
