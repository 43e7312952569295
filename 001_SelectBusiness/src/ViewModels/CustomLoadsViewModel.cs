using System;
using System.Collections.Generic;

namespace SelectBusiness.ViewModels
{
    /// <summary>
    /// Display model for a custom load profile. Its capacity bounds and hour totals are used for
    /// the chart axes.
    /// </summary>
    public class CustomLoadsViewModel : ViewModelBase
    {
        /// <summary>
        /// Gets or sets the identifier for this table.
        /// </summary>
        public Guid ID { get; set; }
        /// <summary>
        /// Get or sets the user ID for the custom table.
        /// </summary>
        public Guid UserId { get; set; }
        /// <summary>
        /// Gets or sets the name of this table.
        /// </summary>
        public string Location { get; set; }
        /// <summary>
        /// Gets or sets the intervals.
        /// </summary>
        /// <value>
        /// The intervals.
        /// </value>
        public List<CustomLoadIntervalViewModel> Intervals { get; set; }

        public CustomLoadsViewModel()
        {
            // Starts with an empty list, so the chart helpers can run before any interval is
            // added.
            Intervals = new List<CustomLoadIntervalViewModel>();
        }
        /// <summary>
        /// Gets the minimum capacity for display on the chart.
        /// </summary>
        /// <param name="timePeriod">The time period.</param>
        /// <returns></returns>
        public double GetMinCapacity(SelectObjects.RunningCostPeriod timePeriod)
        {
            double min = double.MaxValue;
            // Day uses DayLoad. Every other period uses the night load, which is DayLoad
            // scaled by NightLoadPercentage.
            foreach (CustomLoadIntervalViewModel interval in Intervals)
            {
                if (timePeriod == SelectObjects.RunningCostPeriod.Day)
                {
                    if ((double)interval.DayLoad < min)
                    {
                        min = (double)interval.DayLoad;
                    }
                }
                else
                {
                    double night = (double)(interval.DayLoad * (interval.NightLoadPercentage / 100));
                    if (night < min)
                    {
                        min = night;
                    }
                }
            }
            // An empty list leaves min at MaxValue. That case, and any minimum under 10, is
            // clamped so the result is never below 0. Example: a lowest load of 35 gives 25, and a
            // lowest load of 4 gives 0.
            if (min == double.MaxValue || min < 10d)
            {
                min = 10d;
            }
            return min - 10d; //Make the minimum 10lower than the minimum load
        }
        /// <summary>
        /// Gets the max capacity for display on the chart.
        /// </summary>
        /// <param name="timePeriod">The time period.</param>
        /// <returns></returns>
        public double GetMaxCapacity(SelectObjects.RunningCostPeriod timePeriod)
        {
            double max = double.MinValue;
            foreach (CustomLoadIntervalViewModel interval in Intervals)
            {
                if (timePeriod == SelectObjects.RunningCostPeriod.Day)
                {
                    if ((double)interval.DayLoad > max)
                    {
                        max = (double)interval.DayLoad;
                    }
                }
                else
                {
                    double night = (double)(interval.DayLoad * (interval.NightLoadPercentage / 100));
                    if (night > max)
                    {
                        max = night;
                    }
                }
            }
            // With no intervals, or only negative loads, the axis top falls back to 10.
            if (max < 0d)
            {
                max = 0d;
            }
            return max + 10d; //Make the maximum 10 higher than the max load
        }
        /// <summary>
        /// Gets the maximum possible hours
        /// </summary>
        /// <param name="timePeriod">The time period.</param>
        /// <returns></returns>
        public double MaxHours(SelectObjects.RunningCostPeriod timePeriod)
        {
            // Day sums DayHours and every other period sums NightHours. An empty list gives 0.
            double hours = 0d;
            foreach (CustomLoadIntervalViewModel interval in Intervals)
            {
                if (timePeriod == SelectObjects.RunningCostPeriod.Day)
                {
                    hours += interval.DayHours;
                }
                else
                {
                    hours += interval.NightHours;
                }
            }
            return hours;
        }
    }
}
