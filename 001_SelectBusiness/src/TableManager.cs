/*
 * Fills a table object with compressor or condensing-unit results for one base model. Both
 * overloads first copy the speed and percent loading from the operating conditions onto the model.
 * One overload reuses a single table, reset to the standard layout on each call. The other builds
 * a new table from a custom table definition and leaves it as the held table for later calls.
 * Models marked HLR are always calculated as compressors.
 */
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;

namespace SelectBusiness
{
    public class TableManager
    {
        /// <summary>
        /// Held between calls and returned even when baseModel is null, so a null model returns
        /// whatever the last call left.
        /// </summary>
        private TableObject _dataTable = new TableObject();

        public TableObject SelectTableData(BaseModel baseModel, bool isCondensingUnitView, OpConditions opConditions, MeasurementUnits units)
        {
            if (baseModel != null)
            {
                baseModel.RequiredHzSpeed = opConditions.SpeedHz;
                baseModel.requiredLoading = opConditions.percentLoaded;

                // HLR models fall through to the compressor calculation even in condensing-unit
                // view.
                if (isCondensingUnitView && baseModel.isHlr == false)
                {
                    // The standard layout is applied to the shared table before calculation,
                    // replacing what the previous call left.
                    baseModel.setStandardTable(_dataTable, units);
                    baseModel.calculateTable(_dataTable, opConditions, ProductClass.CondUnit, units);
                }
                else
                {
                    baseModel.setStandardTable(_dataTable, units);
                    baseModel.calculateTable(_dataTable, opConditions, ProductClass.Compressor, units);
                }
            }

            return _dataTable;
        }

        public TableObject SelectTableData(BaseModel baseModel, bool isCondensingUnitView, OpConditions opConditions, MeasurementUnits units, CustomTableModel table)
        {
            if (baseModel != null)
            {
                baseModel.RequiredHzSpeed = opConditions.SpeedHz;
                baseModel.requiredLoading = opConditions.percentLoaded;

                // Replaces the held table, so a later call to the first overload works on this
                // custom-based table.
                _dataTable = new TableObject(table);

                if (isCondensingUnitView && baseModel.isHlr == false)
                {
                    baseModel.calculateTable(_dataTable, opConditions, ProductClass.CondUnit, units);
                }
                else
                {
                    baseModel.calculateTable(_dataTable, opConditions, ProductClass.Compressor, units);
                }
            }

            return _dataTable;
        }
    }
}
