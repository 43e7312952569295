/*
 * Carries one installment record as a mutable holder: customer and sales IDs, installment count
 * and amounts, next count and amount, and a text field. Each property reads and writes its private
 * field without checks, so unset numbers stay 0 and the string stays null.
 */
namespace AccountingProject.Entity
{
    public class C1AccountingInstallment
    {
        private int _ID;
        private int _accCustID;
        private int _accSlsID;
        private int _accInsCount;
        private decimal _accInsAmount;
        private decimal _accInsAmountLast;
        /// <summary>
        /// The backing fields for AccInsNextCount and AccInsAmountNext are spelled with a dotted
        /// capital İ, unlike their properties, so a text search on the property name will not find
        /// them.
        /// </summary>
        private int _accİnsNextCount;
        private decimal _accİnsAmountNext;
        private string _accInsCashPaymentInstallment;

        public int ID { get { return _ID; } set { _ID = value; } }
        public int AccCustID { get { return _accCustID; } set { _accCustID = value; } }
        public int AccSlsID { get { return _accSlsID; } set { _accSlsID = value; } }
        public int AccInsCount { get { return _accInsCount; } set { _accInsCount = value; } }
        public decimal AccInsAmount { get { return _accInsAmount; } set { _accInsAmount = value; } }
        public decimal AccInsAmountLast { get { return _accInsAmountLast; } set { _accInsAmountLast = value; } }
        public int AccInsNextCount { get { return _accİnsNextCount; } set { _accİnsNextCount = value; } }
        public decimal AccInsAmountNext { get { return _accİnsAmountNext; } set { _accİnsAmountNext = value; } }
        public string AccInsCashPaymentInstallment { get { return _accInsCashPaymentInstallment; } set { _accInsCashPaymentInstallment = value; } }
    }
}
