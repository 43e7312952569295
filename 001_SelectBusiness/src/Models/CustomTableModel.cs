using System;
using System.Collections.Generic;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.Models
{
    /// <summary>
    /// Marked Serializable, so every field type it holds must be serializable as well.
    /// </summary>
    [Serializable]
    public class CustomTableModel
    {
        #region Propeties
        /// <summary>
        /// Gets or sets the identifier for this table.
        /// </summary>
        public Guid ID { get; set; }
        /// <summary>
        /// Get or sets the user ID for the custom table.
        /// </summary>
        public Guid UserId { get; set; }
        /// <summary>
        /// Gets or sets the name of this table.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Gets or sets the measurement units for this table.
        /// </summary>
        public MeasurementUnits Units { get; set; }
        /// <summary>
        /// Gets or sets whether this table is for a condensing unit. This determines if the H1 value for the condensing unit data is shown in a second column.
        /// </summary>
        public bool IsCondensingUnitTable { get; set; }
        /// <summary>
        /// Only used for Compressor and Condensing unit tables
        /// </summary>
        public List<double> ColumnHeaders { get; set; }
        /// <summary>
        /// Only used for Compressor and Condensing unit tables
        /// </summary>
        public List<double> RowHeaders { get; set; }
        /// <summary>
        /// Gets/sets whether the table is a custom table. There are only custom compressor and condensing unit tables.
        /// </summary>
        public bool IsCustom { get; set; }
        /// <summary>
        /// Gets or sets the general input/output hours table's column count.
        /// </summary>
        public int CustomColumnCount { get; set; }
        /// <summary>
        /// Gets or sets the general input/output hours tables row count.
        /// </summary>
        public int CustomRowCount { get; set; }
        /// <summary>
        /// Gets or sets the starting column value.
        /// </summary>
        public double ColumnStart { get; set; }
        /// <summary>
        /// Gets or sets the column increment value.
        /// </summary>
        public double ColumnIncrement { get; set; }
        /// <summary>
        /// Gets or sets the ending column value.
        /// </summary>
        public double ColumnEnd { get; set; }
        /// <summary>
        /// Gets or sets the starting row value.
        /// </summary>
        public double RowStart { get; set; }
        /// <summary>
        /// Gets or sets the row increment value.
        /// </summary>
        public double RowIncrement { get; set; }
        /// <summary>
        /// Gets or sets the ending row value.
        /// </summary>
        public double RowEnd { get; set; }
        #endregion

        /// <summary>
        /// Each construction generates a new ID. A new table starts with empty, non-null header
        /// lists.
        /// </summary>
        public CustomTableModel()
        {
            ID = Guid.NewGuid();
            ColumnHeaders = new List<double>();
            RowHeaders = new List<double>();
        }
    }
}
