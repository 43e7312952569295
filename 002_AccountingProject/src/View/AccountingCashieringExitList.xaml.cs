/*
 * Shows cash exit records in a grid with a total of exit amounts, and lets a permitted user delete
 * a record after confirmation or mark one for editing. On load, the delete right is read through
 * the login name in settings.ini, then the grid and the total are filled from two separate
 * queries. Both are reloaded after each successful delete. Backspace in the host window navigates
 * back.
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
    /// Interaction logic for AccountingCashieringExitList.xaml
    /// </summary>
    public partial class AccountingCashieringExitList : UserControl
    {
        #region PRIVATE VARIABLES
        private AccountingMsgBoxDR accmsgboxdr = null;
        private AccountingMsgBox accmsgbox = null;

        /// <summary>
        /// Delete permission of the user named in settings.ini. It stays false when that user isn't
        /// found.
        /// </summary>
        private bool is_del = false;

        #endregion

        public AccountingCashieringExitList()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Window window = Window.GetWindow(this);
            // The handler is added on every Loaded event and removed again on Unloaded.
            window.KeyDown += window_KeyDown;
            Unloaded += delegate { window.KeyDown -= window_KeyDown; };

            // Permission is loaded before the grid, so the delete button checks the current user.
            UserAuthentication();
            LoadData();
            LoadCashData();
        }


        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            NavigationFrame parent = LayoutHelper.FindParentObject<NavigationFrame>(this);

            if (parent != null)
            {
                // Root mode makes GoBack return to the frame's root page.
                parent.BackNavigationMode = BackNavigationMode.Root;
                parent.GoBack();
            }
        }
        private void window_KeyDown(object sender, KeyEventArgs e)
        {
            // Backspace in the host window goes back one page.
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
                // The user confirms before the focused row's ID is read. With no focused row, nothing
                // is deleted after the user has confirmed.
                accmsgboxdr = new AccountingMsgBoxDR("", "");
                if (accmsgboxdr.ShowDialog().Value == true)
                {
                    object focusedID = gcCashiering.GetFocusedRowCellValue("ID");
                    if (focusedID == null)
                        return;
                    // The ID column must hold boxed int values for this cast.
                    int ID = (int)focusedID;

                    // Only the cashiering row with this ID is removed, with no record lookup or
                    // flag check before it.
                    bool result = C1Cashiering_Provider.DeleteC1Cashiering(ID);
                    if (result == true)
                    {
                        accmsgbox = new AccountingMsgBox("", "Kasa Hareketi Silindi.", "info");
                        accmsgbox.ShowDialog();
                        // The grid is reloaded and the total is recomputed.
                        LoadData();
                        LoadCashData();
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

            // Edit only stores the focused ID as EditRow in the shared user data row and saves it.
            C1UserData lusrData = AccountingProject.Facade.C1UserData_Provider.GetC1UserData();

            if (lusrData != null)
            {
                lusrData.EditRow = ID;
                AccountingProject.Facade.C1UserData_Provider.UpdateC1UserData(lusrData);
            }
        }

        private void LoadData()
        {
            DataTable dt = C1Cashiering_Provider.GetAllC1CashieringExit();
            gcCashiering.ItemsSource = dt;
        }
        /// <summary>
        /// Totals CashAmount over rows from GetC1CashieringCashEnterFalse, the flag the exit form
        /// sets to false on save. For example, rows of 40 and 60 show 100, and no rows show 0.
        /// </summary>
        private void LoadCashData()
        {
            DataTable dt = C1Cashiering_Provider.GetC1CashieringCashEnterFalse();
            decimal sumall = 0;

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                decimal amount = Convert.ToDecimal(dt.Rows[i]["CashAmount"]);
                sumall = sumall + amount;
            }
            txtTotalCash.Text = sumall.ToString();
        }

        private void UserAuthentication()
        {
            AccountingProject.DataAccess.IniFile ini12 = new AccountingProject.DataAccess.IniFile(System.Windows.Forms.Application.StartupPath + "\\settings.ini");
            // The login name comes from the USER section of settings.ini in the startup folder,
            // and is a single space when missing.
            string login_txt = ini12.GetString("USER", "login", " ");

            AccountingProject.Entity.C1Users lusr = AccountingProject.Facade.C1Users_Provider.GetC1UsersByUserName(login_txt);
            if (lusr != null)
            {
                is_del = lusr.IsDelete;
            }
        }
    }
}
