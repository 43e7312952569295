using System;
using System.Collections.Generic;
using System.Linq;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.SelectObjects {
	/// <summary>
	/// One table row. rowHead is shown as entered, rowValue is its SI counterpart, and perfValues
	/// holds one entry per column position.
	/// </summary>
	public class SelectTableRow {

		public SelectTableRow(double head, double value) {
			perfValues = new List<PerfData>();
			rowHead = head;
			rowValue = value;
		}

		/// <summary>
		/// Gets the row head.
		/// </summary>
		/// <value>The row head.</value>
		public double rowHead { get; private set; }

		/// <summary>
		/// Gets the row value.
		/// </summary>
		/// <value>The row value.</value>
		public double rowValue { get; private set; }

		/// <summary>
		/// Gets the perf values.
		/// </summary>
		/// <value>The perf values.</value>
		public List<PerfData> perfValues { get; private set; }

				/// <summary>
		/// This function gets the designated data for a specific column point selected by the user
		/// based on condensing temperature ID or whatever the case may be
		/// </summary>
		/// <param name="col">This parameter holds the column of the extracted result table from which data is to be obtained.</param>
		/// <param name="param">This parameter refers to the data parameter that will be obtained for the Colp result points.</param>
		/// <returns>Returns a double instance of the value of the oarameter requested.</returns>
		/// <exception cref="System.IndexOutOfRangeException">No column found</exception>
		public double getData(int col, Params param) {
			// An out-of-range column throws here, while errorNumber returns NoData for the same
			// index. Check errorNumber first to avoid the exception.
			if (col >= 0 && col < perfValues.Count) {
				return perfValues[col].getValue(param);
			}
			else {
				throw new IndexOutOfRangeException("No column found");
			}
		}

		/// <summary>
		/// Returns the error code of the given column, or NoData if the column does not exist
		/// </summary>
		/// <param name="col">The col.</param>
		/// <returns>Returns an error code for the value retrieved from the results table.</returns>
		public ErrorCode errorNumber(int col) {
			// Negative or too-large columns give NoData instead of throwing.
			if (col >= 0 && col < perfValues.Count) {
				return perfValues[col].errorCode;
			}
			else {
				return ErrorCode.NoData;
			}
		}		

	}

}
