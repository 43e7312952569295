/*
 * Holds one discount entry: an int ID, a customer group name, a discount name and a detail text,
 * all as unchecked pass-through properties. The group is referenced by a name string rather than
 * by an ID, and unset strings read as null.
 */
namespace AccountingProject.Entity
{
    public class C1DiscountRate
    {
        private int id;
        private string cstGroupName;
        private string discName;
        private string discDetail;

        public int ID
        {
            get => id;
            set => id = value;
        }

        public string CstGroupName
        {
            get => cstGroupName;
            set => cstGroupName = value;
        }

        public string DiscName
        {
            get => discName;
            set => discName = value;
        }

        public string DiscDetail
        {
            get => discDetail;
            set => discDetail = value;
        }
    }
}
