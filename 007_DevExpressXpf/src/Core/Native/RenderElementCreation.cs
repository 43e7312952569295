/*
 * Stands in for a content presenter: the factory builds no framework element itself, and its
 * context reports the Chrome host's real child as its control, looked up on every read.
 */
#region Using
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using DevExpress.Internal;
using DevExpress.Mvvm.UI;
using DevExpress.Utils;
using DevExpress.Xpf.Printing;
using DevExpress.XtraPrinting;
using DevExpress.Xpf.Utils.Themes;
using DevExpress.Xpf.Internal;
using DevExpress.Xpf.Bars.Native;
using ResourceRoot = DevExpress.Xpf.Core.Themes.ControlsDevExpressXamlThemeResourceRoot;
#endregion

namespace DevExpress.Xpf.Core.Native {
    public class RenderContentPresenterStub : RenderControlBase {
        protected override FrameworkRenderElementContext CreateContextInstance() {
            return new RenderContentPresenterStubContext(this);
        }
        protected override FrameworkElement CreateFrameworkElement(FrameworkRenderElementContext context) {
            return null;
        }
    }
    public class RenderContentPresenterStubContext : RenderControlBaseContext {
        public override FrameworkElement Control {
            get {
                return GetControl();
            }
            // Assignments are discarded, so Control always reflects the host's current real child.
            internal set {}
        }
        FrameworkElement GetControl() {
            // The explicit cast requires the parent to be a Chrome, otherwise InvalidCastException
            // is thrown; a real child that is not a FrameworkElement yields null.
            Chrome chromeHost = (Chrome)ElementHost.Parent;
            return chromeHost.RealChild as FrameworkElement;
        }
        public override bool AttachToRoot { get { return false; } }
        public RenderContentPresenterStubContext(RenderContentPresenterStub factory) : base(factory) {
        }
    }
}
