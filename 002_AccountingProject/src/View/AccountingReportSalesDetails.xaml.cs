/*
 * Lists all sales of one customer whose id is read from the Report section of settings.ini. Loaded
 * attaches a Backspace handler to the host window and the Unloaded handler, then loads the data;
 * Unloaded detaches the key handler. The edit button stores the focused row's ID as EditRow in the
 * stored user data. The report button exports the loaded table when it has rows.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Core.Native;
using AccountingProject.Facade;
using AccountingProject.Entity;

using System;
using System.Data;
using AccountingProject.DataAccess;
using DevExpress.Xpf.WindowsUI;

namespace AccountingProject.View
{
    public partial class AccountingReportSalesDetails : UserControl
    {
        /// <summary>
        /// Sales of the configured customer; stays null when no customer id is configured.
        /// </summary>
        DataTable dt = null;
        private AccountingMsgBox accmsgbox = null;
        private Window hostWindow = null;

        public AccountingReportSalesDetails()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Window w = Window.GetWindow(this);
            w.KeyDown += new KeyEventHandler(window_KeyDown);
            hostWindow = w;
            // Removing before adding keeps exactly one Unloaded subscription across repeated
            // loads.
            Unloaded -= UserControl_Unloaded;
            Unloaded += UserControl_Unloaded;

            LoadData();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (hostWindow != null)
            {
                // Detaching stops a control that is no longer shown from navigating on Backspace.
                hostWindow.KeyDown -= window_KeyDown;
                hostWindow = null;
            }
        }

        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            NavigationFrame frame = LayoutHelper.FindParentObject<NavigationFrame>(this);
            if (frame != null)
            {
                frame.BackNavigationMode = BackNavigationMode.PreviousScreen;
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

        private void btnReport_Click(object sender, RoutedEventArgs e)
        {
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    WaitWindowExcel waitwindow = new WaitWindowExcel(dt, "sales");
                    waitwindow.ShowDialog();
                }
                else//boşsa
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

        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            // The ID comes from the grid's focused row and is cast directly to Int32.
            Int32 ID = (Int32)gcPayments.GetFocusedRowCellValue("ID");

            C1UserData C1UserDatas = C1UserData_Provider.GetC1UserData();

            if (C1UserDatas != null)
            {
                C1UserDatas.EditRow = ID;

                // Only the stored user data changes here; the handler neither navigates nor
                // reloads.
                C1UserData_Provider.UpdateC1UserData(C1UserDatas);
            }
        }

        private void LoadData()
        {
            IniFile setting = new IniFile(System.Windows.Forms.Application.StartupPath + "\\settings.ini");
            // custidsls defaults to 0 when the key is absent, and 0 skips loading, leaving dt and
            // the grid as they were.
            Int32 custid = setting.GetInteger("Report", "custidsls", 0);

            if (custid != 0)
            {
                dt = C1Sales_Provider.GetAllC1SalesByCustID(custid);

                if (dt != null && dt.Rows.Count > 0)
                {
                    // The header takes CustTitle from the first row only; with no rows it keeps
                    // its previous text.
                    gbProducts.Header = dt.Rows[0]["CustTitle"].ToString() + " Adlı Müşterinin Satış Listesi";
                }

                gcPayments.ItemsSource = dt;
            }
        }
    }
}
