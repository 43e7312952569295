/*
 * Pairs a display title with a SystemVariables value for list binding.
 */
using DevExpress.Mvvm;

using SelectDesktop.Tools;

namespace SelectDesktop.ViewModels
{
    public class SystemVariableListItem : BindableBase
    {
        public string Title { get; set; }
        public SystemVariables Variable { get; set; }
    }
}
