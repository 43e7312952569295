/*
 * Presents expense types as a tree of up to three levels and returns the text of the chosen node.
 * When the tree loads, LoadExData asks the provider for the types whose parent ID is 0, then for
 * the children of each one and for the children of each child. Changing the selection copies the
 * node's label into slctcat and into the window title. OK or a double-click accepts only once a
 * label has been captured; Cancel sets a false result.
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
    /// Interaction logic for SelectExpenseType.xaml
    /// </summary>
    public partial class SelectExpenseType : Window
    {
        /// <summary>
        /// The selected label as shown, "ExName - ID", for example "Rent - 12". An empty string
        /// means no choice has been made yet.
        /// </summary>
        public string slctcat = "";
        public SelectExpenseType()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            slctcat = "";
        }

        private void TreeView_Loaded(object sender, RoutedEventArgs e)
        {

            LoadExData(sender);


        }

        private void TreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            TreeView tv = sender as TreeView;
            // A node is a TreeViewItem when it is a root or a second-level type with children.
            // Leaves supplied through ItemsSource come back as strings, so both cases are handled.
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
            if (slctcat != "")
            {
                this.DialogResult = true;
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        /// <summary>
        /// Uses the selection made by the earlier click. If nothing has been selected yet, the
        /// window stays open.
        /// </summary>
        private void TreeView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (slctcat != "")
            {
                this.DialogResult = true;
            }
        }

        private void LoadExData(object sender)
        {
            TreeView tv = sender as TreeView;
            // Parent ID 0 marks the top-level types. Anything deeper than the third level is not
            // fetched.
            List<C1ExpenseType> CtgList = AccountingProject.Facade.C1ExpenseType_Provider.GetC1ExpenseTypeByExUpperID(0);
            TreeViewItem tvi = null, tvi1 = null; List<object> l2 = null;
            foreach (C1ExpenseType C1Ctg in CtgList)
            {
                List<C1ExpenseType> CtgChildList = AccountingProject.Facade.C1ExpenseType_Provider.GetC1ExpenseTypeByExUpperID(C1Ctg.ID);
                // A fresh l2 per top-level type collects its direct children for display under it.
                tvi = new TreeViewItem(); l2 = new List<object>();
                if (CtgChildList.Count > 0)
                {
                    foreach (C1ExpenseType C1ChildCtg in CtgChildList)
                    {
                        List<C1ExpenseType> CtgChildChildList = AccountingProject.Facade.C1ExpenseType_Provider.GetC1ExpenseTypeByExUpperID(C1ChildCtg.ID); ;
                        tvi1 = new TreeViewItem();
                        // Second-level types with children are wrapped in a TreeViewItem whose
                        // items are label strings. Types without children are plain strings.
                        if (CtgChildChildList.Count > 0)
                        {
                            TreeViewItem tvvi = new TreeViewItem();
                            List<object> ls = new List<object>();
                            tvvi.Header = C1ChildCtg.ExName + " - " + C1ChildCtg.ID;
                            foreach (C1ExpenseType cropr in CtgChildChildList)
                            {
                                ls.Add(cropr.ExName + " - " + cropr.ID);
                                tvvi.ItemsSource = ls;
                            }
                            l2.Add(tvvi);
                        }
                        else
                        {
                            l2.Add(C1ChildCtg.ExName + " - " + C1ChildCtg.ID);
                        }
                        tvi1.Header = C1ChildCtg.ExName + " - " + C1ChildCtg.ID;
                        tvi1.ItemsSource = l2;
                    }
                }
                else
                {
                }
                // Top-level types with no children still appear, just without child nodes.
                tvi.Header = C1Ctg.ExName + " - " + C1Ctg.ID;
                tvi.ItemsSource = l2;
                tv.Items.Add(tvi);
            }
        }
    }
}
