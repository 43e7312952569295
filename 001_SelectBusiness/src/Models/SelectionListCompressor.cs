/*
 * Turns one model, either a compressor or a condensing unit, into a row for a selection list. The
 * constructor writes the operating conditions' speed and loading onto the model, runs its
 * calculation, and copies flags, each readable parameter value and each mechanical and electrical
 * tech item into DataItems. The lookup methods then read values back from that list by parameter
 * or by tech name. SetVisibility marks which items VisibleDataItems returns.
 */
namespace SelectBusiness.Models
{
    using System.Collections.Generic;
    using System.Linq;
    using SelectBusiness.SelectObjects;

    public class SelectionListCompressor
    {
        public bool IsInverter { get; set; }

        public bool IsDigital { get; set; }

        public bool IsCompressor { get; set; }

        public bool IsHLR { get; set; }

        public bool IsPreliminary { get; set; }

        public ErrorCode ErrorCode { get; set; }

        /// <summary>
        /// Relies on the order of the ErrorCode enum: every code at or above FirstFatalError
        /// counts as fatal, so a new code must be placed on the correct side of it.
        /// </summary>
        public bool IsFatalError { get { return (int)this.ErrorCode >= (int)ErrorCode.FirstFatalError; } }

        public bool IsVariableSpeed { get; set; }

        public string CompressorName { get; set; }
        
        public CategoryType FamilyType { get; set; }

        public string Name { get; set; }

        public int Index { get; set; }

        public bool IsCo2Unit { get; set; }

        /// <summary>
        /// Filters again on every read and returns a new list, so adding to or removing from it
        /// does not change DataItems, though the items in it are the same objects.
        /// </summary>
        public List<SelectionListDataItem> VisibleDataItems
        {
            get
            {
                return this.DataItems.Where(selectionListDataItem => selectionListDataItem.Visible).ToList();
            }
        }

        public List<SelectionListDataItem> DataItems { get; private set; }


        public Refrigerant Refrigerant { get; set; }


        /// <summary>
        /// Changes the passed model: RequiredHzSpeed and requiredLoading are written onto it before
        /// calculate is called, and they stay on the model after this constructor returns.
        /// </summary>
        public SelectionListCompressor(BaseModel baseModel, OpConditions operatingConditions)
        {   
            baseModel.RequiredHzSpeed = operatingConditions.SpeedHz;
            baseModel.requiredLoading = operatingConditions.percentLoaded;
            this.Refrigerant = baseModel.refrigerant;
            this.Name = baseModel.modelName;
            this.Index = baseModel.index;
            this.IsPreliminary = baseModel.isPrelim();
            this.IsDigital = baseModel.isDigital();
            this.IsHLR = baseModel.isHlr;
            this.IsInverter = baseModel.isInverter();
            this.IsVariableSpeed = baseModel.isVariableSpeed();
            this.FamilyType = baseModel.family.CategoryType;

            // Any model that is not a Compressor is cast to CondensingUnit, so another subclass
            // would throw InvalidCastException here.
            if (baseModel is Compressor)
            {
                // The ErrorCode from calculate is stored, not thrown, and the data items below are
                // filled in whatever it is.
                this.ErrorCode = baseModel.calculate(operatingConditions, ProductClass.Compressor);
                this.IsCompressor = true;
            }
            else
            {
                this.ErrorCode = baseModel.calculate(operatingConditions, ProductClass.CondUnit);
                this.CompressorName = ((CondensingUnit)baseModel).comp.modelName;
                this.IsCompressor = false;
                this.IsCo2Unit = ((CondensingUnit)baseModel).Type == CuType.CO2;
            }

            DataItems = new List<SelectionListDataItem>();

            // Populate the parameters
            foreach (string name in System.Enum.GetNames(typeof(Params)))
            {
                // Only IndexOutOfRangeException is swallowed, which leaves that parameter out of
                // DataItems; any other exception ends the constructor.
                try // Don't want to abort if this fails
                {
                    var dataItem = new SelectionListDataItem
                    {
                        Parameter = (Params)System.Enum.Parse(typeof(Params), name),
                        Name = name,
                        Value = baseModel.getValue((Params)System.Enum.Parse(typeof(Params), name))
                    };
                    this.DataItems.Add(dataItem);
                }
                catch (System.IndexOutOfRangeException)
                {
                }
            }

            // Populate the mechanical tech items
            foreach (TechItem techItem in baseModel.MechanicalData)
            {
                var dataItem = new SelectionListDataItem
                {
                    IsTechItem = true,
                    Name = techItem.Header.Index.ToString(),
                    TechParameter = techItem.Index.ToString(),
                    TechValue = techItem.Name,
                    TechSortValue = techItem.SortValue
                };
                this.DataItems.Add(dataItem);
            }

            // Populate the electrical tech items
            foreach (TechItem techItem in baseModel.ElectricalData)
            {
                var dataItem = new SelectionListDataItem
                {
                    IsTechItem = true,
                    Name = techItem.Header.Index.ToString(),
                    TechParameter = techItem.Header.Index.ToString(),
                    TechValue = techItem.Name,
                    TechSortValue = techItem.SortValue
                };
                this.DataItems.Add(dataItem);
            }
        }

