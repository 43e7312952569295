/*
 * Carries one payment record as a mutable object: customer and sales IDs, invoice data, payment
 * period and span, payment date, total amount, a note and two string flags. Every property reads
 * and writes its private field without checks, so nothing stops a negative span or amount.
 */
using System;

namespace AccountingProject.Entity
{
    public class C1AccountingPayments
    {
        private int _ID;
        private int _accCustID;
        private int _accSlsID;
        /// <summary>
        /// DateTime fields left unset hold DateTime.MinValue, not null, so code that must tell a
        /// missing date from a real one has to test for that value.
        /// </summary>
        private DateTime _accRecDate;
        private DateTime _accInvoiceDate;
        private string _accInvoiceNo;
        private string _accPaymentPeriod;
        private int _accPaymentSpan;
        private DateTime _accPaymentDate;
        private decimal _accTotalAmount;
        private string _accPaymentNote;
        private string _accPaymentDeleted;
        private string _accCashPaymentInstallment;

        public int ID { get { return _ID; } set { _ID = value; } }
        public int AccCustID { get { return _accCustID; } set { _accCustID = value; } }
        public int AccSlsID { get { return _accSlsID; } set { _accSlsID = value; } }
        public DateTime AccRecDate { get { return _accRecDate; } set { _accRecDate = value; } }
        public DateTime AccInvoiceDate { get { return _accInvoiceDate; } set { _accInvoiceDate = value; } }
        public string AccInvoiceNo { get { return _accInvoiceNo; } set { _accInvoiceNo = value; } }
        public string AccPaymentPeriod { get { return _accPaymentPeriod; } set { _accPaymentPeriod = value; } }
        public int AccPaymentSpan { get { return _accPaymentSpan; } set { _accPaymentSpan = value; } }
        public DateTime AccPaymentDate { get { return _accPaymentDate; } set { _accPaymentDate = value; } }
        public decimal AccTotalAmount { get { return _accTotalAmount; } set { _accTotalAmount = value; } }
        public string AccPaymentNote { get { return _accPaymentNote; } set { _accPaymentNote = value; } }
        /// <summary>
        /// Kept as a string, not a bool, so any text, including null, is accepted.
        /// </summary>
        public string AccPaymentDeleted { get { return _accPaymentDeleted; } set { _accPaymentDeleted = value; } }
        public string AccCashPaymentInstallment { get { return _accCashPaymentInstallment; } set { _accCashPaymentInstallment = value; } }
    }
}
