/*
 * Report menu screen that assigns icons to five menu items when loaded: the first three get the
 * customer icon and the last two the product icon.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using DevExpress.Xpf.Core;

namespace AccountingProject.View
{    
    /// <summary>
    /// Interaction logic for AccountingReport.xaml
    /// </summary>
    public partial class AccountingReport : UserControl
    {               
        public AccountingReport()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            ShowMenu();
        }

        /// <summary>
        /// Empty virtual handler; tab changes do nothing unless a subclass overrides it.
        /// </summary>
        protected virtual void OnTabControlSelectionChanged(object sender, TabControlSelectionChangedEventArgs e)
        {

        }

        private void ShowMenu()
        {
            // Each menu item gets its own Image instance because a WPF element can belong to only
            // one parent.
            Image im1 = new Image();
            // RelativeOrAbsolute lets the leading-slash path resolve relative to the application.
            im1.Source = new BitmapImage(new Uri("/Images/Menu/Report/MenuCustomer.png", UriKind.RelativeOrAbsolute));            
            menu1.Icon = im1;

            Image im2 = new Image();
            im2.Source = new BitmapImage(new Uri("/Images/Menu/Report/MenuCustomer.png", UriKind.RelativeOrAbsolute));  
            menu2.Icon = im2;

            Image im3 = new Image();
            im3.Source = new BitmapImage(new Uri("/Images/Menu/Report/MenuCustomer.png", UriKind.RelativeOrAbsolute));  
            menu3.Icon = im3;

            Image im4 = new Image();
            im4.Source = new BitmapImage(new Uri("/Images/Menu/Report/MenuProduct.png", UriKind.RelativeOrAbsolute));
            menu4.Icon = im4;

            Image im5 = new Image();
            im5.Source = new BitmapImage(new Uri("/Images/Menu/Report/MenuProduct.png", UriKind.RelativeOrAbsolute));
            menu5.Icon = im5;
        }
    }
}
