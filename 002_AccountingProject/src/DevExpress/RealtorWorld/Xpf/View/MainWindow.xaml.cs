/*
 * Window whose constructor installs a custom grid localizer, then loads its XAML.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.WindowsUI;
using AccountingProject.Controls;

namespace DevExpress.RealtorWorld.Xpf.View {
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : DXWindow {
        public MainWindow() {
            // The property is static, so this affects grid text app-wide; it runs before any
            // controls load.
            DevExpress.Utils.Localization.XtraLocalizer<DevExpress.Xpf.Grid.GridControlStringId>.Active = new CustomGridLocalizer();

            InitializeComponent();  
        }
    }
}
