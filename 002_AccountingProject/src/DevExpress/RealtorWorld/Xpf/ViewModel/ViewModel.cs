using System.Windows.Controls;
using DevExpress.Mvvm;

namespace DevExpress.RealtorWorld.Xpf.ViewModel
{
    /// <summary>
    /// Base of the view models of the navigation frame's pages: OnViewLoaded is called when the
    /// view is loaded, Navigate shows the named view in the frame.
    /// </summary>
    public abstract class ViewModel : BindableBase
    {
        public Frame Frame { get; set; }

        public void ViewLoaded()
        {
            OnViewLoaded();
        }

        protected virtual void OnViewLoaded()
        {
        }

        /// <summary>
        /// Shows a new instance of the view of that name in this program's View namespace.
        /// </summary>
        protected void Navigate(string viewName)
        {
            var type = GetType().Assembly.GetType("DevExpress.RealtorWorld.Xpf.View." + viewName);
            if (Frame != null && type != null)
                Frame.Navigate(System.Activator.CreateInstance(type));
        }
    }
}
