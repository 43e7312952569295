using System.Collections.Generic;
using SelectBusiness.Models;

namespace SelectBusiness.SelectObjects {
	/// <summary>
	/// Marks the class as a data object for ComponentModel-aware data source designers.
	/// </summary>
	[System.ComponentModel.DataObject]
    public class TableObject {

        /// <summary>
        /// Initializes a new instance of the <see cref="TableObject"/> class.
        /// </summary>
        public TableObject() {
            // Lists start empty but never null, so callers can add or iterate straight away.
            theRows = new List<SelectTableRow>();
            columnHeads = new List<double>();
            columnValues = new List<double>();
        }

        public List<SelectTableRow> theRows { get; set; }

        public MeasurementUnits units { get; set; }

        /// <summary>
        /// Gets the column heads.
        /// </summary>
        /// <value>The column heads.</value>
        public List<double> columnHeads { get; private set; }

        /// <summary>
        /// Gets the column values.
        /// </summary>
        /// <value>The column values.</value>
        public List<double> columnValues { get; private set; }

        /// <summary>
        /// Clears the class.
        /// </summary>
        public void clear() {
            // Empties the rows and columns but leaves units as it was.
            theRows.Clear();
            columnHeads.Clear();
            columnValues.Clear();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TableObject" /> class.
        /// </summary>
        /// <param name="customTable">The custom table.</param>
        public TableObject(CustomTableModel customTable) {
            theRows = new List<SelectTableRow>();
            columnHeads = new List<double>();
            columnValues = new List<double>();

            // columnHeads keeps each header in customTable.Units. columnValues holds its SI value
            // at the same index, so both lists stay the same length.
            double temp;
            foreach (double head in customTable.ColumnHeaders) {
                temp = (double)head;
                columnHeads.Add(temp);
                // Headers are converted as condensing temperatures, so an Imperial 95 °F head is
                // stored as 35 °C.
                columnValues.Add(UnitConversions.ConvertToSI(temp, Params.CondTemp, customTable.Units));
            }
            foreach (double row in customTable.RowHeaders) {
                temp = (double)row;
                // Row headers get the same treatment. The head is kept as entered and the value is
                // stored in SI, for example 95 °F and 35.
                theRows.Add(new SelectTableRow(temp, UnitConversions.ConvertToSI(temp, Params.CondTemp, customTable.Units)));
            }
        }
    }
}