        /// <summary>
        /// Tech columns compare each item's Name, which is the header index, with the column's
        /// TechParameter. For example, TechParameter "3" returns the TechSortValue of the first
        /// item whose Name is "3". With no match, the result is the default, 0.
        /// </summary>
        public double GetSortValue(SelectionListColumn column)
        {
            return column.IsTechItem
                ? this.DataItems.Where(dataItem => dataItem.Name == column.TechParameter).Select(dataItem => dataItem.TechSortValue).FirstOrDefault()
                : this.DataItems.Where(dataItem => dataItem.Parameter == column.Parameter).Select(dataItem => dataItem.Value).FirstOrDefault();
        }

        /// <summary>
        /// Matches on Name, which is the header index for tech items. When nothing matches or the
        /// match has a null TechValue, the result is an empty string.
        /// </summary>
        public string GetTechValue(string name)
        {
            string value = this.DataItems.Where(dataItem => dataItem.Name == name).Select(dataItem => dataItem.TechValue).FirstOrDefault();
            return value ?? string.Empty;
        }

        /// <summary>
        /// Returns 0 for a parameter that was left out of DataItems.
        /// </summary>
        public double GetValue(Params parameter)
        {
            return this.DataItems.Where(dataItem => dataItem.Parameter == parameter).Select(dataItem => dataItem.Value).FirstOrDefault();
        }

        public double? GetRawValue(Params parameter)
        {
            return this.DataItems.Where(dataItem => dataItem.Parameter == parameter).Select(dataItem => dataItem.Value).FirstOrDefault();
        }

        /// <summary>
        /// All items are cleared first, then each column ORs in its matches, so an item is visible
        /// if any column names it, and an empty array hides everything. For example, columns for
        /// CondTemp and tech "2" show the CondTemp item and every tech item whose TechParameter is
        /// "2".
        /// </summary>
        public void SetVisibility(SelectionListColumn[] visibleParameters)
        {
            foreach (SelectionListDataItem dataItem in DataItems)
            {
                dataItem.Visible = false;
            }

            foreach (SelectionListColumn parameter in visibleParameters)
            {
                foreach (SelectionListDataItem dataItem in DataItems)
                {
                    if (dataItem.IsTechItem)
                    {
                        dataItem.Visible |= dataItem.TechParameter == parameter.TechParameter;
                    }
                    else
                    {
                        dataItem.Visible |= dataItem.Parameter == parameter.Parameter;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the enum name stored for the parameter, or null when that parameter was left out
        /// of DataItems.
        /// </summary>
        public string GetName(Params parameter)
        {
            return DataItems.Where(dataItem => dataItem.Parameter == parameter).Select(dataItem => dataItem.Name).FirstOrDefault();
        }
    }
}
