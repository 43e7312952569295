namespace SelectBusiness.Abstract
{
    /// <summary>
    /// DayLoad and NightLoadPercentage are decimal, while Ambient and the hour values are double.
    /// CustomDataManager converts both loads to double before storing them.
    /// </summary>
    public interface ICustomLoadInterval
    {
        /// <summary>
        /// Ambient condition for this custom load interval
        /// </summary>
        double Ambient { get; set; }

        /// <summary>
        /// Number of hours for this custom load interval
        /// This represents the percentage of time with ambient temperature for day time load and percent for night load
        /// </summary>
        double DayHours { get; set; }

        /// <summary>
        /// Number of hours for this custom load interval
        /// This represents the percentage of time with ambient temperature for day time load and percent for night load
        /// </summary>
        double NightHours { get; set; }

        /// <summary>
        /// The day load interval percentage
        /// </summary>
        decimal DayLoad { get; set; }

        /// <summary>
        /// The night load interval percentage
        /// </summary>
        decimal NightLoadPercentage { get; set; }
    }
}
