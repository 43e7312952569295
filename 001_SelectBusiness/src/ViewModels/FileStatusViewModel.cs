/*
 * View model pairing a data file name with its status text.
 */
using SelectBusiness.SelectObjects;

namespace SelectBusiness.ViewModels
{
    public class FileStatusViewModel : ViewModelBase
    {
        public string DataFile { get; set; }

        public string Status { get; set; }
    }
}
