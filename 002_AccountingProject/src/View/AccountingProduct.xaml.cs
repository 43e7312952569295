/*
 * Product list screen. On load it hooks Backspace on the host window for back navigation, reads
 * the user's delete right and fills gcProducts with the DataTable from GetTop10C1Products. Delete
 * takes the id of the focused row, refuses when the product appears on any sales or buying record,
 * asks for confirmation, then deletes and reloads the list. Edit writes the focused id into the
 * C1UserData record's EditRow and saves it.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.WindowsUI;
using AccountingProject.Facade;
using AccountingProject.Entity;
using System.Data;
using AccountingProject.DataAccess;

namespace AccountingProject.View
{
    public partial class AccountingProduct : UserControl
    {
        AccountingMsgBoxDR accmsgboxdr = null;
        AccountingMsgBox accmsgbox = null;

        bool is_del = false;

        public AccountingProduct()
        {
            this.InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Window win = Window.GetWindow(this);
            win.KeyDown += new KeyEventHandler(window_KeyDown);
            Unloaded += delegate { win.KeyDown -= window_KeyDown; };
            UserAuthentication();
            LoadData();
        }

        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            NavigationFrame frame = LayoutHelper.FindParentObject<NavigationFrame>(this);
            if (frame != null)
            {
                frame.BackNavigationMode = BackNavigationMode.Root;
                frame.GoBack();
            }
        }

        private void window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Back)
            {
                NavigationFrame frame = LayoutHelper.FindParentObject<NavigationFrame>(this);
                if (frame != null)
                {
                    frame.GoBack();
                }
            }
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (is_del)
            {
                // The focused row's ID cell is null when no row is focused, and then nothing
                // happens.
                object idValue = gcProducts.GetFocusedRowCellValue("ID");
                if (idValue == null)
                    return;
                // The id is parsed from the cell value's text.
                int pid = int.Parse(idValue.ToString());
                if (!ControlPrdctIDIsUsedSalesorBuying(pid))
                {
                    accmsgboxdr = new AccountingMsgBoxDR("", "");
                    if (accmsgboxdr.ShowDialog().Value)
                    {
                        bool isok = C1Products_Provider.DeleteC1Products(pid);
                        if (isok)
                        {
                            accmsgbox = new AccountingMsgBox("", "Ürün Silindi.", "info");
                            accmsgbox.ShowDialog();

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

        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            object idValue = gcProducts.GetFocusedRowCellValue("ID");
            if (idValue == null)
                return;
            int pid = int.Parse(idValue.ToString());
            // The id is saved only when a C1UserData record exists. This handler does not navigate
            // or refresh the list.
            C1UserData ud = C1UserData_Provider.GetC1UserData();
            if (ud != null)
            {
                ud.EditRow = pid;
                C1UserData_Provider.UpdateC1UserData(ud);
            }
        }

        private void LoadData()
        {

            DataTable ticketSource = C1Products_Provider.GetTop10C1Products();
            gcProducts.ItemsSource = ticketSource;
        }

        /// <summary>
        /// The sales check is on the left of ||, so both providers are always queried. The result
        /// is true if either reports the product as used.
        /// </summary>
        private bool ControlPrdctIDIsUsedSalesorBuying(int pid)
        {
            bool isok = C1BuyingProductsRelation_Provider.ControlBygPrdctPIDC1BuyingProductsRelation(pid);
            isok = C1SalesProductsRelation_Provider.ControlSlsPrdctPIDC1SalesProductsRelation(pid) || isok;

            return isok;
        }
        /// <summary>
        /// Only the delete right is read here. If the user is not found, is_del stays false and
        /// Delete only shows a message.
        /// </summary>
        private void UserAuthentication()
        {
            IniFile myini = new IniFile(System.Windows.Forms.Application.StartupPath + System.IO.Path.DirectorySeparatorChar + "settings.ini");
            String username = myini.GetString("USER", "login", " ");

            C1Users u = C1Users_Provider.GetC1UsersByUserName(username);
            if (u != null)
            {
                is_del = u.IsDelete;
            }

        }
    }
}
