/*
 * Holds annual running cost results as detail rows plus a total row. The cost, seasonal
 * efficiency, input and heat rejection strings are recomputed from the total row on every read,
 * using the day and night electricity prices fixed in the constructor.
 */
using System.Collections.Generic;

namespace SelectBusiness.ViewModels
{
    public class AnnualRunningCostViewModel : ViewModelBase
    {
        private string _decimalSeparator;

        private decimal DayElectricityCost { get; set; }
        private decimal NightElectricityCost { get; set; }

        public string RefrigerantName { get; set; }
        public double Load { get; set; }
        public double NightLoad { get; set; }
        public double EvapTemp { get; set; }
        public double SuctionSuperheat { get; set; }
        public double MinCondensing { get; set; }
        public string CurrencySymbol { get; set; }
        public string DecimalSeparator
        {
            // When no separator is set, or it is set to null, "." is used.
            get => _decimalSeparator ?? ".";
            set => _decimalSeparator = value;
        }

        public string AnnualRunningCost
        {
            get
            {
                // The cost is day kWh times the day price plus night kWh times the night price;
                // 1000 kWh at 0.15 plus 500 kWh at 0.10 gives 200, formatted to two places.
                var v = (decimal)TotalColumn.DayInputKWH * DayElectricityCost + (decimal)TotalColumn.NightInputKWH * NightElectricityCost;
                return v.ToRoundedString(2, DecimalSeparator);
            }
        }

        public string SeasonalEfficiency
        {
            get
            {
                var totalInput = TotalColumn.DayInputKWH + TotalColumn.NightInputKWH;
                // The efficiency is total capacity hours divided by total input kWh, so 3000 over
                // 1000 gives 3.000. Zero input skips the division and returns "0.000", which
                // always uses "." whatever DecimalSeparator is.
                return totalInput > 0 ? ((TotalColumn.DayCapacityHours + TotalColumn.NightCapacityHours) / totalInput).ToRoundedString(3, DecimalSeparator) : "0.000";
            }
        }

        /// <summary>
        /// Annual input and heat rejection add the day and night totals and format them with no
        /// decimal places.
        /// </summary>
        public string AnnualInput => (TotalColumn.DayInputKWH + TotalColumn.NightInputKWH).ToRoundedString(0, DecimalSeparator);
        public string AnnualHeatRejection => (TotalColumn.DayHeatRejectionKWH + TotalColumn.NightHeatRejectionKWH).ToRoundedString(0, DecimalSeparator);

        public List<AnnualRunningCostDetailViewModel> Details { get; set; }
        public AnnualRunningCostDetailViewModel TotalColumn { get; set; }

        public bool IsError { get; set; }
        public string Error { get; set; }
        public string ErrorToolTip { get; set; }

        public AnnualRunningCostViewModel(decimal dayElectricityCost, decimal nightElectricityCost)
        {
            DayElectricityCost = dayElectricityCost;
            NightElectricityCost = nightElectricityCost;
            Details = new List<AnnualRunningCostDetailViewModel>();
            // Creating an empty total row gives the computed getters a row to read before any
            // totals are filled in.
            TotalColumn = new AnnualRunningCostDetailViewModel();
        }

    }
}
