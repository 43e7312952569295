/*
 * Carries one sale's header values as private fields behind get/set properties, with no checks or
 * computation. The totals, credit details and flag texts are each stored as set, so any relation
 * among them, such as a general total made from the other totals, must be kept by the code that
 * fills the object.
 */
using System;

namespace AccountingProject.Entity
{
    /// <summary>
    /// Plain data holder for one row of C1Sales; every property is a bare get/set over its field.
    /// </summary>
    public class C1Sales
    {
        /// <summary>
        /// Unset fields keep the language defaults: 0 for ints and decimals, DateTime.MinValue for
        /// the three dates and null for the strings.
        /// </summary>
        int id;
        DateTime slsrecdate;
        /// <summary>
        /// custid is a bare int key; no customer object is loaded or checked here.
        /// </summary>
        int custid;
        DateTime slsdate;
        string slspaymethod;
        /// <summary>
        /// The four totals and slsmanueldiscount are separate decimals; none is summed or derived
        /// from another in this class.
        /// </summary>
        decimal slsttlamount;
        decimal slsttlkdv;
        decimal slsttldiscount;
        decimal slsttlgeneralamount;
        string slsinvoiceno;
        string slsdetail;
        string slsinctype;
        /// <summary>
        /// slscreditday and slscreditdate are stored independently, so no date is worked out from
        /// the day count here.
        /// </summary>
        int slscreditday;
        decimal slscreditcashamount;
        int slschequebillid;
        string slsrecperson;
        /// <summary>
        /// As a non-nullable DateTime, slscreditdate always holds some date, DateTime.MinValue if
        /// never set, even for a sale with no credit.
        /// </summary>
        DateTime slscreditdate;
        /// <summary>
        /// slscreditpayed, slsdeleted and slscashpaymentinstallment are strings rather than bools,
        /// so whatever text the row holds is kept unchanged.
        /// </summary>
        string slscreditpayed;
        string slsdeleted;
        string slscashpaymentinstallment;
        decimal slsmanueldiscount;

        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        public DateTime SlsRecDate
        {
            get { return slsrecdate; }
            set { slsrecdate = value; }
        }

        public int CustID
        {
            get { return custid; }
            set { custid = value; }
        }

        public DateTime SlsDate
        {
            get { return slsdate; }
            set { slsdate = value; }
        }

        public string SlsPayMethod
        {
            get { return slspaymethod; }
            set { slspaymethod = value; }
        }

        public decimal SlsTTLAmount
        {
            get { return slsttlamount; }
            set { slsttlamount = value; }
        }

        public decimal SlsTTLKDV
        {
            get { return slsttlkdv; }
            set { slsttlkdv = value; }
        }

        public decimal SlsTTLDiscount
        {
            get { return slsttldiscount; }
            set { slsttldiscount = value; }
        }

        public decimal SlsTTLGeneralAmount
        {
            get { return slsttlgeneralamount; }
            set { slsttlgeneralamount = value; }
        }

        public string SlsInvoiceNo
        {
            get { return slsinvoiceno; }
            set { slsinvoiceno = value; }
        }

        public string SlsDetail
        {
            get { return slsdetail; }
            set { slsdetail = value; }
        }

        public string SlsIncType
        {
            get { return slsinctype; }
            set { slsinctype = value; }
        }

        public int SlsCreditDay
        {
            get { return slscreditday; }
            set { slscreditday = value; }
        }

        public decimal SlsCreditCashAmount
        {
            get { return slscreditcashamount; }
            set { slscreditcashamount = value; }
        }

        public int SlsChequebillID
        {
            get { return slschequebillid; }
            set { slschequebillid = value; }
        }

        public string SlsRecPerson
        {
            get { return slsrecperson; }
            set { slsrecperson = value; }
        }

        public DateTime SlsCreditDate
        {
            get { return slscreditdate; }
            set { slscreditdate = value; }
        }

        public string SlsCreditPayed
        {
            get { return slscreditpayed; }
            set { slscreditpayed = value; }
        }

        public string SlsDeleted
        {
            get { return slsdeleted; }
            set { slsdeleted = value; }
        }

        public string SlsCashPaymentInstallment
        {
            get { return slscashpaymentinstallment; }
            set { slscashpaymentinstallment = value; }
        }

        public decimal SlsManuelDiscount
        {
            get { return slsmanueldiscount; }
            set { slsmanueldiscount = value; }
        }
    }
}
