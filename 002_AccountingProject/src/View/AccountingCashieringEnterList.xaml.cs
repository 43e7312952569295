/*
 * Shows cash entry records in a grid with a total of cash amounts below it, and lets the user
 * delete a record or mark one for editing. On load, the delete right is read through the login
 * name in settings.ini and kept in is_del, then the grid and the total are filled by two separate
 * queries. A delete asks for confirmation and is refused for records flagged CashSalesBuy. For
 * records flagged CashEnter, it also removes the installment, payment and statement rows that
 * share the record's CashPaymentInstallment key. Backspace in the host window navigates back, and
 * hostWindow remembers that window so unloading can detach the handler.
 */
#region USINGS

using AccountingProject.DataAccess;
using AccountingProject.Entity;
using AccountingProject.Facade;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.WindowsUI;
using System;
using System.Data;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

#endregion

namespace AccountingProject.View
{
    /// <summary>
    /// Interaction logic for AccountingCashieringEnterList.xaml
    /// </summary>
    public partial class AccountingCashieringEnterList : UserControl
    {
        #region PRIVATE VARIABLES
        private AccountingMsgBoxDR accmsgboxdr = null;
        private AccountingMsgBox accmsgbox = null;

        /// <summary>
        /// Delete permission of the user named in settings.ini. It stays false when that user isn't
        /// found, so deletes are refused.
        /// </summary>
        private bool is_del = false;
        /// <summary>
        /// The window the KeyDown handler was attached to, kept so UserControl_Unloaded detaches it
        /// from that same window.
        /// </summary>
        private Window hostWindow = null;

        #endregion

        public AccountingCashieringEnterList()
        {
            InitializeComponent();
            Unloaded += UserControl_Unloaded;
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (hostWindow != null)
                hostWindow.KeyDown -= window_KeyDown;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler is added on every Loaded event and removed again on Unloaded.
            Window window = Window.GetWindow(this);
            hostWindow = window;
            // Removing first keeps at most one subscription if Loaded fires again without an
            // Unloaded in between.
            window.KeyDown -= window_KeyDown;
            window.KeyDown += window_KeyDown;

            // Permission is read before the grid is filled, so btnDelete_Click checks the current
            // user's right.
            UserAuthentication();
            LoadData();
            LoadCashData();
        }


        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            NavigationFrame parent = LayoutHelper.FindParentObject<NavigationFrame>(this);

            if (parent != null)
            {
                // Root mode makes GoBack return to the frame's root page instead of the previous
                // one.
                parent.BackNavigationMode = BackNavigationMode.Root;
                parent.GoBack();
            }
        }
        private void window_KeyDown(object sender, KeyEventArgs e)
        {
            // Backspace anywhere in the host window goes back one page. With no parent frame it is
            // ignored.
            if (e.Key == Key.Back)
            {
                NavigationFrame parent = LayoutHelper.FindParentObject<NavigationFrame>(this);

                if (parent != null)
                    parent.GoBack();
                else { }
            }
            else { }
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {

            if (is_del == true)
            {
                // With no focused row the value is null and nothing is deleted.
                object focusedID = gcCashiering.GetFocusedRowCellValue("ID");
                if (focusedID == null)
                    return;
                int ID = (int)focusedID;
                C1Cashiering lcashiering = C1Cashiering_Provider.GetC1CashieringByID(ID);

                if (lcashiering != null)
                {
                    // The key links this row to installment, payment and statement rows, and the
                    // two flags decide how deletion proceeds.
                    string cshpayins = lcashiering.CashPaymentInstallment;
                    bool enter_db = lcashiering.CashEnter;
                    bool salesbuy_db = lcashiering.CashSalesBuy;

                    // Records with CashSalesBuy set only get a message. Only the others reach the
                    // confirmation dialog.
                    if (salesbuy_db == false)
                    {
                        accmsgboxdr = new AccountingMsgBoxDR("", "");
                        if (accmsgboxdr.ShowDialog().Value == true)
                        {
                            bool result = C1Cashiering_Provider.DeleteC1Cashiering(ID);
                            if (result == true)
                            {
                                // Linked rows are removed only after the cash row was deleted, and
                                // only for CashEnter records. If DeleteC1Cashiering returns false,
                                // nothing else is touched and no reload happens.
                                if (enter_db == true)
                                {
                                    DeleteAccPayandIns(cshpayins);
                                }

                                accmsgbox = new AccountingMsgBox("", "Kasa Hareketi Silindi.", "info");
                                accmsgbox.ShowDialog();
                                // The grid and the total shown below are both reloaded.
                                LoadData();
                                LoadCashData();
                            }
                        }
                    }
                    else
                    {
                        accmsgbox = new AccountingMsgBox("Bu Kayıt Silinemez!", "Sistem Tarfaından Otomatik Girilmiştir.", "info");
                        accmsgbox.ShowDialog();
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
            object focusedID = gcCashiering.GetFocusedRowCellValue("ID");
            if (focusedID == null)
                return;
            int ID = (int)focusedID;

            // Editing only stores the focused ID as EditRow in the shared user data row and saves
            // it. Nothing else on this screen reads it.
            C1UserData lusrData = AccountingProject.Facade.C1UserData_Provider.GetC1UserData();

            if (lusrData != null)
            {
                lusrData.EditRow = ID;
                AccountingProject.Facade.C1UserData_Provider.UpdateC1UserData(lusrData);
            }
        }

        private void LoadData()
        {
            DataTable dt = C1Cashiering_Provider.GetAllC1CashieringEnter();
            gcCashiering.ItemsSource = dt;
        }
        /// <summary>
        /// Sums CashAmount over rows from GetC1CashieringCashEnterTrue, a separate query from the
        /// grid's. For example, rows of 100 and 25.5 show 125.5, and an empty table shows 0.
        /// </summary>
        private void LoadCashData()
        {
            DataTable dt = C1Cashiering_Provider.GetC1CashieringCashEnterTrue();
            decimal sumall = 0;

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                decimal amount = Convert.ToDecimal(dt.Rows[i]["CashAmount"]);
                sumall = sumall + amount;
            }
            txtTotalCash.Text = sumall.ToString();
        }

        /// <summary>
        /// Deletes installments, payments and statement lines whose key matches the cash row's
        /// CashPaymentInstallment. The results of the three calls are not checked.
        /// </summary>
        private void DeleteAccPayandIns(string cshpayins)
        {
            C1AccountingInstallment_Provider.DeleteC1AccountingInstallmentByAccInsCashPaymentInstallment(cshpayins);
            C1AccountingPayments_Provider.DeleteC1AccountingPaymentsByAccCashPaymentInstallment(cshpayins);
            C1AccountingStatement_Provider.DeleteC1AccountingStatementByAccCashPaymentInstallment(cshpayins);
        }

        private void UserAuthentication()
        {
            // The login name comes from the USER section of settings.ini in the startup folder,
            // and is a single space when missing.
            AccountingProject.DataAccess.IniFile ini12 = new AccountingProject.DataAccess.IniFile(System.Windows.Forms.Application.StartupPath + "\\settings.ini");
            string login_txt = ini12.GetString("USER", "login", " ");

            AccountingProject.Entity.C1Users lusr = AccountingProject.Facade.C1Users_Provider.GetC1UsersByUserName(login_txt);
            if (lusr != null)
            {
                is_del = lusr.IsDelete;
            }
        }
    }
}
