// Stand-in for DevExpress.Xpf.LayoutControl: layout panels on StackPanel.
using System.Windows.Controls;

namespace DevExpress.Xpf.LayoutControl
{
    public class LayoutGroup : StackPanel
    {
    }

    public class LayoutControl : LayoutGroup
    {
    }
}
