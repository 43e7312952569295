using System;

namespace AccountingProject.Entity
{
    /// <summary>
    /// Plain data holder for one row of C1SalesPayment; every property is a bare get/set over its field.
    /// </summary>
    public class C1SalesPayment
    {
        int id;
        DateTime slspayrecdate;
        string slspayname;
        string slspaydetail;
        string menutype;

        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        public DateTime SlsPayRecDate
        {
            get { return slspayrecdate; }
            set { slspayrecdate = value; }
        }

        public string SlsPayName
        {
            get { return slspayname; }
            set { slspayname = value; }
        }

        public string SlsPayDetail
        {
            get { return slspaydetail; }
            set { slspaydetail = value; }
        }

        public string MenuType
        {
            get { return menutype; }
            set { menutype = value; }
        }
    }
}
