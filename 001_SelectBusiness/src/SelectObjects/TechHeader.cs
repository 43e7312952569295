/*
 * Describes a header whose Name joins the kind character and the index, so kind 'X' with index 12
 * gives "X12". UsedBy starts as '*', which TechItem treats as not yet claimed.
 */
using System;

namespace SelectBusiness.SelectObjects
{
    public class TechHeader
    {
        public TechHeader(int anIndex, char indexType, Char aTechKind)
        {
            this.Index = anIndex;
            this.Name = aTechKind.ToString() + this.Index.ToString();
            this.IdType = indexType;
            this.TechKind = aTechKind;
            this.UsedBy = '*';
        }

        public int Index { get; private set; }

        public string Name { get; private set; }

        public Char IdType { get; private set; }

        public Char TechKind { get; private set; }

        public Char UsedBy { get; set; }
    }
}
