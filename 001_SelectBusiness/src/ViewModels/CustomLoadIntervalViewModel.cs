/*
 * Holds one custom load interval: ambient, day and night hours, day load and night load
 * percentage, plus read-only text forms of each.
 */
using SelectBusiness.Abstract;

namespace SelectBusiness.ViewModels {
    public class CustomLoadIntervalViewModel : ViewModelBase, ICustomLoadInterval {
        /// <summary>
        /// The formatted properties compute their text on every read, so they always follow the
        /// current values; the hours and ambient use 0 digits, the loads 2.
        /// </summary>
        public string FormattedAmbient { get { return Ambient.ToRoundedString(0); } }
        public string FormattedDayHours { get { return DayHours.ToRoundedString(0); } }
        public string FormattedNightHours { get { return NightHours.ToRoundedString(0); } }
        public string FormattedDayLoad { get { return DayLoad.ToRoundedString(2); } }
        public string FormattedNightLoadPercentage { get { return NightLoadPercentage.ToRoundedString(2); } }

        public double Ambient { get; set; }
        public double DayHours { get; set; }
        public double NightHours { get; set; }
        public decimal DayLoad { get; set; }
        public decimal NightLoadPercentage { get; set; }

        public CustomLoadIntervalViewModel() { }
    }
}
