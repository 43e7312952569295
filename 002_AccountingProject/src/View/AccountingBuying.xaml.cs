/*
 * Lists all buying slips in the gcPayments grid and handles delete, edit and navigation actions
 * for them. When the control loads, it hooks Backspace on the host window for back navigation,
 * reads the current user's delete permission, and fills the grid from C1Buying_Provider. Deleting
 * a slip needs that permission and a confirmation; it removes the C1Buying row and then the
 * C1Cashiering rows tied to its cash payment installment number, and reloads the grid. Editing
 * navigates nowhere: it stores the focused ID in C1UserData.EditRow, which
 * AccountingBuyingDetails.LoadData reads to open that slip.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Text;
using DevExpress.Xpf.WindowsUI;
using DevExpress.Xpf.Core.Native;
using System.Windows.Threading;
using System.Data;
using System.Data.Common;
using AccountingProject.DataAccess;
namespace AccountingProject.View
{
    public partial class AccountingBuying : UserControl
    {
        /// <summary>
        /// Table currently bound to the grid; LoadData replaces it on every reload.
        /// </summary>
        System.Data.DataTable dt = null;
        AccountingMsgBox accmsgbox = null;
        AccountingMsgBoxDR accmsgboxdr = null;
        /// <summary>
        /// Starts false, so deletion is refused until UserAuthentication finds the user and copies
        /// a true IsDelete.
        /// </summary>
        Boolean is_del = false;
        /// <summary>
        /// Window whose KeyDown was subscribed, kept so Unloaded detaches from that same window.
        /// </summary>
        Window hookedWindow = null;
        public AccountingBuying()
        {
            InitializeComponent();
        }
        
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Window window = Window.GetWindow(this);
            // Removing before adding leaves a single subscription even when Loaded fires again
            // after the view is re-entered.
            window.KeyDown -= window_KeyDown;
            window.KeyDown += window_KeyDown;
            hookedWindow = window;
            // Same remove-then-add pattern, so the Unloaded handler is not attached twice.
            Unloaded -= AccountingBuying_Unloaded;
            Unloaded += AccountingBuying_Unloaded;
            UserAuthentication();
            LoadData();
        }

        private void AccountingBuying_Unloaded(object sender, RoutedEventArgs e)
        {
            // The null check makes a repeated Unloaded a no-op once the handler has been detached.
            if (hookedWindow != null)
            {
                hookedWindow.KeyDown -= window_KeyDown;
                hookedWindow = null;
            }
        }

        void window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Backspace anywhere in the window steps the hosting NavigationFrame back one page; if
            // the control is not inside a frame, nothing happens.
            if (e.Key == System.Windows.Input.Key.Back)
            {
                NavigationFrame f = LayoutHelper.FindParentObject<NavigationFrame>(this);
                if (f != null)
                {
                    f.GoBack();
                }
            }
        }
        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            NavigationFrame f = LayoutHelper.FindParentObject<NavigationFrame>(this);
            if (f != null)
            {
                // Root mode makes GoBack return to the frame's first page; the mode stays set on
                // the frame after this call.
                f.BackNavigationMode = BackNavigationMode.Root;
                f.GoBack();
            }
        }
        private void btnReport_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (is_del == true)
            {
                // Only a true dialog result proceeds; cancelling or closing the dialog leaves the
                // data untouched.
                accmsgboxdr = new AccountingMsgBoxDR("", "");
                var result_dr = accmsgboxdr.ShowDialog();
                if (result_dr == true)
                {
                    object idValue = gcPayments.GetFocusedRowCellValue("ID");
                    // No focused row means there is nothing to delete.
                    if (idValue == null) return;
                    int id = (int)idValue;
                    AccountingProject.Entity.C1Buying item1 = AccountingProject.Facade.C1Buying_Provider.GetC1BuyingByID(id);
                    if (item1 != null)
                    {
                        // The installment number is read before the delete because the C1Buying
                        // row is needed to find the matching cashiering rows.
                        string cashpaymentnr = item1.BygCashPaymentInstallment;

                        //C1Buying tablosundan silindi...
                        Boolean result = AccountingProject.Facade.C1Buying_Provider.DeleteC1Buying(id);
                        // Cashiering rows are removed only after the slip delete reports success;
                        // their own delete result is not checked.
                        if (result == true)
                        {
                            //C1Cashiering tablosundan silindi...
                            AccountingProject.Facade.C1Cashiering_Provider.DeleteC1CashieringByCashPaymentInstallment(cashpaymentnr);

                            //msgbox...  
                            accmsgbox = new AccountingMsgBox("", "Alış Fişi Silindi.", "info");
                            accmsgbox.ShowDialog();
                            LoadData();
                        }
                    }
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
            object idValue = gcPayments.GetFocusedRowCellValue("ID");
            if (idValue == null) return;
            int id = (int)idValue;
            // Only the shared user record is updated here; the details view picks up EditRow when
            // it loads.
            AccountingProject.Entity.C1UserData item = AccountingProject.Facade.C1UserData_Provider.GetC1UserData();
            if (item != null)
            {
                item.EditRow = id;
                AccountingProject.Facade.C1UserData_Provider.UpdateC1UserData(item);
            }
        }
        void LoadData()
        {
            dt = AccountingProject.Facade.C1Buying_Provider.GetAllC1BuyingList();
            gcPayments.ItemsSource = dt;         
        }
        void UserAuthentication()
        {
            // The username comes from the login key of the USER section in settings.ini in the
            // startup folder, falling back to a single space when the key is missing.
            IniFile ini = new IniFile(System.Windows.Forms.Application.StartupPath + @"\settings.ini");
            string username = ini.GetString("USER", "login", " ");
            AccountingProject.Entity.C1Users item = AccountingProject.Facade.C1Users_Provider.GetC1UsersByUserName(username);
            if (item != null)
            {
                // If no matching user is found, is_del keeps its previous value.
                is_del = item.IsDelete;
            }
        }
    }
}
