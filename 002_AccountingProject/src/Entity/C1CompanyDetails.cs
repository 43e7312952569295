/*
 * Holds one company's identity, contact, tax and bank details as a plain mutable record. Each
 * private field is exposed through a public property whose getter returns it and whose setter
 * stores the given value unchanged. No member validates, trims or formats anything, so callers may
 * fill and read the object in any order. A string that is never set reads as null, and the ID
 * reads as 0.
 */
namespace AccountingProject.Entity
{
    public class C1CompanyDetails
    {
        private int id;
        /// <summary>
        /// The record date is kept as free text rather than a date type, so any string, including
        /// an empty one, is accepted and no parsing or range check happens here.
        /// </summary>
        private string cmpRecDate;
        private string cmpPrintTitle;
        private string cmpName;
        private string cmpTitle;
        private string cmpAdress;
        private string cmpTel1;
        private string cmpTel2;
        private string cmpFax;
        private string cmpMail;
        private string cmpWebSite;
        private string cmpTaxOffice;
        private string cmpTaxNo;
        private string cmpAccountNo;
        private string cmpBankName;
        private string cmpBranchName;
        private string cmpBranchCode;
        /// <summary>
        /// Like the other bank fields, the IBAN is stored verbatim; this class checks neither its
        /// length nor its checksum.
        /// </summary>
        private string cmpIban;
        /// <summary>
        /// Only a string is held for the image, not image data; what that text refers to is decided
        /// by the code that reads it.
        /// </summary>
        private string cmpImg;

        public int ID
        {
            get => id;
            set => id = value;
        }

        public string CmpRecDate
        {
            get => cmpRecDate;
            set => cmpRecDate = value;
        }

        public string CmpPrintTitle
        {
            get => cmpPrintTitle;
            set => cmpPrintTitle = value;
        }

        public string CmpName
        {
            get => cmpName;
            set => cmpName = value;
        }

        public string CmpTitle
        {
            get => cmpTitle;
            set => cmpTitle = value;
        }

        public string CmpAdress
        {
            get => cmpAdress;
            set => cmpAdress = value;
        }

        public string CmpTel1
        {
            get => cmpTel1;
            set => cmpTel1 = value;
        }

        public string CmpTel2
        {
            get => cmpTel2;
            set => cmpTel2 = value;
        }

        public string CmpFax
        {
            get => cmpFax;
            set => cmpFax = value;
        }

        public string CmpMail
        {
            get => cmpMail;
            set => cmpMail = value;
        }

        public string CmpWebSite
        {
            get => cmpWebSite;
            set => cmpWebSite = value;
        }

        public string CmpTaxOffice
        {
            get => cmpTaxOffice;
            set => cmpTaxOffice = value;
        }

        public string CmpTaxNo
        {
            get => cmpTaxNo;
            set => cmpTaxNo = value;
        }

        public string CmpAccountNo
        {
            get => cmpAccountNo;
            set => cmpAccountNo = value;
        }

        public string CmpBankName
        {
            get => cmpBankName;
            set => cmpBankName = value;
        }

        public string CmpBranchName
        {
            get => cmpBranchName;
            set => cmpBranchName = value;
        }

        public string CmpBranchCode
        {
            get => cmpBranchCode;
            set => cmpBranchCode = value;
        }

        public string CmpIban
        {
            get => cmpIban;
            set => cmpIban = value;
        }

        public string CmpImg
        {
            get => cmpImg;
            set => cmpImg = value;
        }
    }
}
