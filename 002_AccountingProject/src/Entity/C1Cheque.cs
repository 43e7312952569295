/*
 * Carries one cheque record with its bank, branch, account and IBAN details, amount, two dates,
 * several party text fields, three endorsement slots, a file path and status strings. Each
 * property reads and writes its own private field directly, with no checks and no values derived
 * from others, so an instance is a mutable holder filled and read elsewhere.
 */
using System;

namespace AccountingProject.Entity
{
    public class C1Cheque
    {
        private int _ID;
        private DateTime _chqRecDate;
        /// <summary>
        /// Type code kept as free text; no set of allowed values is enforced here.
        /// </summary>
        private string _cVType;
        private string _chqCustomerName;
        private string _cVNo;
        /// <summary>
        /// Bank and branch each have a separate code and name; setting a code does not look up or
        /// change the matching name, so callers must set both.
        /// </summary>
        private string _chqBankCode;
        private string _chqBankName;
        private string _chqBranchCode;
        private string _chqBranchName;
        private string _chqAccountNo;
        private string _chqIban;
        /// <summary>
        /// Decimal keeps the amount exact; no sign or range check is made.
        /// </summary>
        private decimal _cVAmount;
        /// <summary>
        /// DateTime fields left unset hold DateTime.MinValue, so a missing date reads as year 1
        /// rather than null.
        /// </summary>
        private DateTime _cVVadeTarih;
        private string _chqKesideYeri;
        private string _chqKesideci;
        private DateTime _cVVerilisTarih;
        private string _chqTeslimAlan;
        private string _chqCekUzYazanAd;
        private string _chqDetail;
        private string _chqState;
        /// <summary>
        /// Three fixed slots rather than a list: a fourth value has no place, and unused slots stay
        /// null.
        /// </summary>
        private string _chqCiro1;
        private string _chqCiro2;
        private string _chqCiro3;
        private string _chqPath;
        /// <summary>
        /// Status values are strings, not bools, so any text or null is accepted and comparisons
        /// depend on exact spelling.
        /// </summary>
        private string _cVIsPayed;
        private string _chqIsOk;
        public int ID { get { return _ID; } set { _ID = value; } }
        public DateTime ChqRecDate { get { return _chqRecDate; } set { _chqRecDate = value; } }
        public string CVType { get { return _cVType; } set { _cVType = value; } }
        public string ChqCustomerName { get { return _chqCustomerName; } set { _chqCustomerName = value; } }
        public string CVNo { get { return _cVNo; } set { _cVNo = value; } }
        public string ChqBankCode { get { return _chqBankCode; } set { _chqBankCode = value; } }
        public string ChqBankName { get { return _chqBankName; } set { _chqBankName = value; } }
        public string ChqBranchCode { get { return _chqBranchCode; } set { _chqBranchCode = value; } }
        public string ChqBranchName { get { return _chqBranchName; } set { _chqBranchName = value; } }
        public string ChqAccountNo { get { return _chqAccountNo; } set { _chqAccountNo = value; } }
        public string ChqIban { get { return _chqIban; } set { _chqIban = value; } }
        public decimal CVAmount { get { return _cVAmount; } set { _cVAmount = value; } }
        public DateTime CVVadeTarih { get { return _cVVadeTarih; } set { _cVVadeTarih = value; } }
        public string ChqKesideYeri { get { return _chqKesideYeri; } set { _chqKesideYeri = value; } }
        public string ChqKesideci { get { return _chqKesideci; } set { _chqKesideci = value; } }
        public DateTime CVVerilisTarih { get { return _cVVerilisTarih; } set { _cVVerilisTarih = value; } }
        public string ChqTeslimAlan { get { return _chqTeslimAlan; } set { _chqTeslimAlan = value; } }
        public string ChqCekUzYazanAd { get { return _chqCekUzYazanAd; } set { _chqCekUzYazanAd = value; } }
        public string ChqDetail { get { return _chqDetail; } set { _chqDetail = value; } }
        public string ChqState { get { return _chqState; } set { _chqState = value; } }
        public string ChqCiro1 { get { return _chqCiro1; } set { _chqCiro1 = value; } }
        public string ChqCiro2 { get { return _chqCiro2; } set { _chqCiro2 = value; } }
        public string ChqCiro3 { get { return _chqCiro3; } set { _chqCiro3 = value; } }
        public string ChqPath { get { return _chqPath; } set { _chqPath = value; } }
        public string CVIsPayed { get { return _cVIsPayed; } set { _cVIsPayed = value; } }
        public string ChqIsOk { get { return _chqIsOk; } set { _chqIsOk = value; } }
    }
}
