/*
 * Describes a table with numeric column and row headers for a user and unit system. The
 * parameterised constructor fills default ranges per unit system and generates the headers from
 * start, increment and end, up to 22 of each. It then records the header counts as the custom
 * counts.
 */
using System;
using System.Collections.Generic;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.ViewModels {
    public class CustomTableViewModel : ViewModelBase {
        public Guid ID { get; set; }

        public Guid UserId { get; set; }

        public string Name { get; set; }

        public MeasurementUnits Units { get; set; }

        public bool IsCondensingUnitTable { get; set; }

        public List<double> ColumnHeaders { get; set; }

        public List<double> RowHeaders { get; set; }

        public bool IsCustom { get; set; }

        public int CustomColumnCount { get; set; }

        public int CustomRowCount { get; set; }

        public double ColumnStart { get; set; }

        public double ColumnIncrement { get; set; }

        public double ColumnEnd { get; set; }

        public double RowStart { get; set; }

        public double RowIncrement { get; set; }

        public double RowEnd { get; set; }

        /// <summary>
        /// Gives a new ID and empty header lists. Ranges and counts stay zero.
        /// </summary>
        public CustomTableViewModel() {
            ID = Guid.NewGuid();
            ColumnHeaders = new List<double>();
            RowHeaders = new List<double>();
        }

        public CustomTableViewModel(Guid userId, MeasurementUnits units, bool isCondensingUnitTable, string name) {
            ID = Guid.NewGuid();
            Name = name;
            UserId = userId;
            ColumnHeaders = new List<double>();
            RowHeaders = new List<double>();
            Units = units;
            IsCondensingUnitTable = isCondensingUnitTable;
            IsCustom = false;
            // KCal uses the same ranges as SI. A Units value matching none of the cases leaves
            // start, end and increment at 0.
            switch (Units) {
                case MeasurementUnits.SI:
                    ColumnStart = -25;
                    ColumnEnd = 15;
                    ColumnIncrement = 5;
                    RowStart = 25;
                    RowIncrement = 5;
                    RowEnd = 65;
                    break;
                case MeasurementUnits.Imperial:
                    ColumnStart = -15;
                    ColumnEnd = 55;
                    ColumnIncrement = 10;
                    RowStart = 60;
                    RowIncrement = 10;
                    RowEnd = 130;
                    break;
                case MeasurementUnits.KCal:
                    ColumnStart = -25;
                    ColumnEnd = 15;
                    ColumnIncrement = 5;
                    RowStart = 25;
                    RowIncrement = 5;
                    RowEnd = 65;
                    break;
            }

            int counter = 1;

            // 'Add column headers
            for (double d = ColumnStart; counter <= 22 && d <= ColumnEnd; d += ColumnIncrement) {
                ColumnHeaders.Add(d);
                counter++;
            }

            counter = 1;
            double rowHeaderNumber = 1;
            // SI rows run 25 to 65 in 5s, giving 9 headers, and Imperial rows run 60 to 130 in
            // 10s, giving 8.
            for (double e = RowStart; counter <= 22
                               && e <= RowEnd; e += RowIncrement) {
                rowHeaderNumber = e;
                RowHeaders.Add(rowHeaderNumber);
                counter++;
            }

            CustomColumnCount = ColumnHeaders.Count;

            CustomRowCount = RowHeaders.Count;
        }
    }
}
