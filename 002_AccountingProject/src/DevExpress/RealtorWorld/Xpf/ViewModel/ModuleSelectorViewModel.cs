/*
 * View model for the module selector, with an empty constructor and no members of its own beyond
 * what ViewModel provides.
 */
using DevExpress.Mvvm;
using System.Windows.Forms;
using System.Windows;
using DevExpress.Xpf.Core;
namespace DevExpress.RealtorWorld.Xpf.ViewModel {
    public sealed class ModuleSelectorViewModel : ViewModel {        
        public ModuleSelectorViewModel() { }
    }
}
