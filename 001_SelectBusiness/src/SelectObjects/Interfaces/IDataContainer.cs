using SelectBusiness.SelectObjects.Interfaces;
using System.Collections.Generic;

namespace SelectBusiness.SelectObjects.Interfaces
{
    /// <summary>
    /// Interface for the data container
    /// </summary>
    public interface IDataContainer
    {
        /// <summary>
        /// Data version and publication date
        /// </summary>
        DataVersionInfo VersionInfo { get; }

        /// <summary>
        ///  List of refrigerant codes
        /// </summary>
        Dictionary<int, Refrigerant> Refrigerants { get; }

        /// <summary>
        /// List of Families
        /// </summary>
        Dictionary<int, Family> Families { get; }

        /// <summary>
        ///  List of power supplies
        /// </summary>
        Dictionary<int, PowerSupply> PowerSupplies { get; }

        /// <summary>
        /// List of envelope typees
        /// </summary>
        Dictionary<int, EnvelopeType> EnvelopeTypes { get; }

        /// <summary>
        ///  List of compressors
        /// </summary>
        Dictionary<int, Compressor> Compressors { get; }

        /// <summary>
        ///  List of condensing units
        /// </summary>
        Dictionary<int, CondensingUnit> CondensingUnits { get; }

        /// <summary>
        ///  List of motor codes
        /// </summary>
        Dictionary<int, MotorCode> MotorCodes { get; }

        /// <summary>
        /// List of Tech headers
        /// </summary>
        Dictionary<int, TechHeader> TechHeaders { get; }

        /// <summary>
        /// List of Drawings per product
        /// </summary>

        List<DrawingData> Drawings { get; }

        /// <summary>
        /// List of day-night records per product
        /// </summary>
        List<DayNightRecord> DayNightRecords { get; }
    }
}
