/*
 * Carries one cash entry: record and invoice dates, customer code and name, amount, type and
 * detail text, invoice number, a deletion marker and date, two bool flags and two text fields.
 * Every property is a direct pass-through to its private field with no validation.
 */
using System;

namespace AccountingProject.Entity
{
    public class C1Cashiering
    {
        private int _ID;
        /// <summary>
        /// Unset DateTime fields hold DateTime.MinValue rather than null.
        /// </summary>
        private DateTime _cashRecDate;
        private DateTime _cashInvoiceDate;
        private string _cashCstCode;
        private string _cashCstName;
        private decimal _cashAmount;
        private string _cashExpType;
        private string _cashDetails;
        private string _cashInvoiceNo;
        /// <summary>
        /// CashDel is an int while CashDelDate is a string, and the two are set independently;
        /// nothing here ties a nonzero CashDel to a filled date.
        /// </summary>
        private int _cashDel;
        private string _cashDelDate;
        /// <summary>
        /// Both bools start as false on a new instance, so an unset flag cannot be told apart from
        /// an explicit false.
        /// </summary>
        private bool _cashEnter;
        private bool _cashSalesBuy;
        private string _cashPaymentInstallment;
        private string _cashPayType;

        public int ID { get { return _ID; } set { _ID = value; } }
        public DateTime CashRecDate { get { return _cashRecDate; } set { _cashRecDate = value; } }
        public DateTime CashInvoiceDate { get { return _cashInvoiceDate; } set { _cashInvoiceDate = value; } }
        public string CashCstCode { get { return _cashCstCode; } set { _cashCstCode = value; } }
        public string CashCstName { get { return _cashCstName; } set { _cashCstName = value; } }
        public decimal CashAmount { get { return _cashAmount; } set { _cashAmount = value; } }
        public string CashExpType { get { return _cashExpType; } set { _cashExpType = value; } }
        public string CashDetails { get { return _cashDetails; } set { _cashDetails = value; } }
        public string CashInvoiceNo { get { return _cashInvoiceNo; } set { _cashInvoiceNo = value; } }
        public int CashDel { get { return _cashDel; } set { _cashDel = value; } }
        public string CashDelDate { get { return _cashDelDate; } set { _cashDelDate = value; } }
        public bool CashEnter { get { return _cashEnter; } set { _cashEnter = value; } }
        public bool CashSalesBuy { get { return _cashSalesBuy; } set { _cashSalesBuy = value; } }
        public string CashPaymentInstallment { get { return _cashPaymentInstallment; } set { _cashPaymentInstallment = value; } }
        public string CashPayType { get { return _cashPayType; } set { _cashPayType = value; } }
    }
}
