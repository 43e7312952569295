/*
 * View model describing a base compressor model for selection screens: its name, index, family,
 * refrigerant, power supply bucket and flags such as variable speed, digital, vapour injection,
 * HLR, ErP compliance, inverter and CO2. The constructor sets the name and family to empty strings
 * and both indexes to -1.
 */
namespace SelectBusiness.ViewModels
{
    public class BaseModelViewModel : ViewModelBase
    {
        #region Properties

        public string Name { get; set; }
        public int Index { get; set; }
        public bool IsCert { get; set; }
        public string FamilyType { get; set; }
        public bool IsVariableSpeed { get; set; }
        public bool IsDigital { get; set; }
        public bool IsVapourInjection { get; set; }
        public bool IsSemi { get; set; }
        public RefrigerantViewModel Refrigerant { get; set; }

        /// <summary>
        /// The power supply index indicates which power supply bucket the basemodel belongs to
        /// </summary>
        public int PowerSupplyIndex { get; set; }

        /// <summary>
        /// HLR = High Load Refrigeration Compressor
        /// </summary>
        public bool IsHLR { get; set; }

        public string Brand { get; set; }
        public string ApplicationRange { get; set; }
        public string DocumentationURL { get; set; }
        public string SparePartsKey { get; set; }
        public bool IsErpCompliant { get; set; }
        public bool IsInverter { get; set; }
        public bool IsCo2Unit { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Index and PowerSupplyIndex start at -1 and Refrigerant at null until a model is loaded;
        /// code reading them should treat -1 as not set.
        /// </summary>
        public BaseModelViewModel()
        {
            Name = string.Empty;
            FamilyType = string.Empty;
            Index = -1;

            Refrigerant = null;
            PowerSupplyIndex = -1;
        }

        #endregion
    }
}
