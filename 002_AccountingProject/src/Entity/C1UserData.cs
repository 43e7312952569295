using System;

namespace AccountingProject.Entity
{
    /// <summary>
    /// Plain data holder for one row of C1UserData; every property is a bare get/set over its field.
    /// </summary>
    public class C1UserData
    {
        int id;
        int editrow;
        string searchword;

        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        public int EditRow
        {
            get { return editrow; }
            set { editrow = value; }
        }

        public string SearchWord
        {
            get { return searchword; }
            set { searchword = value; }
        }
    }
}
