/*
 * Main view model: once its view has loaded, it runs the base load handling and then navigates to
 * "ModuleSelectorView".
 */
using DevExpress.Mvvm;
using System.Windows.Forms;
using System.Windows;
using DevExpress.Xpf.Core;
namespace DevExpress.RealtorWorld.Xpf.ViewModel {
    public sealed class MainViewModel : ViewModel {
        protected override void OnViewLoaded() {
            base.OnViewLoaded();
            // Base handling runs first, and only then does navigation move to the module selector.
            Navigate("ModuleSelectorView");
        }
    }
        
}
