namespace SelectBusiness.SelectObjects
{
    #region PowerSupply Class

    /// <summary>Class that defines a single power supply</summary>
    public class PowerSupply
    {
        #region String Variables

        /// <summary>
        /// name is only read through ToString.
        /// </summary>
        private string name;
        private string dataAt;

        #endregion String Variables

        #region Public Variables

        /// <summary>Holds a reference to the index for that power supply.</summary>
        public int index;

        /// <summary>Holds reference to the number of phases.</summary>
        public int phases;

        /// <summary>Holds reference to the nominal power supply voltage.</summary>
        public int nominalVoltage;

        /// <summary>Holds reference to the nominal power supply frequency.</summary>
        public int frequency;

        #endregion Public Variables

        #region Constructors

        /// <summary>Constructor</summary>
        /// <param name="aName">Name of power supply</param>
        /// <param name="anID">ID of power supply</param>
        /// <param name="numPhases">Number of phases</param>
        /// <param name="nomVoltage">Nominal voltage</param>
        public PowerSupply(string aName, int anID, int numPhases, int nomVoltage, int aFrequency)
        {
            name = aName;
            index = anID;
            nominalVoltage = nomVoltage;
            frequency = aFrequency;
            phases = numPhases;
            dataAt = "Data at";
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Method that returns the Power Supply in string format for the UI. When something tries to
        /// implicitly cast a PowerSupply to a string it will call this method.
        /// </summary>
        /// <returns>Power supply string</returns>
        public override string ToString()
        {
            // Only the name is shown, so two supplies sharing a name look alike even if their
            // phases, voltage or frequency differ.
            return this.name;
        }

        #endregion Public Methods
    }

    #endregion PowerSupply Class
}
