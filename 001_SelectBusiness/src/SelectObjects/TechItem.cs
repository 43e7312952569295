/*
 * Describes one item tied to a TechHeader and records on that header which item types use it.
 * Ctype also drives the two type tests, where 'b' or 'B' counts as both kinds.
 */
using System;

namespace SelectBusiness.SelectObjects
{
    public class TechItem
    {
        #region Private Fields

        private TechHeader _header;

        #endregion Private Fields

        #region Public Constructors

        public TechItem(int anIndex, string aName, char aStatus, char aType, double aSortValue, int aTransKey, TechHeader aHeader, int displayOrder)
        {
            this.Index = anIndex;
            this.Name = aName;
            this.Status = aStatus;
            this.Ctype = aType;
            this.SortValue = aSortValue;
            this.TransKey = aTransKey;
            this.Header = aHeader;
            this.DisplayOrder = displayOrder;
        }

        #endregion Public Constructors

        #region Public Properties

        public int DisplayOrder { get; private set; }

        public int Index { get; private set; }

        public int IdHead { get; private set; }

        public string Name { get; private set; }

        public Char Status { get; private set; }

        public Char Ctype { get; private set; }

        public double SortValue { get; private set; }

        public TechHeader Header
        {
            get
            {
                return _header;
            }

            private set
            {
                _header = value;
                // Runs from the constructor after Ctype is set, which it depends on. The first
                // item claims an unclaimed '*' header with its own Ctype. Any later item whose
                // Ctype differs, including only in letter case, changes it to 'B'. A null header
                // throws here.
                if (Header.UsedBy != Ctype)
                {
                    if (Header.UsedBy == '*')
                    {
                        Header.UsedBy = Ctype;
                    }
                    else
                    {
                        Header.UsedBy = 'B';
                    }
                }
            }
        }

        public int TransKey { get; private set; }

        public bool IsCompType
        {
            get
            {
                // True for c, r or b in either case.
                return this.Ctype == 'c' || this.Ctype == 'C' || this.Ctype == 'r' || this.Ctype == 'R' || this.Ctype == 'b' || this.Ctype == 'B';
            }
        }

        public bool IsUnitType
        {
            get
            {
                // True for u or b in either case.
                return this.Ctype == 'u' || this.Ctype == 'U' || this.Ctype == 'b' || this.Ctype == 'B';
            }
        }

        #endregion PublicProperties
    }
}
