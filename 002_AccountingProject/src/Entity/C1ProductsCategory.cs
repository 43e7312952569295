using System;

namespace AccountingProject.Entity
{
    /// <summary>
    /// Plain data holder for one row of C1ProductsCategory; every property is a bare get/set over its field.
    /// </summary>
    public class C1ProductsCategory
    {
        int id;
        int prdctctgupperid;
        string prdctctgname;
        string prdctctgdetail;

        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        public int PrdctCtgUpperID
        {
            get { return prdctctgupperid; }
            set { prdctctgupperid = value; }
        }

        public string PrdctCtgName
        {
            get { return prdctctgname; }
            set { prdctctgname = value; }
        }

        public string PrdctCtgDetail
        {
            get { return prdctctgdetail; }
            set { prdctctgdetail = value; }
        }
    }
}
