/*
 * Holds one income type record: an ID, an IncUpperID int, a name and a detail text, each stored
 * unchanged through its property. IncUpperID defaults to 0 and is never checked against any other
 * record's ID.
 */
namespace AccountingProject.Entity
{
    public class C1IncomeType
    {
        private int id;
        private int incUpperId;
        private string incName;
        private string incDetail;

        public int ID
        {
            get => id;
            set => id = value;
        }

        public int IncUpperID
        {
            get => incUpperId;
            set => incUpperId = value;
        }

        public string IncName
        {
            get => incName;
            set => incName = value;
        }

        public string IncDetail
        {
            get => incDetail;
            set => incDetail = value;
        }
    }
}
