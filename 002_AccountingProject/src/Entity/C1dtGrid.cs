/*
 * Holds one row of product data: a row ID and a product ID, code, name, price, KDV, discount,
 * count and total, plus three further decimal amounts, all through plain get/set properties.
 * Nothing is calculated. PRDCTTOTALAMONT holds only what a caller stores, so it matches PRDCTAMONT
 * and PRDCTCOUNT only if the caller keeps it so.
 */
namespace AccountingProject.Entity
{
    public class C1dtGrid
    {
        private int dtId;
        private int prodId;
        private string prodCode;
        private string prodName;
        private decimal prodPrice;
        private decimal prodKDV;
        private decimal prodDiscount;
        /// <summary>
        /// The count is an int while the amounts are decimal. C# converts the int implicitly when
        /// the two are multiplied, and decimal avoids binary floating-point rounding on money
        /// values.
        /// </summary>
        private int prodCount;
        private decimal prodTotalPrice;
        private decimal prodPriceKDV;
        private decimal prodDiscountKDV;
        private decimal prodTotalPriceKDV;

        public int DTID
        {
            get => dtId;
            set => dtId = value;
        }

        public int PRDCTID
        {
            get => prodId;
            set => prodId = value;
        }

        public string PRDCTCODE
        {
            get => prodCode;
            set => prodCode = value;
        }

        public string PRDCTNAME
        {
            get => prodName;
            set => prodName = value;
        }

        public decimal PRDCTAMONT
        {
            get => prodPrice;
            set => prodPrice = value;
        }

        public decimal PRDCTKDV
        {
            get => prodKDV;
            set => prodKDV = value;
        }

        public decimal PRDCTDISC
        {
            get => prodDiscount;
            set => prodDiscount = value;
        }

        public int PRDCTCOUNT
        {
            get => prodCount;
            set => prodCount = value;
        }

        public decimal PRDCTTOTALAMONT
        {
            get => prodTotalPrice;
            set => prodTotalPrice = value;
        }

        public decimal PRDCTAMONT2
        {
            get => prodPriceKDV;
            set => prodPriceKDV = value;
        }

        public decimal PRDCTKDV2
        {
            get => prodDiscountKDV;
            set => prodDiscountKDV = value;
        }

        public decimal PRDCTDISC2
        {
            get => prodTotalPriceKDV;
            set => prodTotalPriceKDV = value;
        }
    }
}
