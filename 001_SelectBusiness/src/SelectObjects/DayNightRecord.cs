using System;
using Omu.ValueInjecter;

namespace SelectBusiness.SelectObjects
{
    /// <summary>
    /// Record representing the day night figures with name and tag
    /// </summary>
    public class DayNightRecord
    {
        public String Name { get; set; }
        public Int32 Tag { get; set; }
        public Double[] Temperatures { get; set; }
        public Int32[] Days { get; set; }
        public Int32[] Nights { get; set; }

        /// <summary>
        /// All three arrays start with twelve zeroed slots, indexed 0 to 11. The public setters can
        /// replace them with arrays of other lengths.
        /// </summary>
        public DayNightRecord()
        {
            Temperatures = new Double[12];
            Days = new Int32[12];
            Nights = new Int32[12];
        }
    }
}
