/*
 * Records a cash exit. The form collects an optional customer, a date, an amount, an expense type
 * and details. btnSave_Click stores a cashiering row and, when a customer is chosen, a statement
 * line that lowers that customer's balance. Both rows share one link key built from the customer
 * code and the last cashiering ID. A save must pass, in order, the insert right read from
 * settings.ini at load, a cap on stored exits in demo builds, and the field checks. The customer
 * combo and the code box fill each other, and stmt_saved carries the statement result from
 * InsertAccStatement back to the save handler.
 */
#region USINGS

using AccountingProject.DataAccess;
using AccountingProject.Entity;
using AccountingProject.Facade;
using AccountingProject.Properties;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.WindowsUI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

#endregion

namespace AccountingProject.View
{
    /// <summary>
    /// Interaction logic for AccountingCashieringExit.xaml
    /// </summary>
    public partial class AccountingCashieringExit : UserControl
    {
        #region PRIVATE VARIABLES
        private AccountingMsgBox accmsgbox = null;

        /// <summary>
        /// Insert permission of the user from settings.ini. It stays false when that user isn't
        /// found, and btnSave_Click then only shows a message.
        /// </summary>
        private bool is_ins = false;

        /// <summary>
        /// False when the last statement line could not be stored.
        /// </summary>
        private bool stmt_saved = true;
        #endregion

        public AccountingCashieringExit()
        {
            InitializeComponent();
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Window window = Window.GetWindow(this);
            // Each Loaded adds one KeyDown subscription plus an Unloaded delegate that removes it
            // from the same captured window.
            window.KeyDown += window_KeyDown;
            Unloaded += delegate { window.KeyDown -= window_KeyDown; };

            UserAuthentication();
            // The form is cleared before the combo sources load, and ClearText also puts focus in
            // the customer box.
            ClearText();
            LoadCustomers();
            LoadExpType();
        }


        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            NavigationFrame parent = LayoutHelper.FindParentObject<NavigationFrame>(this);

