/*
 * Offers four shared template selectors for spin-button glyphs, one per direction. The static
 * constructor builds each instance around its own lookup delegate. SelectTemplate ignores its
 * content argument and returns whatever that delegate yields for the given chrome.
 */
using DevExpress.Xpf.Core.Native;
using System;

namespace DevExpress.Xpf.Editors.Internal
{
    public sealed class RenderSpinButtonGlyphTemplateSelector : RenderTemplateSelector
    {
        /// <summary>
        /// The Left glyph.
        /// </summary>
        public static readonly RenderSpinButtonGlyphTemplateSelector Left;

        /// <summary>
        /// The Up glyph.
        /// </summary>
        public static readonly RenderSpinButtonGlyphTemplateSelector Up;

        /// <summary>
        /// The Right glyph.
        /// </summary>
        public static readonly RenderSpinButtonGlyphTemplateSelector Right;

        /// <summary>
        /// The Down glyph.
        /// </summary>
        public static readonly RenderSpinButtonGlyphTemplateSelector Down;

        /// <summary>
        /// This lookup is fixed at construction and decides which glyph template the instance
        /// returns.
        /// </summary>
        Func<Chrome, RenderTemplate> searchFunc;

        /// <summary>
        /// The constructor is private, so the four static fields are the only instances.
        /// </summary>
        RenderSpinButtonGlyphTemplateSelector(Func<Chrome, RenderTemplate> searchFunc)
        {
            this.searchFunc = searchFunc;
        }

        /// <summary>
        /// Each field is paired with a different provider method, so the instance alone decides the
        /// glyph direction.
        /// </summary>
        static RenderSpinButtonGlyphTemplateSelector()
        {
            Left = new RenderSpinButtonGlyphTemplateSelector(InplaceResourceProvider.GetButtonInfoSpinLeftGlyphKindTemplate);
            Up = new RenderSpinButtonGlyphTemplateSelector(InplaceResourceProvider.GetButtonInfoSpinUpGlyphKindTemplate);
            Right = new RenderSpinButtonGlyphTemplateSelector(InplaceResourceProvider.GetButtonInfoSpinRightGlyphKindTemplate);
            Down = new RenderSpinButtonGlyphTemplateSelector(InplaceResourceProvider.GetButtonInfoSpinDownGlyphKindTemplate);
        }

        /// <summary>
        /// Content is never consulted, so a given chrome always maps to the same template.
        /// </summary>
        public override RenderTemplate SelectTemplate(Chrome chrome, object content)
        {
            return searchFunc.Invoke(chrome);
        }
    }
}
