/*
 * Holds one KDV rate entry as an int ID plus a rate and a detail, both stored as strings. The rate
 * must therefore be parsed by the caller before it can be used in any calculation.
 */
namespace AccountingProject.Entity
{
    public class C1KDVRate
    {
        private int id;
        private string kdvRate;
        private string kdvDetail;

        public int ID
        {
            get => id;
            set => id = value;
        }

        public string KdvRate
        {
            get => kdvRate;
            set => kdvRate = value;
        }

        public string KdvDetail
        {
            get => kdvDetail;
            set => kdvDetail = value;
        }
    }
}
