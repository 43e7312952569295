/*
 * Shows cash register movements in a grid, with entry, exit and balance totals, and lets the user
 * filter by date range, delete a movement or mark one for editing. On load, the control reads the
 * delete permission and fills the group box headers, the current month's grid and two totals
 * panels. The first panel covers all records and the second covers the current month. A search
 * replaces the grid and the second panel with the chosen date range. The range totals reach the
 * panel through the ent_amount and ext_amount fields, which SearchData and its helpers fill before
 * LoadCashDatadt2 reads them. A delete refreshes the grid and both panels, then restores the month
 * headers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Data;
using DevExpress.Xpf.WindowsUI;
using System.Windows.Input;
using AccountingProject.Facade;
using AccountingProject.Entity;
using AccountingProject.DataAccess;
using DevExpress.Xpf.Charts;

namespace AccountingProject.View
{
    public partial class AccountingCashiering : UserControl
    {
        #region Messages

        /// <summary>
        /// Dialog references reused by each handler; each one is a new instance per message and is
        /// shown modally.
        /// </summary>
        AccountingMsgBoxDR accmsgboxdr = null;
        AccountingMsgBox accmsgbox = null;
        /// <summary>
        /// Delete permission of the logged-in user, set by UserAuthentication; it stays false if no
        /// matching user is found, so deletion is refused.
        /// </summary>
        bool is_del = false;
        /// <summary>
        /// Entry and exit sums of the last date search, written by SearchData, LoadData or
        /// LoadDataSmall and read by LoadCashDatadt2.
        /// </summary>
        decimal ent_amount = 0, ext_amount = 0;

        #endregion

        public AccountingCashiering()
        {
            InitializeComponent();
        }

        #region Methods

        void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Add event listener
            Window window = Window.GetWindow(this);
            // Backspace is handled at window level, so it navigates back no matter which control
            // has focus; the Unloaded handler removes the subscription so a discarded control
            // stops reacting.
            window.KeyDown += window_KeyDown;
            Unloaded += delegate { window.KeyDown -= window_KeyDown; };
            // Process
            UserAuthentication();
            LoadGroupBoxHeader();
            LoadDataFirst();
            LoadCashData();
            LoadCashDatadt();
        }

        /// <summary>
        /// Setting BackNavigationMode to Root makes GoBack return to the frame's first page instead
        /// of the previous one, unlike the Backspace handler.
        /// </summary>
        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            NavigationFrame parent = DevExpress.Xpf.Core.Native.LayoutHelper.FindParentObject<NavigationFrame>(this);
            if (parent != null)
            {
                parent.BackNavigationMode = BackNavigationMode.Root;
                parent.GoBack();
            }
        }

        void window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Back)
            {
                NavigationFrame parent = DevExpress.Xpf.Core.Native.LayoutHelper.FindParentObject<NavigationFrame>(this);
                if (parent != null)
                {
                    parent.GoBack();
                }
            }
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // The delete flow runs in this order: permission, focused row ID, record lookup,
            // CashSalesBuy check, confirmation, delete, linked cleanup, then refresh.
            if (is_del)
            {
                object idv = gcCashiering.GetFocusedRowCellValue("ID");
                if (idv == null) return;
                int idx = (int)idv;
                C1Cashiering c1c = C1Cashiering_Provider.GetC1CashieringByID(idx);
                if (c1c != null)
                {
                    string cashpai = c1c.CashPaymentInstallment;
                    // Both flags are read before the delete, because the record cannot be looked
                    // up once it is removed.
                    bool cashEnter = (bool)c1c.CashEnter;
                    bool cashSalesBuy = (bool)c1c.CashSalesBuy;
                    // Records with CashSalesBuy set cannot be deleted from here; only manually
                    // entered movements go on to the confirmation dialog.
                    if (!cashSalesBuy)
                    {
                        accmsgboxdr = new AccountingMsgBoxDR("", "");
                        // ShowDialog returns a nullable bool, and only a true result proceeds to
                        // the delete.
                        if (accmsgboxdr.ShowDialog().Value)
                        {
                            bool result = C1Cashiering_Provider.DeleteC1Cashiering(idx);
                            if (result)
                            {
                                // Clear Table C1AccountingPayments & C1AccountingInstallment
                                if (cashEnter)
                                {
                                    DeleteAccPayandIns(cashpai);
                                }
                                accmsgbox = new AccountingMsgBox("", "Kasa Hareketi Silindi.", "info");
                                accmsgbox.ShowDialog();
                                // The reloads restore the current-month view after a delete, even
                                // if a date search was showing, and ClearText then resets the date
                                // editors and headers to match.
                                LoadDataFirst();
                                LoadCashData();
                                LoadCashDatadt();
                                ClearText();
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

        /// <summary>
        /// Only stores the focused row ID in the shared user data record as EditRow; nothing here
        /// opens an editor, so any code that performs the edit must read that value back.
        /// </summary>
        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            object idv = gcCashiering.GetFocusedRowCellValue("ID");
            if (idv == null) return;
            int idx = (int)idv;
            // Update User Data -> Cashiering -> Edit Row
            C1UserData c1u = C1UserData_Provider.GetC1UserData();
            if (c1u != null)
            {
                c1u.EditRow = idx;
                C1UserData_Provider.UpdateC1UserData(c1u);
            }
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            gbCashiering.Header = "Tarih Aralığı Kasa Hareketleri";
            txtblckCashAmount.Text = "Tarih Aralığı Kasa Bilgileri";
            // SearchData must run first, because LoadCashDatadt2 shows the ent_amount and
            // ext_amount values that the search sets.
            SearchData();
            LoadCashDatadt2();
        }

        void ClearText()
        {
            deBeginDate.Text = "";
            deEndDate.Text = "";
            // Restores the month-based headers that btnSearch_Click replaced with the date-range
            // wording.
            LoadGroupBoxHeader();
        }

        void LoadGroupBoxHeader()
        {
            string month = "";
            // DateTime.Now.Month is always 1 to 12, so the default branch leaves month empty only
            // in theory.
            switch (DateTime.Now.Month)
            {
                case 1:
                    month = "Ocak";
                    break;
                case 2:
                    month = "Şubat";
                    break;
                case 3:
                    month = "Mart";
                    break;
                case 4:
                    month = "Nisan";
                    break;
                case 5:
                    month = "Mayıs";
                    break;
                case 6:
                    month = "Haziran";
                    break;
                case 7:
                    month = "Temmuz";
                    break;
                case 8:
                    month = "Ağustos";
                    break;
                case 9:
                    month = "Eylül";
                    break;
                case 10:
                    month = "Ekim";
                    break;
                case 11:
                    month = "Kasım";
                    break;
                case 12:
                    month = "Aralık";
                    break;
                default:
                    break;
            }
            // Process
            gbCashiering.Header = month + " Ayı Kasa Hareketleri";
            txtblckCashAmount.Text = month + " Ayı Bakiye Bilgileri";
        }

        void LoadDataFirst()
        {
            // Builds the first day of the current month in dd.MM.yyyy form: removing the first two
            // characters drops the day digits and leaves ".MM.yyyy", and "01" is put in front of
            // that.
            string first_date = DateTime.Now.ToString("dd.MM.yyyy");
            first_date = first_date.Remove(0, 2);
            first_date = "01" + first_date;
            DataTable dt = C1Cashiering_Provider.GetC1CashieringByCashInvoiceDate(first_date);
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        bool cash_enter = (bool)row["CashEnter"];
                        if (cash_enter)
                        {
                            // The sign is written into the CashAmount cell itself for display; the
                            // totals are computed separately in LoadCashData and LoadCashDatadt.
                            row["CashAmount"] = "+" + row["CashAmount"];
                        }
                        else
                        {
                            row["CashAmount"] = "-" + row["CashAmount"];
                        }
                    }
                }
            }
            // Assigned even when dt is null, which leaves the grid without a source.
            gcCashiering.ItemsSource = dt;
        }

        /// <summary>
        /// Totals across all cashiering records, not only the current month. For example, entries
        /// of 500 and exits of 700 give a total of -200, shown with the ARGB(255,247,138,9) brush,
        /// while a total of 0 or more is shown in green.
        /// </summary>
        void LoadCashData()
        {
            DataTable dt_enter = C1Cashiering_Provider.GetC1CashieringCashEnterTrue();
            decimal enter_sum = 0;
            for (int i = 0; i < dt_enter.Rows.Count; i++)
            {
                // Convert.ToDecimal accepts whatever numeric type the provider returns for
                // CashAmount.
                decimal d = Convert.ToDecimal(dt_enter.Rows[i]["CashAmount"]);
                enter_sum += d;
            }
            txtEnterCash.Text = enter_sum.ToString() + " TL";

            DataTable dt_exit = C1Cashiering_Provider.GetC1CashieringCashEnterFalse();
            decimal exit_sum = 0;
            for (int i = 0; i < dt_exit.Rows.Count; i++)
            {
                decimal d = Convert.ToDecimal(dt_exit.Rows[i]["CashAmount"]);
                exit_sum += d;
            }
            txtExitCash.Text = exit_sum.ToString() + " TL";

            decimal total = 0;
            total = enter_sum - exit_sum;
            txtTotalCash.Text = total.ToString();
            if (total < 0)
            {
                SolidColorBrush bblue = new SolidColorBrush(Color.FromArgb(255, 247, 138, 9));
                txtTotalCash.Foreground = bblue;
            }
            else
            {
                txtTotalCash.Foreground = Brushes.Green;
            }
        }

        /// <summary>
        /// Same calculation as LoadCashData, but the provider calls take the first day of the
        /// current month, so the second panel shows this month's figures.
        /// </summary>
        void LoadCashDatadt()
        {
            string first_date = DateTime.Now.ToString("dd.MM.yyyy");
            first_date = first_date.Remove(0, 2);
            first_date = "01" + first_date;
            DataTable dt_enter = C1Cashiering_Provider.GetC1CashieringCashEnterTrue(first_date);
            decimal enter_sum = 0;
            for (int i = 0; i < dt_enter.Rows.Count; i++)
            {
                decimal d = Convert.ToDecimal(dt_enter.Rows[i]["CashAmount"]);
                enter_sum += d;
            }
            txtdtEnterCash.Text = enter_sum.ToString() + " TL";

            DataTable dt_exit = C1Cashiering_Provider.GetC1CashieringCashEnterFalse(first_date);
            decimal exit_sum = 0;
            for (int i = 0; i < dt_exit.Rows.Count; i++)
            {
                decimal d = Convert.ToDecimal(dt_exit.Rows[i]["CashAmount"]);
                exit_sum += d;
            }
            txtdtExitCash.Text = exit_sum.ToString() + " TL";

            decimal total = 0;
            total = enter_sum - exit_sum;
            txtdtTotalCash.Text = total.ToString();
            if (total < 0)
            {
                SolidColorBrush bblue = new SolidColorBrush(Color.FromArgb(255, 247, 138, 9));
                txtdtTotalCash.Foreground = bblue;
            }
            else
            {
                txtdtTotalCash.Foreground = Brushes.Green;
            }
        }

        /// <summary>
        /// Does no querying of its own; it only formats the sums left by the last search, so
        /// calling it before SearchData would show stale or zero values.
        /// </summary>
        void LoadCashDatadt2()
        {
            txtdtEnterCash.Text = ent_amount.ToString();
            txtdtExitCash.Text = ext_amount.ToString();
            decimal total = 0;
            total = ent_amount - ext_amount;
            txtdtTotalCash.Text = total.ToString();
            if (total < 0)
            {
                SolidColorBrush bblue = new SolidColorBrush(Color.FromArgb(255, 247, 138, 9));
                txtdtTotalCash.Foreground = bblue;
            }
            else
            {
                txtdtTotalCash.Foreground = Brushes.Green;
            }
        }

        /// <summary>
        /// Both deletes use the same CashPaymentInstallment key; the installments are removed
        /// before the payments.
        /// </summary>
        void DeleteAccPayandIns(string cshpayins)
        {
            C1AccountingInstallment_Provider.DeleteC1AccountingInstallmentByAccInsCashPaymentInstallment(cshpayins);
            C1AccountingPayments_Provider.DeleteC1AccountingPaymentsByAccCashPaymentInstallment(cshpayins);
        }

        void SearchData()
        {
            // Chooses a query from which date editors are filled. Both filled uses the between
            // query. Only the begin date uses LoadData with that date. Only the end date uses
            // LoadDataSmall. Neither filled uses LoadData with a fixed early date, which widens
            // the search to all older records.
            if (deBeginDate.Text != "" && deEndDate.Text != "")
            {
                string bdate = deBeginDate.DateTime.ToString("dd.MM.yyyy");
                string edate = deEndDate.DateTime.ToString("dd.MM.yyyy");
                DataTable dt = C1Cashiering_Provider.GetC1CashieringByCashInvoiceDateBetween(bdate, edate);
                decimal enter_sum = 0, exit_sum = 0;
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            // The amount is read as a decimal before the cell is rewritten with
                            // its sign; doing it in the other order would make the cast read a
                            // string.
                            decimal _total = (decimal)row["CashAmount"];
                            bool cash_enter = (bool)row["CashEnter"];
                            if (cash_enter)
                            {
                                enter_sum += _total;
                                row["CashAmount"] = "+" + row["CashAmount"];
                            }
                            else
                            {
                                exit_sum += _total;
                                row["CashAmount"] = "-" + row["CashAmount"];
                            }
                        }
                    }
                }
                // Set even when dt is null or empty, so the range panel then shows zeros instead
                // of keeping the previous search's sums.
                ent_amount = enter_sum;
                ext_amount = exit_sum;
                gcCashiering.ItemsSource = dt;
            }
            else if (deBeginDate.Text != "" && deEndDate.Text == "")
            {
                LoadData(deBeginDate.DateTime.ToString("dd.MM.yyyy"));
            }
            else if (deBeginDate.Text == "" && deEndDate.Text != "")
            {
                LoadDataSmall(deEndDate.DateTime.ToString("dd.MM.yyyy"));
            }
            else
            {
                LoadData("01.01.1900");
            }
        }
        
        /// <summary>
        /// Uses the same provider query that LoadDataFirst calls with the month's first day, and
        /// also records the entry and exit sums for LoadCashDatadt2.
        /// </summary>
        void LoadData(string date)
        {
            DataTable dt = C1Cashiering_Provider.GetC1CashieringByCashInvoiceDate(date);
            decimal enter_sum = 0, exit_sum = 0;
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        decimal _total = (decimal)row["CashAmount"];
                        bool cash_enter = (bool)row["CashEnter"];
                        if (cash_enter)
                        {
                            enter_sum += _total;
                            row["CashAmount"] = "+" + row["CashAmount"];
                        }
                        else
                        {
                            exit_sum += _total;
                            row["CashAmount"] = "-" + row["CashAmount"];
                        }
                    }
                }
            }
            ent_amount = enter_sum;
            ext_amount = exit_sum;
            gcCashiering.ItemsSource = dt;
        }

        /// <summary>
        /// Same as LoadData but uses the provider's CashInvoiceDateSmall query with the end date
        /// only.
        /// </summary>
        void LoadDataSmall(string enddate)
        {
            DataTable dt = C1Cashiering_Provider.GetC1CashieringByCashInvoiceDateSmall(enddate);
            decimal enter_sum = 0, exit_sum = 0;
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        decimal _total = (decimal)row["CashAmount"];
                        bool cash_enter = (bool)row["CashEnter"];
                        if (cash_enter)
                        {
                            enter_sum += _total;
                            row["CashAmount"] = "+" + row["CashAmount"];
                        }
                        else
                        {
                            exit_sum += _total;
                            row["CashAmount"] = "-" + row["CashAmount"];
                        }
                    }
                }
            }
            ent_amount = enter_sum;
            ext_amount = exit_sum;
            gcCashiering.ItemsSource = dt;
        }

        void UserAuthentication()
        {
            // The login name comes from the USER section of settings.ini in the application
            // startup folder, with a single space as the default when the key is absent.
            IniFile ini = new IniFile(System.Windows.Forms.Application.StartupPath + "\\settings.ini");
            string _username = ini.GetString("USER", "login", " ");
            string invUsername = EncDec.EncryptString(_username);
            // The user is looked up by the plain name read from the file.
            C1Users c1users = C1Users_Provider.GetC1UsersByUserName(_username);
            if (c1users != null)
            {
                is_del = c1users.IsDelete;
            }
        }

        #endregion

      
    }
}
