using System.Windows.Controls;

namespace DevExpress.RealtorWorld.Xpf.View {
    /// <summary>
    /// The home page that MainViewModel opens in the main window's frame.
    /// </summary>
    public partial class ModuleSelectorView : UserControl {
        public ModuleSelectorView() {
            InitializeComponent();
        }
    }
}
