/*
 * Carries one buying record: dates, customer ID, payment method, three totals, invoice number,
 * details, a type, credit terms, a linked ID, credit amount and date, a credit flag, recorder and
 * file name. Each property reads and writes its own private field, so the object is a mutable
 * holder with no validation and no derived values.
 */
using System;

namespace AccountingProject.Entity
{
    public class C1Buying
    {
        private int _ID;
        private DateTime _bygRecDate;
        private int _custID;
        private DateTime _bygDate;
        private string _bygPayMethod;
        /// <summary>
        /// The three totals are independent fields; nothing here computes BygTTLGeneralAmount from
        /// the other two, so any relation between them holds only if the code that sets them keeps
        /// it.
        /// </summary>
        private decimal _bygTTLAmount;
        private decimal _bygTTLKDV;
        private decimal _bygTTLGeneralAmount;
        private string _bygInvoiceNo;
        private string _bygDetails;
        private string _bygExType;
        /// <summary>
        /// The credit day count and BygCreditDate are stored separately; setting one does not
        /// update the other.
        /// </summary>
        private int _bygCreditDay;
        /// <summary>
        /// A plain int with no link enforced here; 0 is the value on a new instance.
        /// </summary>
        private int _bygChequebillID;
        private decimal _bygCreditCashAmount;
        private DateTime _bygCreditDate;
        /// <summary>
        /// Kept as a string, so any text or null is accepted.
        /// </summary>
        private string _bygCreditPayed;
        private string _bygRecPerson;
        private string _bygFileName;
        private string _bygCashPaymentInstallment;

        public int ID { get { return _ID; } set { _ID = value; } }
        public DateTime BygRecDate { get { return _bygRecDate; } set { _bygRecDate = value; } }
        public int CustID { get { return _custID; } set { _custID = value; } }
        public DateTime BygDate { get { return _bygDate; } set { _bygDate = value; } }
        public string BygPayMethod { get { return _bygPayMethod; } set { _bygPayMethod = value; } }
        public decimal BygTTLAmount { get { return _bygTTLAmount; } set { _bygTTLAmount = value; } }
        public decimal BygTTLKDV { get { return _bygTTLKDV; } set { _bygTTLKDV = value; } }
        public decimal BygTTLGeneralAmount { get { return _bygTTLGeneralAmount; } set { _bygTTLGeneralAmount = value; } }
        public string BygInvoiceNo { get { return _bygInvoiceNo; } set { _bygInvoiceNo = value; } }
        public string BygDetails { get { return _bygDetails; } set { _bygDetails = value; } }
        public string BygExType { get { return _bygExType; } set { _bygExType = value; } }
        public int BygCreditDay { get { return _bygCreditDay; } set { _bygCreditDay = value; } }
        public int BygChequebillID { get { return _bygChequebillID; } set { _bygChequebillID = value; } }
        public decimal BygCreditCashAmount { get { return _bygCreditCashAmount; } set { _bygCreditCashAmount = value; } }
        public DateTime BygCreditDate { get { return _bygCreditDate; } set { _bygCreditDate = value; } }
        public string BygCreditPayed { get { return _bygCreditPayed; } set { _bygCreditPayed = value; } }
        public string BygRecPerson { get { return _bygRecPerson; } set { _bygRecPerson = value; } }
        public string BygFileName { get { return _bygFileName; } set { _bygFileName = value; } }
        public string BygCashPaymentInstallment { get { return _bygCashPaymentInstallment; } set { _bygCashPaymentInstallment = value; } }
    }
}
