/*
 * Holds one product row with the same members as C1dtGrid: row and product IDs, code, name, price,
 * KDV, discount, count, total and three more decimals, all as pass-through properties. It shares
 * no base type or interface with C1dtGrid, so the two cannot be used interchangeably. Any change
 * to one shape has to be copied into the other by hand.
 */
namespace AccountingProject.Entity
{
    public class C1dtGridBuy
    {
        private int dtId;
        private int prodId;
        private string prodCode;
        private string prodName;
        private decimal prodPrice;
        private decimal prodKDV;
        private decimal prodDiscount;
        /// <summary>
        /// PRDCTCOUNT defaults to 0 when a row is created without it. A total that a caller derives
        /// as count times price, say 12.50 times 0, is then 0 until the count is set.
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
