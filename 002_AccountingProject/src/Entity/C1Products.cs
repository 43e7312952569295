/*
 * Carries one product's values between the data layer and the screens as private fields behind
 * get/set properties, with no checks and no computation: PrdctGainAmount, for one, is stored as
 * set and never worked out from PrdctAmount and PrdctBuyAmount here, so whoever fills the object
 * must set each value itself.
 */
using System;

namespace AccountingProject.Entity
{
    /// <summary>
    /// Plain data holder for one row of C1Products; every property is a bare get/set over its field.
    /// </summary>
    public class C1Products
    {
        /// <summary>
        /// Unset fields keep the language defaults: 0 for the numbers, DateTime.MinValue for
        /// prdctrecdate and null for the strings.
        /// </summary>
        int id;
        DateTime prdctrecdate;
        string prdctcode;
        string prdctname;
        int prdctcategoryid;
        string prdctdetail;
        decimal prdctbuyamount;
        decimal prdctamount;
        decimal prdctgainamount;
        /// <summary>
        /// prdctkdv is a decimal amount and prdctkdvrate an int; the two are kept apart and neither
        /// is derived from the other here.
        /// </summary>
        decimal prdctkdv;
        string prdctimgname;
        int prdctstock;
        int prdctkdvrate;
        /// <summary>
        /// The discount is held as text, unlike the decimal amounts, so nothing here parses or
        /// checks it.
        /// </summary>
        string prdctdiscount;
        int prdctgroupid;
        /// <summary>
        /// prdctcodenew sits beside prdctcode as an independent string; no link between the two is
        /// kept here.
        /// </summary>
        string prdctcodenew;

        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        public DateTime PrdctRecDate
        {
            get { return prdctrecdate; }
            set { prdctrecdate = value; }
        }

        public string PrdctCode
        {
            get { return prdctcode; }
            set { prdctcode = value; }
        }

        public string PrdctName
        {
            get { return prdctname; }
            set { prdctname = value; }
        }

        public int PrdctCategoryID
        {
            get { return prdctcategoryid; }
            set { prdctcategoryid = value; }
        }

        public string PrdctDetail
        {
            get { return prdctdetail; }
            set { prdctdetail = value; }
        }

        public decimal PrdctBuyAmount
        {
            get { return prdctbuyamount; }
            set { prdctbuyamount = value; }
        }

        public decimal PrdctAmount
        {
            get { return prdctamount; }
            set { prdctamount = value; }
        }

        public decimal PrdctGainAmount
        {
            get { return prdctgainamount; }
            set { prdctgainamount = value; }
        }

        public decimal PrdctKDV
        {
            get { return prdctkdv; }
            set { prdctkdv = value; }
        }

        public string PrdctImgName
        {
            get { return prdctimgname; }
            set { prdctimgname = value; }
        }

        public int PrdctStock
        {
            get { return prdctstock; }
            set { prdctstock = value; }
        }

        public int PrdctKdvRate
        {
            get { return prdctkdvrate; }
            set { prdctkdvrate = value; }
        }

        public string PrdctDiscount
        {
            get { return prdctdiscount; }
            set { prdctdiscount = value; }
        }

        public int PrdctGroupID
        {
            get { return prdctgroupid; }
            set { prdctgroupid = value; }
        }

        public string PrdctCodeNew
        {
            get { return prdctcodenew; }
            set { prdctcodenew = value; }
        }
    }
}
