/*
 * Shows product categories as a tree up to three levels deep and returns the label of the node the
 * user selects. LoadCategory runs when the tree loads. It asks the provider for the root
 * categories (parent ID 0), then makes one further call for each root and one for each
 * second-level node. Selecting a node stores its label in slctcat and shows it in the window
 * title. OK or a double-click closes the dialog with a true result only once slctcat is non-empty.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

using AccountingProject.Entity;
using AccountingProject.Facade;

namespace AccountingProject.View
{
    /// <summary>
    /// Interaction logic for SelectCategories.xaml
    /// </summary>
    public partial class SelectCategories : Window
    {
        /// <summary>
        /// Holds the whole label in "Name - ID" form, not just the ID. For example, a category
        /// Tools with ID 7 gives "Tools - 7". An empty string means nothing is selected.
        /// </summary>
        public string slctcat = "";
        public SelectCategories()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Cleared on load so a reused window starts with no selection.
            slctcat = "";
        }

        private void TreeView_Loaded(object sender, RoutedEventArgs e)
        {
            
            LoadCategory(sender);

           
        }

        private void TreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            TreeView tv = sender as TreeView;
            // Roots, and second-level nodes that have children, are TreeViewItem objects, so their
            // Header is read. Every other node is bound as a plain string and arrives here as that
            // string.
            if (tv.SelectedItem is TreeViewItem)
            {
                TreeViewItem itm = tv.SelectedItem as TreeViewItem;
                this.Title = "Selected header: " + itm.Header.ToString();
                slctcat = itm.Header.ToString();
            }
            else if (tv.SelectedItem is string)
            {
                this.Title = "Selected: " + tv.SelectedItem.ToString();
                slctcat = tv.SelectedItem.ToString();
            }
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            if (slctcat!="")
            {
                this.DialogResult = true;
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        /// <summary>
        /// Accepts whatever is already selected. A double-click before any selection leaves the
        /// dialog open.
        /// </summary>
        private void TreeView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (slctcat != "")
            {
                this.DialogResult = true;
            }
        }

        private void LoadCategory(object sender)
        {
            TreeView tv = sender as TreeView;
            // Only three levels are queried, so categories below the grandchildren never appear.
            List<C1ProductsCategory> CtgList = AccountingProject.Facade.C1ProductsCategory_Provider.GetC1ProductsCategoryByPrdctCtgUpperID(0);
            TreeViewItem tvi = null, tvi1 = null; List<object> l2 = null;
            foreach (C1ProductsCategory C1Ctg in CtgList)
            {
                List<C1ProductsCategory> CtgChildList = AccountingProject.Facade.C1ProductsCategory_Provider.GetC1ProductsCategoryByPrdctCtgUpperID(C1Ctg.ID);
                // l2 is recreated for each root and gathers that root's children, which become its
                // ItemsSource.
                tvi = new TreeViewItem(); l2 = new List<object>();
                if (CtgChildList.Count > 0)
                {
                    foreach (C1ProductsCategory C1ChildCtg in CtgChildList)
                    {
                        List<C1ProductsCategory> CtgChildChildList = AccountingProject.Facade.C1ProductsCategory_Provider.GetC1ProductsCategoryByPrdctCtgUpperID(C1ChildCtg.ID); ;
                        tvi1 = new TreeViewItem();
                        // A child that has children of its own becomes an expandable TreeViewItem
                        // listing them as strings. A childless child is added as a bare string.
                        if (CtgChildChildList.Count > 0)
                        {
                            TreeViewItem tvvi = new TreeViewItem();
                            List<object> ls = new List<object>();
                            tvvi.Header = C1ChildCtg.PrdctCtgName + " - " + C1ChildCtg.ID;
                            foreach (C1ProductsCategory cropr in CtgChildChildList)
                            {
                                ls.Add(cropr.PrdctCtgName + " - " + cropr.ID);
                                tvvi.ItemsSource = ls;
                            }
                            l2.Add(tvvi);
                        }
                        else
                        {
                            l2.Add(C1ChildCtg.PrdctCtgName + " - " + C1ChildCtg.ID);
                        }
                        tvi1.Header = C1ChildCtg.PrdctCtgName + " - " + C1ChildCtg.ID;
                        tvi1.ItemsSource = l2;
                    }
                }
                else
                {
                }
                // Roots without children are still added, with an empty child list.
                tvi.Header = C1Ctg.PrdctCtgName + " - " + C1Ctg.ID;
                tvi.ItemsSource = l2;
                tv.Items.Add(tvi);
            }
        }
    }
}
