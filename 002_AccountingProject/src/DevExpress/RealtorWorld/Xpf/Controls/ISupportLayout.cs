/*
 * Declares read-only access to three sizes an implementing element reports for layout.
 */
using System.Windows;

namespace DevExpress.RealtorWorld.Xpf.Controls {
    public interface ISupportLayout {
        Size DesiredSize { get; }
        Size PerfectSize { get; }
        Size RenderSize { get; }
   }
}
