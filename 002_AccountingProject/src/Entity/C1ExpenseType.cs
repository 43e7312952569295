/*
 * Holds one expense type record: an ID, an ExUpperID int, a name and a detail text, each stored
 * unchanged through its property. ExUpperID defaults to 0 and is never checked against another
 * record's ID.
 */
namespace AccountingProject.Entity
{
    public class C1ExpenseType
    {
        private int id;
        private int exUpperId;
        private string exName;
        private string exDetail;

        public int ID
        {
            get => id;
            set => id = value;
        }

        public int ExUpperID
        {
            get => exUpperId;
            set => exUpperId = value;
        }

        public string ExName
        {
            get => exName;
            set => exName = value;
        }

        public string ExDetail
        {
            get => exDetail;
            set => exDetail = value;
        }
    }
}
