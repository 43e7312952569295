/*
 * Holds a temperature interval with its number of hours and two condensing temperatures, one of
 * them for comparison.
 */
using System;

namespace SelectBusiness.ViewModels
{
    public class TemperatureIntervalViewModel : ViewModelBase
    {
        public Double TemperatureInterval { get; set; }
        public Int32 NumberOfHours { get; set; }
        public Double CondTemp { get; set; }
        public Double ComparisonCondTemp { get; set; }
    }
}
