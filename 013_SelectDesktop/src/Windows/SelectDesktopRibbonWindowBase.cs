/*
 * Base class for ribbon windows that gives each derived window a language translator at
 * construction time, taken from a provider built over the shared language data instance; derived
 * windows and their bindings read it through the public property.
 */
#region USING_DIRECTIVES

using System.Windows;

using SelectDesktop.ViewModels;
using DevExpress.Xpf.Ribbon;
using DevExpress.Xpf.Core;

using System.Windows.Controls.Primitives;
using SelectDesktop.Windows;
using Ninject;
using SelectBusiness.Abstract;
using SelectBusiness.Concrete;

#endregion USING_DIRECTIVES

namespace SelectDesktop.Windows
{
    public class SelectDesktopRibbonWindowBase : DXRibbonWindow
    {
        #region EXTERNAL_NAMESPACES

        #region SelectDesktop.ViewModels
        #endregion SelectDesktop.ViewModels

        #region DevExpress.Xpf.Ribbon
        #endregion DevExpress.Xpf.Ribbon

        #region DevExpress.Xpf.Docking
        #endregion DevExpress.Xpf.Docking

        #region DevExpress.Xpf.Core
        #endregion DevExpress.Xpf.Core
        #region SelectDesktop
        #endregion SelectDesktop
        #region SelectBusiness
        #endregion SelectBusiness
        #endregion EXTERNAL_NAMESPACES

        #region FIELD_MEMBERS
        #endregion FIELD_MEMBERS

        #region PROPERTIES

        #region PUBLIC
        /// <summary>
        /// Settable, so a caller can replace the translator that the constructor created.
        /// </summary>
        public ILanguageProvider LanguageTranslator { get; set; }
        #endregion PUBLIC

        #region INTERNAL
        #endregion INTERNAL

        #region PROTECTED
        #endregion PROTECTED

        #region PRIVATE
        #endregion PRIVATE

        #endregion PROPERTIES

        public SelectDesktopRibbonWindowBase()
        {
            // The base constructor runs before any derived constructor body, so the translator is
            // already set when subclass code or its InitializeComponent uses it.
            LanguageTranslator = LanguageProvider.GetInstance(LanguageDataProvider.Instance);
        }

    }
}
