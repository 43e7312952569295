/*
 * Provides four shared selectors, one per spin button direction, each wrapping a lookup on
 * InplaceResourceProvider. SelectTemplate returns whatever that lookup yields for the given
 * chrome.
 */
using System;
using DevExpress.Xpf.Core.Native;

namespace DevExpress.Xpf.Editors.Internal {
    public sealed class RenderSpinButtonTemplateSelector : RenderTemplateSelector {
        public static readonly RenderSpinButtonTemplateSelector Left;
        public static readonly RenderSpinButtonTemplateSelector Up;
        public static readonly RenderSpinButtonTemplateSelector Right;
        public static readonly RenderSpinButtonTemplateSelector Down;
        Func<Chrome, RenderTemplate> searchFunc;
        /// <summary>
        /// The static constructor creates all four instances before any field is read, so callers
        /// share these objects rather than building their own.
        /// </summary>
        static RenderSpinButtonTemplateSelector() {
            Left = new RenderSpinButtonTemplateSelector((chrome) => InplaceResourceProvider.GetRenderSpinLeftButtonTemplate(chrome));
            Up = new RenderSpinButtonTemplateSelector((chrome) => InplaceResourceProvider.GetRenderSpinUpButtonTemplate(chrome));
            Right = new RenderSpinButtonTemplateSelector((chrome) => InplaceResourceProvider.GetRenderSpinRightButtonTemplate(chrome));
            Down = new RenderSpinButtonTemplateSelector((chrome) => InplaceResourceProvider.GetRenderSpinDownButtonTemplate(chrome));
        }
        /// <summary>
        /// The constructor is private, so the four static fields are the only instances, and each
        /// one's lookup is fixed when it is built.
        /// </summary>
        RenderSpinButtonTemplateSelector(Func<Chrome, RenderTemplate> searchFunc) {
            this.searchFunc = searchFunc;
        }
        /// <summary>
        /// The content argument is ignored, so the chosen template depends only on the chrome
        /// passed to the stored lookup.
        /// </summary>
        public override RenderTemplate SelectTemplate(Chrome chrome, object content) {
            return searchFunc(chrome);
        }
    }
}
