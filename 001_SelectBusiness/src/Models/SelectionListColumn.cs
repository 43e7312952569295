/*
 * Describes one selection list column, either a Params value or a technical item named by the text
 * after a "TECH" prefix; the string constructor parses that form and ToString rebuilds it.
 */
using System;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.Models
{
    public class SelectionListColumn
    {
        public Params Parameter { get; set; }
        public bool IsTechItem { get; set; }
        public string TechParameter { get; set; }

        public SelectionListColumn(Params columnParam)
        {
            Parameter = columnParam;
            IsTechItem = false;
        }

        public SelectionListColumn(string columnName)
        {
            // The prefix check is case-sensitive, so "tech..." is parsed as a Params name instead.
            if (columnName.StartsWith("TECH"))
            {
                IsTechItem = true;
                // Replace removes every "TECH" in the name, not just the prefix, so "TECHxTECH"
                // gives "x".
                TechParameter = columnName.Replace("TECH", string.Empty);
            }
            else
            {
                IsTechItem = false;
                // The parse ignores case, and any unknown name falls back to Capacity, so "Foo"
                // becomes a Capacity column.
                if (!Enum.TryParse(columnName, true, out Params columnParam))
                    columnParam = Params.Capacity;
                Parameter = columnParam;
            }
        }

        public override string ToString()
        {
            return IsTechItem ? "TECH" + TechParameter : Parameter.ToString();
        }
    }
}
