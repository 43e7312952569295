/*
 * Holds the figures for one running-cost detail row: ambient and condensing temperatures, and
 * capacity, power and heat rejection in kW. Matching day and night blocks hold hours, load,
 * run-time percentage, capacity hours and energy totals. An error flag carries message and tooltip
 * text. It has no logic; other code fills and reads the values.
 */
namespace SelectBusiness.ViewModels
{
    public class AnnualRunningCostDetailViewModel : ViewModelBase
    {
        public string Header { get; set; }

        public double AmbientTemperature { get; set; }
        public double CondensingTemperature { get; set; }

        // Kw
        public double Capacity { get; set; }
        public double Power { get; set; }
        public double HeatRejection { get; set; }

        // Day
        public int DayHours { get; set; }
        public double DayLoad { get; set; }
        public double DayRunTimePercentage { get; set; }
        public double DayCapacityHours { get; set; }
        public double DayInputKWH { get; set; }
        public double DayHeatRejectionKWH { get; set; }

        // Night
        public int NightHours { get; set; }
        public double NightLoad { get; set; }
        public double NightRunTimePercentage { get; set; }
        public double NightCapacityHours { get; set; }
        public double NightInputKWH { get; set; }
        public double NightHeatRejectionKWH { get; set; }

        public bool IsError { get; set; }
        public string Error { get; set; }
        public string ErrorToolTip { get; set; }
    }
}
