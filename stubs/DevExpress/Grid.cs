// Stand-in for DevExpress.Xpf.Grid: the look-up editor on ComboBox.
using System.Windows.Controls;

namespace DevExpress.Xpf.Grid
{
    public class LookUpEdit : ComboBox
    {
    }
}
