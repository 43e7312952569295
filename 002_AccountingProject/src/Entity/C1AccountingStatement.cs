/*
 * Carries one statement line for a customer: record and payment dates, period, amount, balance,
 * note and two text type fields. Properties are plain pass-throughs to private fields with no
 * checks.
 */
using System;

namespace AccountingProject.Entity
{
    public class C1AccountingStatement
    {
        private int _ID;
        private int _accCustID;
        private DateTime _accRecDate;
        private string _accPaymentPeriod;
        private DateTime _accPaymentDate;
        private decimal _accAmount;
        /// <summary>
        /// Stored as given and never derived from AccAmount here; nothing keeps the two in step, so
        /// code that changes one must set the other.
        /// </summary>
        private decimal _accBalanceAmount;
        private string _accPaymentNote;
        private string _accCashPaymentInstallment;
        /// <summary>
        /// Free text with no fixed set of values enforced; an unset instance returns null.
        /// </summary>
        private string _accSttExIncType;

        public int ID { get { return _ID; } set { _ID = value; } }
        public int AccCustID { get { return _accCustID; } set { _accCustID = value; } }
        public DateTime AccRecDate { get { return _accRecDate; } set { _accRecDate = value; } }
        public string AccPaymentPeriod { get { return _accPaymentPeriod; } set { _accPaymentPeriod = value; } }
        public DateTime AccPaymentDate { get { return _accPaymentDate; } set { _accPaymentDate = value; } }
        public decimal AccAmount { get { return _accAmount; } set { _accAmount = value; } }
        public decimal AccBalanceAmount { get { return _accBalanceAmount; } set { _accBalanceAmount = value; } }
        public string AccPaymentNote { get { return _accPaymentNote; } set { _accPaymentNote = value; } }
        public string AccCashPaymentInstallment { get { return _accCashPaymentInstallment; } set { _accCashPaymentInstallment = value; } }
        public string AccSttExIncType { get { return _accSttExIncType; } set { _accSttExIncType = value; } }
    }
}
