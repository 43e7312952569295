/*
 * Holds one customer's code, names, contact lines, authorised person, address, tax data, discount,
 * image name and group link as a mutable record. Every property passes straight through to its
 * private field with no validation, so unset strings read as null and the two ints read as 0. The
 * object carries no behaviour; filling it, saving it and loading it are left to whatever code
 * assigns the properties.
 */
namespace AccountingProject.Entity
{
    public class C1Customers
    {
        private int id;
        private string custCode;
        private string custTitle;
        private string custName;
        private string custTel;
        private string custFax;
        private string custMail;
        private string custGsm;
        private string custAuthPerson;
        private string custAuthPersonGSM;
        private string custAdress;
        private string custTaxOffice;
        private string custTaxNo;
        /// <summary>
        /// The discount is held as text, not a number, so a caller must parse it before doing any
        /// arithmetic. An empty string or a non-numeric entry is accepted here without complaint.
        /// </summary>
        private string custDiscount;
        private string custImgName;
        /// <summary>
        /// The group is stored as a plain int; an unset group reads as 0, and nothing here checks
        /// the value against any existing group ID.
        /// </summary>
        private int custGroupID;

        public int ID
        {
            get => id;
            set => id = value;
        }

        public string CustCode
        {
            get => custCode;
            set => custCode = value;
        }

        public string CustTitle
        {
            get => custTitle;
            set => custTitle = value;
        }

        public string CustName
        {
            get => custName;
            set => custName = value;
        }

        public string CustTel
        {
            get => custTel;
            set => custTel = value;
        }

        public string CustFax
        {
            get => custFax;
            set => custFax = value;
        }

        public string CustMail
        {
            get => custMail;
            set => custMail = value;
        }

        public string CustGsm
        {
            get => custGsm;
            set => custGsm = value;
        }

        public string CustAuthPerson
        {
            get => custAuthPerson;
            set => custAuthPerson = value;
        }

        public string CustAuthPersonGSM
        {
            get => custAuthPersonGSM;
            set => custAuthPersonGSM = value;
        }

        public string CustAdress
        {
            get => custAdress;
            set => custAdress = value;
        }

        public string CustTaxOffice
        {
            get => custTaxOffice;
            set => custTaxOffice = value;
        }

        public string CustTaxNo
        {
            get => custTaxNo;
            set => custTaxNo = value;
        }

        public string CustDiscount
        {
            get => custDiscount;
            set => custDiscount = value;
        }

        public string CustImgName
        {
            get => custImgName;
            set => custImgName = value;
        }

        public int CustGroupID
        {
            get => custGroupID;
            set => custGroupID = value;
        }
    }
}
