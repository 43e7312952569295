/*
 * Carries one C1SalesProductsRelation row, two int ids, a count and four decimal amounts, as
 * private fields behind get/set properties with no checks or computation.
 */
using System;

namespace AccountingProject.Entity
{
    /// <summary>
    /// Plain data holder for one row of C1SalesProductsRelation; every property is a bare get/set over its field.
    /// </summary>
    public class C1SalesProductsRelation
    {
        int id;
        /// <summary>
        /// slsprdctsid and slsprdctpid are bare int keys; no related object is loaded or checked
        /// here.
        /// </summary>
        int slsprdctsid;
        int slsprdctpid;
        int slsprdctpcount;
        decimal prdctamont;
        decimal prdctkdv;
        decimal prdctdisc;
        /// <summary>
        /// prdcttotalamont is stored as set and not computed from the count, amount, prdctkdv or
        /// prdctdisc in this class.
        /// </summary>
        decimal prdcttotalamont;

        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        public int SlsPrdctSID
        {
            get { return slsprdctsid; }
            set { slsprdctsid = value; }
        }

        public int SlsPrdctPID
        {
            get { return slsprdctpid; }
            set { slsprdctpid = value; }
        }

        public int SlsPrdctPCount
        {
            get { return slsprdctpcount; }
            set { slsprdctpcount = value; }
        }

        public decimal PRDCTAMONT
        {
            get { return prdctamont; }
            set { prdctamont = value; }
        }

        public decimal PRDCTKDV
        {
            get { return prdctkdv; }
            set { prdctkdv = value; }
        }

        public decimal PRDCTDISC
        {
            get { return prdctdisc; }
            set { prdctdisc = value; }
        }

        public decimal PRDCTTOTALAMONT
        {
            get { return prdcttotalamont; }
            set { prdcttotalamont = value; }
        }
    }
}
