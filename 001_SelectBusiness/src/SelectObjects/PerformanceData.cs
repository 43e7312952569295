/*
 * Mutable data holder with public fields for one set of compressor performance values. It groups
 * the coefficient arrays, the capacity-control data and a list of Envelope objects plus three
 * named envelopes.
 */
using System.Collections.Generic;

namespace SelectBusiness.SelectObjects
{
    public class PerformanceData
    {
        public int index;
        public double disp;
        public double disp_total;
        public double maxpower;
        public double maxDisTemp, minps, maxpr, minpdiff, minpd, maxpd;
        public CompressorType comp_typ;
        public CompressorSubType comp_sub_typ;
        public double rotind;
        public byte valid_data;
        public double[] coeffCap;
        public double[] coeffPel;
        public double[] coeffI;
        public double[] coeffMf;
        /// <summary>
        /// Four status entries, unlike the ten-entry coefficient arrays.
        /// </summary>
        public int[] coeffStatus;

        public int speed, tempType;
        public double gasTemp, subcooling;

        public double MinimumSuperheat { get; set; }
        public double MinimumSuperheatRiskZone { get; set; }

        public int frequence;
        public int status;
        public double gFactor;
        public double gFactor2;
        public double spare1;
        public CapacityControlObject CapControlData;
        public List<Envelope> envelopeList;
        public Envelope maxPowLine, MaximumSuperheatEnvelope, ControlledDischargeEnvelope;
        public int[] envHeaderIndexes;


        /// <summary>
        /// Each coefficient array starts with ten zeros and the envelope list starts empty.
        /// CapControlData, the three named envelopes and envHeaderIndexes stay null until set.
        /// </summary>
        public PerformanceData()
        {
            coeffCap = new double[10];
            coeffPel = new double[10];
            coeffI = new double[10];
            coeffMf = new double[10];
            coeffStatus = new int[4];
            CapControlData = null;
            envelopeList = new List<Envelope>();
        }
    }
}
