/*
 * Holds one line pairing a record ID and a product ID with a count and four amounts; properties
 * simply read and write their private fields.
 */
namespace AccountingProject.Entity
{
    public class C1BuyingProductsRelation
    {
        private int _ID;
        private int _bygPrdctSID;
        private int _bygPrdctPID;
        private int _bygPrdctPCount;
        private decimal _pRDCTAMONT;
        private decimal _pRDCTKDV;
        private decimal _pRDCTDISC;
        /// <summary>
        /// Stored, not computed: changing BygPrdctPCount, PRDCTAMONT, PRDCTKDV or PRDCTDISC does
        /// not update PRDCTTOTALAMONT, so code that edits a line must set it as well.
        /// </summary>
        private decimal _pRDCTTOTALAMONT;

        public int ID { get { return _ID; } set { _ID = value; } }
        public int BygPrdctSID { get { return _bygPrdctSID; } set { _bygPrdctSID = value; } }
        public int BygPrdctPID { get { return _bygPrdctPID; } set { _bygPrdctPID = value; } }
        public int BygPrdctPCount { get { return _bygPrdctPCount; } set { _bygPrdctPCount = value; } }
        public decimal PRDCTAMONT { get { return _pRDCTAMONT; } set { _pRDCTAMONT = value; } }
        public decimal PRDCTKDV { get { return _pRDCTKDV; } set { _pRDCTKDV = value; } }
        public decimal PRDCTDISC { get { return _pRDCTDISC; } set { _pRDCTDISC = value; } }
        public decimal PRDCTTOTALAMONT { get { return _pRDCTTOTALAMONT; } set { _pRDCTTOTALAMONT = value; } }
    }
}
