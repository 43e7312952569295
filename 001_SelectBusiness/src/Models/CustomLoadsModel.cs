/*
 * A serializable load profile tied to a user and location. The constructor gives every instance a
 * fresh Guid and empty lists, so ID is only reused if a caller or deserializer overwrites it.
 */
using System;
using System.Collections.Generic;

namespace SelectBusiness.Models
{
    [Serializable]
    public class CustomLoadsModel
    {
        public Guid ID { get; set; }

        public Guid UserId { get; set; }

        public string Location { get; set; }


        #region Day Loads: double[multiple of 24]

        public List<double> DayLoads { get; set; }

        #endregion

        #region Night Load Percentages: double[multiple of 24]

        public List<double> NightLoadPercentages { get; set; }

        #endregion

        public CustomLoadsModel()
        {
            ID = Guid.NewGuid();
            DayLoads = new List<double>();
            NightLoadPercentages = new List<double>();
        }
    }
}
