using System.Windows.Documents;
using DevExpress.Mvvm;

namespace SelectDesktop.ViewModels
{
    /// <summary>
    /// What an InfoWindow shows: its title and its document.
    /// </summary>
    public class InfoViewModel : BindableBase
    {
        public string Title { get; set; }

        public FlowDocument Document { get; set; }
    }
}
