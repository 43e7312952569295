/*
 * Code-behind for a control that exposes the main view model as a dependency property, so markup
 * can bind or set it; the constructor only loads the XAML-defined content.
 */
#region USING_DIRECTIVES

#endregion

namespace SelectDesktop.Controls
{
    public partial class CondensingUnitFamilies
    {
        #region DEPENDENCY_PROPERTIES

        public static readonly System.Windows.DependencyProperty ViewModelProperty = System.Windows.DependencyProperty.Register("ViewModel", typeof(SelectDesktop.ViewModels.MainViewModel), typeof(SelectDesktop.Controls.CondensingUnitFamilies));

        /// <summary>
        /// Because of the as cast, this returns null when no value has been set or when the stored
        /// value is not a MainViewModel.
        /// </summary>
        public SelectDesktop.ViewModels.MainViewModel ViewModel { get { return this.GetValue(SelectDesktop.Controls.CondensingUnitFamilies.ViewModelProperty) as SelectDesktop.ViewModels.MainViewModel; } set { this.SetValue(SelectDesktop.Controls.CondensingUnitFamilies.ViewModelProperty, value); } }

        #endregion DEPENDENCY_PROPERTIES

        public CondensingUnitFamilies()
        {
            this.InitializeComponent();
        }
    }
}
