/*
 * Holds a single person record with an ID, a name and a detail text; the properties store and
 * return values unchanged, and unset strings read as null.
 */
namespace AccountingProject.Entity
{
    public class C1Personel
    {
        private int id;
        private string prsName;
        private string prsDetail;

        public int ID
        {
            get => id;
            set => id = value;
        }

        public string PrsName
        {
            get => prsName;
            set => prsName = value;
        }

        public string PrsDetail
        {
            get => prsDetail;
            set => prsDetail = value;
        }
    }
}
