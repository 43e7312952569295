/*
 * Holds a drawing file name, which starts empty, and a 3D drawing name, which starts null.
 */
namespace SelectBusiness.ViewModels
{
    public class DrawingViewModel : ViewModelBase
    {
        public string DrawingFile { get; set; }
        public string Drawing3dName { get; set; }

        public DrawingViewModel()
        {
            DrawingFile = string.Empty;
            Drawing3dName = null;
        }
    }
}
