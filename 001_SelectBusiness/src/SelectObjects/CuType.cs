using SelectBusiness.SelectObjects.Interfaces;

namespace SelectBusiness.SelectObjects
{
    /// <summary>
    /// CU types
    /// </summary>
    public enum CuType { 
        /// <summary>
        /// Normal
        /// </summary>
        Normal, 
        /// <summary>
        /// CO2
        /// </summary>
        CO2
    };
}
