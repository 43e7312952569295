/*
 * Pairs a sound-data application code with its display name; the constructor sets both, and they
 * remain writable.
 */
namespace SelectBusiness.ViewModels
{
    public class SoundDataApplicationViewModel : ViewModelBase    
    {
        public SoundDataApplicationViewModel(int appliCode, string name)
        {
            ApplicationCode = appliCode;
            DisplayName = name;
        }

        public int ApplicationCode { get; set; }
        public string DisplayName { get; set; }
    }
}
