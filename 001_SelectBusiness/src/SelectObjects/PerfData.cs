/*
 * Holds one double per member of the Params enum plus an error code. Values are read and written
 * by casting the enum to an array index, so each Params value must lie between 0 and the member
 * count minus one. The copy constructor and copyFrom copy every value and the error code.
 */
using System;

namespace SelectBusiness.SelectObjects
{
    public class PerfData
    {
        #region Fields

        public const int MAXPARAM = 26;
        private double[] values;

        #endregion Fields

        #region Constructors

        public PerfData()
        {
            values = new double[Enum.GetValues(typeof(Params)).Length];
        }

        public PerfData(PerfData aPerf)
            : this()
        {
            this.copyFrom(aPerf);
        }

        #endregion Constructors

        #region Properties

        public ErrorCode errorCode { get; set; }

        #endregion Properties

        #region Methods

        public double getValue(Params param)
        {
            return values[(int)param];
        }

        public void setValue(double value, Params param)
        {
            values[(int)param] = value;
        }

        public void copyFrom(PerfData aPerf)
        {
            for (int index = 0; index < values.Length; index++)
            {
                this.values[index] = aPerf.values[index];
            }

            this.errorCode = aPerf.errorCode;
        }

        #endregion Methods
    }
}
