/*
 * Holds one company bank account: account number, bank and branch names, branch code, IBAN and a
 * default marker, each property a plain pass-through to its field.
 */
namespace AccountingProject.Entity
{
    public class C1CompanyBank
    {
        private int _ID;
        private string _cmpAccountNo;
        private string _cmpBankName;
        private string _cmpBranchName;
        private string _cmpBranchCode;
        private string _cmpIban;
        /// <summary>
        /// A string, not a bool; nothing here keeps only one account marked as default, so that
        /// rule rests with the code that saves these records.
        /// </summary>
        private string _isDefBank;

        public int ID { get { return _ID; } set { _ID = value; } }
        public string CmpAccountNo { get { return _cmpAccountNo; } set { _cmpAccountNo = value; } }
        public string CmpBankName { get { return _cmpBankName; } set { _cmpBankName = value; } }
        public string CmpBranchName { get { return _cmpBranchName; } set { _cmpBranchName = value; } }
        public string CmpBranchCode { get { return _cmpBranchCode; } set { _cmpBranchCode = value; } }
        public string CmpIban { get { return _cmpIban; } set { _cmpIban = value; } }
        public string IsDefBank { get { return _isDefBank; } set { _isDefBank = value; } }
    }
}
