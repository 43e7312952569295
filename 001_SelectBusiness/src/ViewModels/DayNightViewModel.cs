/*
 * A location's temperature intervals, with hour totals and chart bounds recomputed from the
 * interval list on every read. The constructor creates the list empty, and each getter gives a
 * defined result for that case.
 */
using System.Collections.Generic;
using System.Linq;

namespace SelectBusiness.ViewModels
{
    public class DayNightViewModel : ViewModelBase
    {
        public string LocationName { get; set; }

        public bool IsBins { get; set; }

        public List<TemperatureIntervalViewModel> TemperatureIntervals { get; set; }

        /// <summary>
        /// Sums NumberOfHours over all intervals; an empty list gives 0.
        /// </summary>
        public int MaxHours
        {
            get
            {
                return TemperatureIntervals.Sum(interval => interval.NumberOfHours);
            }
        }

        /// <summary>
        /// Reads only the first interval. It returns that interval's value if it is at or below
        /// 0.0, otherwise 0.0. For example, -15 gives -15 and 5 gives 0. An empty list gives 0.
        /// </summary>
        public double MinTemp
        {
            get
            {
                if (this.TemperatureIntervals.Count > 0)
                {
                    if (this.TemperatureIntervals[0].TemperatureInterval <= 0.0)
                    {
                        return this.TemperatureIntervals[0].TemperatureInterval;
                    }
                }

                return 0.0;
            }
        }

        /// <summary>
        /// Takes the last interval's value plus 20; for example, 30 gives 50. An empty list gives
        /// 40.
        /// </summary>
        public double MaxTemp
        {
            get
            {
                if (this.TemperatureIntervals.Count > 0)
                {
                    return this.TemperatureIntervals[this.TemperatureIntervals.Count - 1].TemperatureInterval + 20.0;
                }
                else
                    return 40.0;
            }
        }

        public DayNightViewModel()
        {
            this.TemperatureIntervals = new List<TemperatureIntervalViewModel>();
        }
    }
}
