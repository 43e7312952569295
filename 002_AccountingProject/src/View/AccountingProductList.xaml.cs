/*
 * A WPF user control that lists products in a grid and lets the user search, delete or mark a row
 * for editing, and go back through the enclosing NavigationFrame. On load it hooks the window's
 * KeyDown so Backspace navigates back, and unhooks it on unload. It then reads the login name from
 * settings.ini to set the delete permission and fills the grid. A delete needs that permission and
 * a product with no buying or sales relation, while edit only stores the focused ID in the shared
 * user data record.
 */
using AccountingProject.DataAccess;
using AccountingProject.Entity;
using AccountingProject.Facade;
using DevExpress.Xpf.WindowsUI;
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AccountingProject.View
{
    public partial class AccountingProductList : UserControl
    {
        #region INIT
        AccountingMsgBoxDR accmsgboxdr = null;
        AccountingMsgBox accmsgbox = null;
        /// <summary>
        /// Copied from the logged-in user's IsDelete; it stays false when the user lookup returns
        /// null, so delete is refused.
        /// </summary>
        bool is_del;
        #endregion

        #region CONSTRUCTOR
        public AccountingProductList()
        {
            this.InitializeComponent();
        }
        #endregion

        #region METHODS
        void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Window win = Window.GetWindow(this);
            win.KeyDown += new KeyEventHandler(window_KeyDown);
            // The delegate captures win so the same handler is removed from that window when the
            // control unloads; otherwise the window would keep calling into a discarded control.
            Unloaded += delegate { win.KeyDown -= window_KeyDown; };

            // Permission is read before the grid loads, so is_del is set before any delete click
            // can test it.
            UserAuthentication();
            LoadData();
        }

        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            NavigationFrame owner = DevExpress.Xpf.Core.Native.LayoutHelper.FindParentObject<NavigationFrame>(this);
            if (owner != null)
            {
                // The Backspace handler calls GoBack without setting this mode, so it uses
                // whatever mode the frame currently holds.
                owner.BackNavigationMode = BackNavigationMode.PreviousScreen;
                owner.GoBack();
            }
        }

        #region GLOBAL
        private void window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Back)
            {
                NavigationFrame owner = DevExpress.Xpf.Core.Native.LayoutHelper.FindParentObject<NavigationFrame>(this);
                if (owner != null)
                {
                    owner.GoBack();
                }
            }
        }
        
        #region DELETE P
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (is_del == true)
            {
                // Null when no row is focused; the int cast below assumes the ID column holds an
                // int and throws otherwise.
                object idValue = gcProducts.GetFocusedRowCellValue("ID");
                if (idValue == null)
                    return;
                int ID = (int)idValue;
                // A product referenced by any buying or sales relation is kept and a warning is
                // shown instead.
                bool isused = ControlPrdctIDIsUsedSalesorBuying(ID);
                if (isused == false)
                {
                    accmsgboxdr = new AccountingMsgBoxDR("", "");
                    if (accmsgboxdr.ShowDialog().Value == true)
                    {
                        bool succeed = C1Products_Provider.DeleteC1Products(ID);
                        if (succeed == true)
                        {
                            accmsgbox = new AccountingMsgBox("", "Ürün Silindi.", "info");
                            accmsgbox.ShowDialog();

                            // The grid reloads only when the delete succeeds; a failed delete
                            // shows no message.
                            LoadData();
                        }
                    }
                }
                else
                {
                    accmsgbox = new AccountingMsgBox("Bu Ürün Silinemez!", "Satış/Alış Fişine Bu Ürün Eklenmiş.", "info");
                    accmsgbox.ShowDialog();
                }
            }
            else
            {
                accmsgbox = new AccountingMsgBox("Silme Yetkiniz Yok!", "Lütfen Sistem Yöneticisine Haber Veriniz.", "info");
                accmsgbox.ShowDialog();
            }
        }
        #endregion

        #region EDIT
        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            object idValue = gcProducts.GetFocusedRowCellValue("ID");
            if (idValue == null)
                return;
            int ID = (int)idValue;

            C1UserData data = C1UserData_Provider.GetC1UserData();
            if (data != null)
            {
                // The ID is only recorded in the user data store; this method does not navigate,
                // and does nothing when no user data exists.
                data.EditRow = ID;

                C1UserData_Provider.UpdateC1UserData(data);
            }
        }
        #endregion

        #region SEARCH
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            DataTable dt = C1Products_Provider.SearchC1Products(txtSearch.Text.Trim());
            // Replaces the full list; it comes back only through LoadData, on load or after a
            // delete.
            gcProducts.ItemsSource = dt;
        }
        #endregion

        #region LOAD DATA
        private void LoadData()
        {
            DataTable dt = C1Products_Provider.GetAllC1Products();
            gcProducts.ItemsSource = dt;
        }
        #endregion
        #endregion
        #region OTHER
        private bool ControlPrdctIDIsUsedSalesorBuying(int pid)
        {
            bool islike;
            islike = C1BuyingProductsRelation_Provider.ControlBygPrdctPIDC1BuyingProductsRelation(pid);
            // The || short-circuits, so the sales check runs only when the buying check returns
            // false.
            islike = islike || C1SalesProductsRelation_Provider.ControlSlsPrdctPIDC1SalesProductsRelation(pid);
            return islike;
        }

        private void UserAuthentication()
        {
            IniFile ini = new IniFile(System.Windows.Forms.Application.StartupPath + @"\settings.ini");
            // When the USER/login key is missing, the single-space default is looked up; if no
            // user matches, is_del stays false.
            string userName = ini.GetString("USER", "login", " ");

            C1Users users = C1Users_Provider.GetC1UsersByUserName(userName);
            if (users != null)
            {
                is_del = users.IsDelete;
            }
        }
        #endregion
        #endregion
    }
}
