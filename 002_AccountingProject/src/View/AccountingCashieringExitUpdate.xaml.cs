/*
 * Edits one existing cash-register entry: the record to edit is found through the stored EditRow
 * of the current user data, which the cashiering list sets before this view opens. On load the
 * control reads the edit permission, fills the customer and type lists, then copies the record
 * into the form; the CashEnter flag switches labels and the type list between income and expense.
 * Customer name and customer code stay in sync in both directions. Save writes the form back onto
 * the record, but only when the user has edit rights.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using AccountingProject.Facade;
using System.Data;

namespace AccountingProject.View
{
    /// <summary>
    /// Interaction logic for AccountingCashieringExitUpdate.xaml
    /// </summary>
    public partial class AccountingCashieringExitUpdate : UserControl
    {
        /// <summary>
        /// One dialog field reused for every message box this control shows.
        /// </summary>
        AccountingMsgBox accmsgbox = null;
        /// <summary>
        /// ID of the record being edited; 0 means no record was selected, and then LoadData leaves
        /// the form empty.
        /// </summary>
        int editid = 0;
        /// <summary>
        /// Copied from the record's CashEnter: true picks income labels and types, false picks
        /// expense ones.
        /// </summary>
        bool cshenter = false;
        /// <summary>
        /// Edit permission from UserAuthentication; it stays false when the login user is not
        /// found.
        /// </summary>
        bool is_edt = false;

        public AccountingCashieringExitUpdate()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Window window = Window.GetWindow(this);
            // The handler is attached to the whole window, so it must be removed on Unloaded;
            // otherwise the window keeps calling back into this control after navigation.
            window.KeyDown += window_KeyDown;    
            Unloaded += delegate { window.KeyDown -= window_KeyDown; };

            // Order matters: customers must be loaded before LoadData, because LoadData sets the
            // customer editor's EditValue to an ID that must exist in its items.
            UserAuthentication();
            LoadCustomers();
            LoadExpType();
            LoadData();
        }

        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            var navFrame = DevExpress.Xpf.Core.Native.LayoutHelper.FindParentObject<DevExpress.Xpf.WindowsUI.NavigationFrame>(this);
            if (navFrame != null)
            {
                // Only this path sets PreviousScreen before going back; the Backspace key path
                // keeps the frame's current mode.
                navFrame.BackNavigationMode = DevExpress.Xpf.WindowsUI.BackNavigationMode.PreviousScreen;
                navFrame.GoBack();
            }
        }

        void window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Back)
            {
                var navFrame = DevExpress.Xpf.Core.Native.LayoutHelper.FindParentObject<DevExpress.Xpf.WindowsUI.NavigationFrame>(this);
                if (navFrame != null)
                {
                    navFrame.GoBack();
                }
            }
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
                // Only the amount is checked here. A missing customer or type is still saved as
                // empty text.
                if (is_edt == true)
                {
                    if (txtCashAmount.Text.Trim() == "")
                    {
                        accmsgbox = new AccountingMsgBox("", "Lütfen Çıkış Tutarı Giriniz!", "warning");
                        accmsgbox.ShowDialog();
                        txtCashAmount.Focus();
                        return;
                    }
                    // EditData parses the amount with Convert.ToDecimal, so text such as "12a"
                    // throws there.
                    EditData();
                }
                else
                {
                    accmsgbox = new AccountingMsgBox("Düzenleme Yetkiniz Yok!", "Lütfen Sistem Yöneticisine Haber Veriniz.", "info");
                    accmsgbox.ShowDialog();
                }
        }

        private void cbeCustomers_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            if (cbeCustomers.Text != "")
            {
                // Unboxes EditValue straight to int, so the customer items must supply int IDs. An
                // empty Text skips the lookup and leaves the code box unchanged.
                int cstid = (int)cbeCustomers.EditValue;
                AccountingProject.Entity.C1Customers cstcod = AccountingProject.Facade.C1Customers_Provider.GetC1CustomersByID(cstid);
                if (cstcod != null)
                {
                    txtCustCode.Text = cstcod.CustCode;
                }
                else
                {
                    txtCustCode.Text = "";
                }
            }
        }

        /// <summary>
        /// Reverse lookup from code to customer. Setting EditValue raises
        /// cbeCustomers_EditValueChanged, which writes the same code back into the box.
        /// </summary>
        private void txtCustCode_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtCustCode.Text != "")
            {
                AccountingProject.Entity.C1Customers cstname = AccountingProject.Facade.C1Customers_Provider.GetC1CustomersByCustCode(txtCustCode.Text.Trim());
                if (cstname != null)
                {
                    cbeCustomers.EditValue = cstname.ID;
                }
                else
                {
                    // An unknown code clears the customer editor, so EditData then stores an empty
                    // customer name.
                    cbeCustomers.Text = "";
                }
            }
        }

        private void btnExpType_Click(object sender, RoutedEventArgs e)
        {
            // The same button opens the income or expense type picker, depending on the loaded
            // record's direction.
            if (cshenter == false)
            {
                SelectExpenseType ac = new SelectExpenseType();
                if (ac.ShowDialog().Value)
                {
                    // Clearing ItemsSource first forces a fresh list, so a type just added in the
                    // picker can be selected.
                    cbeExpType.ItemsSource = null;
                    LoadExpType();
                    cbeExpType.SelectedItem = ac.slctcat;
                    txtCashDetail.Focus();
                }
            }
            else
            {
                SelectIncomeType si = new SelectIncomeType();
                if (si.ShowDialog().Value)
                {
                    cbeExpType.ItemsSource = null;
                    LoadIncType();
                    cbeExpType.SelectedItem = si.slctcat;
                    txtCashDetail.Focus();
                }
            }
        }

        /// <summary>
        /// Sets all direction-dependent captions and reloads the type list, replacing the expense
        /// list loaded at startup when the record is income.
        /// </summary>
        private void LoadText(bool iscashenter)
        {
            if (iscashenter == true)
            {
                txtExIncType.Text = "Gelir Türü";
                txtExpIncAmount.Text = "Giriş Tutar";
                txtExpIncDate.Text = "Giriş Tarih";
                gbExInc.Header = "Kasa Giriş Bilgileri";
                paoc.Header = "Kasa Giriş Düzenleme";
                LoadIncType();
            }
            else
            { 
                txtExIncType.Text = "Gider Türü";
                txtExpIncAmount.Text = "Çıkış Tutar";
                txtExpIncDate.Text = "Çıkış Tarih";
                gbExInc.Header = "Kasa Çıkış Bilgileri";
                paoc.Header = "Kasa Çıkış Düzenleme";
                LoadExpType();
            }
        }

        /// <summary>
        /// Reads the shared EditRow (set by the list view's edit button) and fills every field from
        /// that record. The customer name is not read from the record but looked up through its
        /// code.
        /// </summary>
        private void LoadData()
        {
            AccountingProject.Entity.C1UserData us = AccountingProject.Facade.C1UserData_Provider.GetC1UserData();
            if (us != null)
            {
                editid = us.EditRow;
                if (editid != 0)
                {
                    AccountingProject.Entity.C1Cashiering cash = AccountingProject.Facade.C1Cashiering_Provider.GetC1CashieringByID(editid);
                    if (cash != null)
                    {
                        cshenter = cash.CashEnter;
                        LoadText(cash.CashEnter);
                        txtCashAmount.Text = cash.CashAmount.ToString();
                        txtCashDetail.Text = cash.CashDetails;
                        txtCashInvoice.Text = cash.CashInvoiceNo;
                        txtCustCode.Text = cash.CashCstCode;
                        // Runs the code-to-customer lookup directly to select the customer; the
                        // handler ignores its arguments, so null is accepted.
                        txtCustCode_LostFocus(null, null);
                        // Works because the type lists are plain strings; a stored type missing
                        // from the list leaves nothing selected.
                        cbeExpType.SelectedItem = cash.CashExpType;
                        // Short date format follows the current culture, and the date editor must
                        // parse it back.
                        deDate.Text = cash.CashInvoiceDate.ToShortDateString();
                    }
                }
            }
        }

        /// <summary>
        /// Reloads the record by editid, overwrites the editable fields and saves it; CashEnter and
        /// other fields keep their stored values. Only success shows a message.
        /// </summary>
        private void EditData()
        {
            AccountingProject.Entity.C1Cashiering cash = AccountingProject.Facade.C1Cashiering_Provider.GetC1CashieringByID(editid);
            if (cash != null)
            {
                cash.CashCstCode = txtCustCode.Text;
                cash.CashCstName = cbeCustomers.Text.Trim();
                cash.CashInvoiceNo = txtCashInvoice.Text.Trim();
                // Formatting to dd.MM.yyyy and parsing back with the current culture drops the
                // time of day, e.g. 05.03.2024 14:20 becomes midnight of that day.
                string dtenter = deDate.DateTime.ToString("dd.MM.yyyy");
                cash.CashInvoiceDate = Convert.ToDateTime(dtenter);
                cash.CashAmount = Convert.ToDecimal(txtCashAmount.Text.Trim());
                // Stores the editor's text, not the selected item, because the editor is editable.
                cash.CashExpType = cbeExpType.Text;
                cash.CashDetails = txtCashDetail.Text.Trim();
                bool i = AccountingProject.Facade.C1Cashiering_Provider.UpdateC1Cashiering(cash);
                if (i)
                {
                    if (cshenter == true)
                    {
                        accmsgbox = new AccountingMsgBox("", "Kasa Girişi Başarıyla Güncellendi.", "ok");
                        accmsgbox.ShowDialog();
                    }
                    else
                    {
                        accmsgbox = new AccountingMsgBox("", "Kasa Çıkışı Başarıyla Güncellendi.", "ok");
                        accmsgbox.ShowDialog();
                    }
                }
            }
        }

        /// <summary>
        /// Checks fields in form order and focuses the first empty one; an amount of exactly "0" is
        /// rejected, but "0.00" passes.
        /// </summary>
        private Boolean CheckUserInput()
        {
            if (cbeCustomers.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Müşteri Seçiniz!", "warning");
                accmsgbox.ShowDialog();
                cbeCustomers.Focus();
                return false;
            }
            if (txtCustCode.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Müşteri Kodu Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtCustCode.Focus();
                return false;
            }
            if (txtCashInvoice.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Evrak No Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtCashInvoice.Focus();
                return false;
            }
            if (deDate.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Çıkış Tarihi Giriniz!", "warning");
                accmsgbox.ShowDialog();
                deDate.Focus();
                return false;
            }
            if (txtCashAmount.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Çıkış Tutarı Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtCashAmount.Focus();
                return false;
            }
            if (txtCashAmount.Text == "0")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Çıkış Tutarı Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtCashAmount.Focus();
                return false;
            }
            // Compares the type text with "0", so an empty type passes this check.
            if (cbeExpType.Text == "0")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Gider Türü Seçiniz!", "warning");
                accmsgbox.ShowDialog();
                cbeExpType.Focus();
                return false;
            }
            return true;
        }
         
        /// <summary>
        /// The customer editor binds to the whole DataTable; its value column supplies the int IDs
        /// unboxed above.
        /// </summary>
        private void LoadCustomers()
        {
            DataTable customers = AccountingProject.Facade.C1Customers_Provider.GetAllC1Customers();
            cbeCustomers.ItemsSource = customers;
        }

        private void LoadExpType()
        {
            // Editable with text search off, so a typed type name is kept as entered.
            cbeExpType.IsEditable = true;
            cbeExpType.IsTextSearchEnabled = false;
            List<string> et = AccountingProject.Facade.C1ExpenseType_Provider.GetAllC1ExpenseTypeList();
            cbeExpType.ItemsSource = et;
        }

        private void LoadIncType()
        {
            cbeExpType.IsEditable = true;
            cbeExpType.IsTextSearchEnabled = false;
            List<string> et = AccountingProject.Facade.C1IncomeType_Provider.GetAllC1IncomeTypeList();
            cbeExpType.ItemsSource = et;
        }

        /// <summary>
        /// Reads the login name from settings.ini in the application folder; the default " " is
        /// used when the key is absent.
        /// </summary>
        private void UserAuthentication()
        {
            AccountingProject.DataAccess.IniFile ini = new DataAccess.IniFile(System.Windows.Forms.Application.StartupPath + "\\" + "settings.ini");
            string uname = ini.GetString("USER", "login", " ");

                AccountingProject.Entity.C1Users user = AccountingProject.Facade.C1Users_Provider.GetC1UsersByUserName(uname);
                if (user != null)
                {
                    is_edt = user.IsEdit;
                }
        }
    }
}