            if (parent != null)
            {
                parent.BackNavigationMode = BackNavigationMode.Root;
                parent.GoBack();
            }
        }
        private void window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Back)
            {
                NavigationFrame parent = LayoutHelper.FindParentObject<NavigationFrame>(this);

                if (parent != null)
                    parent.GoBack();
                else { }
            }
            else { }
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Checks run in order: permission, demo limit, then field validation. Each failure
            // shows a message and stores nothing.
            if (is_ins == true)
            {
                if (ControlDemoLimit())
                {
                    if (CheckUserInput())
                    {
                        C1Cashiering lcashiering = new C1Cashiering();
                        lcashiering.CashRecDate = DateTime.Now;
                        lcashiering.CashCstCode = txtCustCode.Text;
                        lcashiering.CashCstName = cbeCustomers.Text.Trim();
                        lcashiering.CashInvoiceNo = txtCashInvoice.Text.Trim();

                        // Round-tripping through a dd.MM.yyyy string drops the time of day,
                        // keeping only the chosen date.
                        string incdate = deDate.DateTime.ToString("dd.MM.yyyy");
                        lcashiering.CashInvoiceDate = Convert.ToDateTime(incdate);

                        string amount = txtCashAmount.Text.Trim();
                        // A period becomes a comma before parsing, so "12.50" is read as "12,50".
                        // Whether that yields 12.50 depends on the current culture's decimal
                        // separator.
                        amount = amount.Replace('.', ',');
                        decimal cashAmount;
                        // A failed parse stops the save before any row is stored.
                        if (!decimal.TryParse(amount, out cashAmount))
                        {
                            accmsgbox = new AccountingMsgBox("", "Lütfen Çıkış Tutarı Giriniz!", "warning");
                            accmsgbox.ShowDialog();
                            txtCashAmount.Focus();
                            return;
                        }
                        lcashiering.CashAmount = cashAmount;
                        lcashiering.CashPaymentInstallment = "";
                        lcashiering.CashExpType = cbeExpType.Text;
                        lcashiering.CashDetails = txtCashDetail.Text.Trim();

                        // The link key joins the customer code and the last cashiering ID. For
                        // example, code C001 with LastID 57 gives "C001-Exit-57", and no code
                        // gives "-Exit-57". The same key is written to the statement line.
                        int LastID = C1Cashiering_Provider.GetC1CashieringLastID();

                        string csh_payins = txtCustCode.Text.Trim() + "-Exit-" + (LastID).ToString();
                        lcashiering.CashPaymentInstallment = csh_payins;
                        // CashEnter false marks the row as an exit. CashSalesBuy false is the
                        // state the entry list's delete path permits.
                        lcashiering.CashEnter = false;
                        lcashiering.CashSalesBuy = false;

                        // The pay type depends on whether both a customer name and a code are
                        // present.
                        if (cbeCustomers.Text != "" && txtCustCode.Text != "")
                        {
                            lcashiering.CashPayType = "Alış-Peşinat";
                        }
                        else
                        {
                            lcashiering.CashPayType = "Muhtelif";
                        }

                        bool result = C1Cashiering_Provider.InsertC1Cashiering(lcashiering);
                        if (result == true)
                        {
                            // The statement is attempted only after the cash row was stored. If it
                            // fails, the cash row stays and the form keeps its input, because
                            // ClearText runs only on success.
                            InsertAccStatement(csh_payins);

                            if (stmt_saved)
                            {
                                accmsgbox = new AccountingMsgBox("", "Kasa Çıkışı Başarıyla Eklendi.", "ok");
                                accmsgbox.ShowDialog();
                                ClearText();
                            }
                            else
                            {
                                accmsgbox = new AccountingMsgBox("", "Cari Hesap Hareketi Eklenemedi!", "warning");
                                accmsgbox.ShowDialog();
                            }
                        }
                    }
                }
                else
                {
                    accmsgbox = new AccountingMsgBox("Demo Sürümü Limitine Ulaştınız!", "Artık Kasa Çıkışı Yapamazsınız.", "warning");
                    accmsgbox.ShowDialog();
                }
            }
            else
            {
                accmsgbox = new AccountingMsgBox("Ekleme Yetkiniz Yok!", "Lütfen Sistem Yöneticisine Haber Veriniz.", "info");
                accmsgbox.ShowDialog();
            }
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {

            ClearText();
        }

        /// <summary>
        /// Fills the code box from the selected customer. Picking the blank first row leaves Text
        /// empty, so the code box is left as it is, and a null lookup clears it.
        /// </summary>
        private void cbeCustomers_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            if (cbeCustomers.Text != "")
            {
                int ID = (int)cbeCustomers.EditValue;
                C1Customers lcustomer = C1Customers_Provider.GetC1CustomersByID(ID);

                if (lcustomer != null)
                {
                    txtCustCode.Text = lcustomer.CustCode;
                }
                else
                {
                    txtCustCode.Text = "";
                }
            }
        }

        /// <summary>
        /// Reverse lookup by typed code. A match selects that customer in the combo, while an
        /// unknown code empties the customer box and keeps the typed code.
        /// </summary>
        private void txtCustCode_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtCustCode.Text != "")
            {
                C1Customers lcustomer = C1Customers_Provider.GetC1CustomersByCustCode(txtCustCode.Text.Trim());

                if (lcustomer != null)
                {
                    cbeCustomers.EditValue = lcustomer.ID;
                }
                else
                {
                    cbeCustomers.Text = "";
                }
            }
        }
        /// <summary>
        /// After the expense type dialog closes with OK, the list is reloaded so a newly added type
        /// exists in it. The returned slctcat is then selected and focus moves to the details.
        /// </summary>
        private void btnExpType_Click(object sender, RoutedEventArgs e)
        {
            SelectExpenseType selexc = new SelectExpenseType();
            if (selexc.ShowDialog().Value == true)
            {
                cbeExpType.ItemsSource = null;
                LoadExpType();
                cbeExpType.SelectedItem = selexc.slctcat;
                txtCashDetail.Focus();
            }
        }

        /// <summary>
        /// Tab with typed text selects the first list item, since text search is disabled in
        /// LoadExpType and typing alone selects nothing.
        /// </summary>
        private void cbeExpType_KeyDown(object sender, KeyEventArgs e)
        {
            if (cbeExpType.Text != "")
            {
                if (e.Key == Key.Tab)
                {
                    cbeExpType.SelectedIndex = 0;
                }
            }
            else
            {
            }
        }

        private void ClearText()
        {
            cbeCustomers.Text = "";
            txtCustCode.Text = "";
            txtCashInvoice.Text = "";
            // The date box is reset to today, so the empty-date check in CheckUserInput only fails
            // if the user clears it.
            deDate.Text = DateTime.Now.ToString("dd.MM.yyyy");
            txtCashAmount.Clear();

            cbeExpType.Text = "";
            txtCashDetail.Text = "";

            cbeCustomers.Focus();
        }

        /// <summary>
        /// Only empty values and the literal "0" are rejected. Input such as "0,00" passes, and
        /// non-numeric text passes here but is rejected when the amount is parsed on save.
        /// </summary>
        private bool CheckUserInput()
        {
            if (deDate.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Çıkış Tarihi Giriniz!", "warning");
                accmsgbox.ShowDialog();
                deDate.Focus();
                return false;
            }

            else if (txtCashAmount.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Çıkış Tutarı Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtCashAmount.Focus();
                return false;
            }
            else if (txtCashAmount.Text == "0")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Çıkış Tutarı Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtCashAmount.Focus();
                return false;
            }
            else if (cbeExpType.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Gider Türü Seçiniz!", "warning");
                accmsgbox.ShowDialog();
                cbeExpType.Focus();
                return false;
            }
            else
            {
                return true;
            }
        }

        private void LoadCustomers()
        {
            // A blank row with ID 0 is inserted at the top so the combo offers an empty choice.
            DataTable dt = C1Customers_Provider.GetAllC1CustomersIDandTitle();

            DataRow dr = dt.NewRow();
            dr["ID"] = 0;
            dr["CustTitle"] = "";
            dt.Rows.InsertAt(dr, 0);

            cbeCustomers.ItemsSource = dt;
        }

        private void LoadExpType()
        {
            // Editable with text search off, so a typed expense type is kept as entered and only
            // checked for being non-empty.
            cbeExpType.IsEditable = true;
            cbeExpType.IsTextSearchEnabled = false;

            List<string> list = C1ExpenseType_Provider.GetAllC1ExpenseTypeList();
            cbeExpType.ItemsSource = list;
        }

        /// <summary>
        /// Writes a statement line only when both customer fields are filled. Otherwise stmt_saved
        /// stays true and the save is reported as done.
        /// </summary>
        private void InsertAccStatement(string cshpayins)
        {
            stmt_saved = true;
            if (cbeCustomers.Text.Trim() != "" && txtCustCode.Text.Trim() != "")
            {
                int custid = (int)cbeCustomers.EditValue;
                // The new balance is the customer's last balance minus this exit. For example, a
                // last balance of 500 and an amount of 120 give AccAmount -120 and
                // AccBalanceAmount 380.
                decimal amount_last = C1AccountingStatement_Provider.GetC1AccountingStatementLastAccBalanceAmount(custid);

                C1AccountingStatement lacc = new C1AccountingStatement();
                lacc.AccCustID = custid;
                DateTime daterec = DateTime.Now;
                lacc.AccRecDate = daterec;
                lacc.AccPaymentPeriod = "ÇIKIŞ";

                // The payment date is the chosen day plus the current time, each part zero-padded,
                // so 9:05:07 becomes 09:05:07.
                string datepaym = deDate.DateTime.ToString("dd.MM.yyyy");
                string hour = daterec.Hour.ToString().PadLeft(2, '0');
                string minute = daterec.Minute.ToString().PadLeft(2, '0');
                string second = daterec.Second.ToString().PadLeft(2, '0');
                datepaym = datepaym + " " + hour + ":" + minute + ":" + second;

                lacc.AccPaymentDate = Convert.ToDateTime(datepaym);

                string amount = txtCashAmount.Text.Trim();
                // This is the same period-to-comma step as in btnSave_Click, so text that passed
                // TryParse there converts here too.
                amount = amount.Replace('.', ',');
                decimal amt = Convert.ToDecimal(amount);
                lacc.AccAmount = (0 - amt);
                lacc.AccBalanceAmount = (amount_last - amt);

                // Without details, the note is the amount formatted with grouping, two decimals
                // and ₺, followed by a fixed suffix.
                if (txtCashDetail.Text.Trim() == "")
                {
                    lacc.AccPaymentNote = amt.ToString("#,#.00 ₺") + " - NAKİT";
                }
                else
                {
                    lacc.AccPaymentNote = txtCashDetail.Text.Trim();
                }

                lacc.AccCashPaymentInstallment = cshpayins;
                lacc.AccSttExIncType = cbeExpType.Text;

                bool result = C1AccountingStatement_Provider.InsertC1AccountingStatement(lacc);
                // This result chooses between the success message and the warning in
                // btnSave_Click.
                stmt_saved = result;

            }
            else { }
        }

        /// <summary>
        /// Stored exits are counted only when IsDemoProg is "1". With 29 rows another save is
        /// allowed, and with 30 or more it is blocked. A null table allows the save.
        /// </summary>
        private bool ControlDemoLimit()
        {
            bool is_demo = AccountingProject.Properties.Resources.IsDemoProg == "1" ? true : false;
            bool ret_val = true;

            if (is_demo == true)
            {
                DataTable dt = C1Cashiering_Provider.GetAllC1CashieringExit();
                if (dt != null)
                {
                    int rows_count = dt.Rows.Count;
                    if (rows_count >= 30)
                    {
                        ret_val = false;
                    }
                    else
                    {
                        ret_val = true;
                    }
                }
            }
            return ret_val;
        }

        private void UserAuthentication()
        {
            AccountingProject.DataAccess.IniFile ini12 = new AccountingProject.DataAccess.IniFile(System.Windows.Forms.Application.StartupPath + "\\settings.ini");
            string login_txt = ini12.GetString("USER", "login", " ");

            AccountingProject.Entity.C1Users lusr = AccountingProject.Facade.C1Users_Provider.GetC1UsersByUserName(login_txt);
            if (lusr != null)
            {
                is_ins = lusr.IsInsert;
            }
        }
    }
}
