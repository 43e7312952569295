/*
 * Holds the loaded data in collections that are created along with the store. The properties are
 * get-only, so a reader fills these collections in place and can never replace them or leave them
 * null.
 */
using System.Collections.Generic;
using SelectBusiness.SelectObjects;
using SelectBusiness.SelectObjects.Interfaces;

namespace FileReader.Concrete
{
    /// <summary>
    /// The in-memory container that SelectReader fills with the data files' contents.
    /// </summary>
    public class DataStore : IDataContainer
    {
        public DataVersionInfo VersionInfo { get; } = new DataVersionInfo();
        /// <summary>
        /// Each dictionary maps an int key to one object. A second entry under the same key
        /// replaces the first if the indexer is used, or throws if Add is used.
        /// </summary>
        public Dictionary<int, Refrigerant> Refrigerants { get; } = new Dictionary<int, Refrigerant>();
        public Dictionary<int, Family> Families { get; } = new Dictionary<int, Family>();
        public Dictionary<int, PowerSupply> PowerSupplies { get; } = new Dictionary<int, PowerSupply>();
        public Dictionary<int, EnvelopeType> EnvelopeTypes { get; } = new Dictionary<int, EnvelopeType>();
        public Dictionary<int, Compressor> Compressors { get; } = new Dictionary<int, Compressor>();
        public Dictionary<int, CondensingUnit> CondensingUnits { get; } = new Dictionary<int, CondensingUnit>();
        public Dictionary<int, MotorCode> MotorCodes { get; } = new Dictionary<int, MotorCode>();
        public Dictionary<int, TechHeader> TechHeaders { get; } = new Dictionary<int, TechHeader>();
        /// <summary>
        /// Drawings and day/night records have no key. They keep the order they were added in and
        /// may hold duplicates.
        /// </summary>
        public List<DrawingData> Drawings { get; } = new List<DrawingData>();
        public List<DayNightRecord> DayNightRecords { get; } = new List<DayNightRecord>();
    }
}
