/*
 * Holds one image download path with an ID and a record date, the date kept as plain text rather
 * than a DateTime.
 */
namespace AccountingProject.Entity
{
    public class AccountingWebDownloadImages
    {
        private int _id;
        private string _imgDownloadPath;
        private string _recordDate;

        public int ID { get { return _id; } set { _id = value; } }
        public string ImgDownloadPath { get { return _imgDownloadPath; } set { _imgDownloadPath = value; } }
        public string RecordDate { get { return _recordDate; } set { _recordDate = value; } }
    }
}
