/*
 * Lists one customer's account statement in a grid and shows the latest balance in red when
 * negative and green otherwise. LoadData takes the customer ID from the stored user data and
 * fetches the title, balance and statement rows. It adds an icon path to each row from the payment
 * period or the amount's sign. The same table feeds the Excel report button, and the detail button
 * opens the detail window for the focused row. Backspace on the host window navigates back while
 * the control is loaded.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.WindowsUI;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace AccountingProject.View
{
    /// <summary>
    /// Interaction logic for AccountingReportCstStatement.xaml
    /// </summary>
    public partial class AccountingReportCstStatement : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Statement rows from the last LoadData, shared by the grid and the report button; null or
        /// zero rows make the report button warn instead of exporting.
        /// </summary>
        DataTable dt = null;
        AccountingMsgBox accmsgbox = null;
        /// <summary>
        /// The window that received the KeyDown subscription, kept so Unloaded detaches from that
        /// same window without looking it up again.
        /// </summary>
        Window hostWindow = null;
        public AccountingReportCstStatement()
        {
            InitializeComponent();
            // Subscribed once here rather than in Loaded, so repeated load cycles never stack
            // Unloaded handlers.
            Unloaded += UserControl_Unloaded;
        }

        /// <summary>
        /// The handler is attached on every Loaded event and detached on Unloaded, so the window
        /// holds at most one KeyDown subscription for this control.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Window window = Window.GetWindow(this);
            hostWindow = window;
            window.KeyDown -= window_KeyDown;
            window.KeyDown += window_KeyDown;

            LoadData();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (hostWindow != null)
            {
                hostWindow.KeyDown -= window_KeyDown;
                hostWindow = null;
            }
        }

        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            NavigationFrame navFrame = LayoutHelper.FindParentObject<NavigationFrame>(this);
            if (navFrame != null)
            {
                // Root mode makes this GoBack return to the frame's first page instead of the
                // previous one, and the mode stays set on the frame afterwards.
                navFrame.BackNavigationMode = BackNavigationMode.Root;
                navFrame.GoBack();
            }
        }

        private void window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Back)
            {
                NavigationFrame navFrame = LayoutHelper.FindParentObject<NavigationFrame>(this);
                if (navFrame != null)
                {
                    // Uses whatever back mode the frame currently has, so after the home button
                    // has set Root, Backspace also jumps to the first page.
                    navFrame.GoBack();
                }
            }
        }

        private void btnReport_Click(object sender, RoutedEventArgs e)
        {
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    WaitWindowExcel wW = new WaitWindowExcel(dt,"accstate");
                    wW.ShowDialog();
                }
                else
                {
                    accmsgbox = new AccountingMsgBox("Kayıt Yok!", "Raporlama Yapılmadı.", "warning");
                    accmsgbox.ShowDialog();
                }
            }
            else
            {
                accmsgbox = new AccountingMsgBox("Kayıt Yok!", "Raporlama Yapılmadı.", "warning");
                accmsgbox.ShowDialog();
            }
        }

        private void btnDetail_Click(object sender, RoutedEventArgs e)
        {
            // Reads ID from the focused row, not from the row whose button was clicked. Nothing
            // opens if no row is focused or the cell is null.
            object cshidValue = gcCashiering.GetFocusedRowCellValue("ID");
            if (cshidValue == null) return;
            // This is an unboxing cast, so the ID column must hold int values exactly; any other
            // numeric type throws here.
            int cshid = (int)cshidValue;
            AccountingReportCstStateDetail acdwin = new AccountingReportCstStateDetail(cshid);
            acdwin.ShowDialog();
        }

        private void LoadData()
        {
            AccountingProject.Entity.C1UserData data = AccountingProject.Facade.C1UserData_Provider.GetC1UserData();
            if (data != null)
            {
                // The stored user data's EditRow is taken as the customer ID, so this control
                // shows whichever customer that field points to at load time.
                int CustID = data.EditRow;
                AccountingProject.Entity.C1Customers cst = AccountingProject.Facade.C1Customers_Provider.GetC1CustomersByID(CustID);
                if (cst != null)
                {
                    gbCashiering.Header = cst.CustTitle + " Adlı Müşterinin Hesap Ekstresi";
                }
                else
                {
                    // A missing customer only blanks the header; the balance and rows are still
                    // queried with the same ID.
                    gbCashiering.Header = "";
                }
                decimal cashamt = AccountingProject.Facade.C1AccountingStatement_Provider.GetC1AccountingStatementLastAccBalanceAmount(CustID);
                txtTotalCash.Text = cashamt.ToString();
                // Example: a balance of -150 shows red, while 0 or 75 shows green.
                if (cashamt < 0)
                {
                    txtTotalCash.Foreground = Brushes.Red;
                }
                else
                {
                    txtTotalCash.Foreground = Brushes.Green;
                }

                dt = AccountingProject.Facade.C1AccountingStatement_Provider.GetC1AccountingStatementByAccCustID(CustID);

                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        // The column is added only when there are rows, so an empty table reaches
                        // the grid without the icon column.
                        dt.Columns.Add("FullImgPath", typeof(string));
                        string icopath = Path.Combine(System.Windows.Forms.Application.StartupPath, @"Icon\");

                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            // Matching uses Contains and checks entry before exit, so a period
                            // text holding both words gets the enter icon.
                            if (dt.Rows[i]["AccPaymentPeriod"].ToString().Contains("GİRİŞ"))
                            {
                                dt.Rows[i]["FullImgPath"] = icopath + @"\" + "enter.png";
                            }
                            else if (dt.Rows[i]["AccPaymentPeriod"].ToString().Contains("ÇIKIŞ"))
                            {
                                dt.Rows[i]["FullImgPath"] = icopath + @"\" + "exit.png";
                            }
                            else 
                            {
                                // For other periods the icon follows the sign: -20 gets the exit
                                // icon, while 0 or 35 gets the enter icon. The cast throws if
                                // AccAmount is not a boxed decimal.
                                decimal amt = (decimal)dt.Rows[i]["AccAmount"];
                                if (amt < 0)
                                {
                                    dt.Rows[i]["FullImgPath"] = icopath + @"\" + "exit.png";
                                }
                                else
                                {
                                    dt.Rows[i]["FullImgPath"] = icopath + @"\" + "enter.png";
                                }
                            }
                        }
                    }
                }
            }

            // This runs even when the user data is missing; then dt is not reassigned, and the
            // grid gets the table from the previous load, or null the first time.
            gcCashiering.ItemsSource = dt;  
        }
    }
}
