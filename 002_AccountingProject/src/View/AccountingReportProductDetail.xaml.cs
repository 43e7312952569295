/*
 * Shows the sales of one product within a date range, with customer name, title and code added to
 * each row. On load it hooks Backspace on the host window, takes the product id and a
 * hyphen-separated date pair from the stored user data, then calls LoadData. The search button
 * reruns LoadData with the edited dates. LoadData refills dt, which the grid shows and the report
 * button exports, and Unloaded removes the window key hook.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Core.Native;
using AccountingProject.Facade;
using AccountingProject.Entity;

using System;
using AccountingProject.DataAccess;
using DevExpress.Xpf.WindowsUI;
using System.Data;

namespace AccountingProject.View
{
    public partial class AccountingReportProductDetail : UserControl
    {
        /// <summary>
        /// Latest query result, replaced by every LoadData and read by btnReport_Click; null before
        /// the first load or whenever the provider returns null.
        /// </summary>
        DataTable dt = null;
        private AccountingMsgBox accmsgbox = null;
        /// <summary>
        /// Product id taken from the stored user data's EditRow on load; stays 0 when no user data
        /// exists.
        /// </summary>
        int pid = 0;
        private Window hostWindow = null;

        public AccountingReportProductDetail()
        {
            InitializeComponent();
            // Each unload detaches the window-level handler, so a control no longer on screen
            // stops reacting to Backspace.
            Unloaded += UserControl_Unloaded;
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (hostWindow != null)
            {
                hostWindow.KeyDown -= new KeyEventHandler(window_KeyDown);
                hostWindow = null;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Window w = Window.GetWindow(this);
            // Removing before adding keeps a single subscription when Loaded fires again on the
            // same window.
            w.KeyDown -= new KeyEventHandler(window_KeyDown);
            w.KeyDown += new KeyEventHandler(window_KeyDown);
            hostWindow = w;

            C1UserData C1UserDatas = C1UserData_Provider.GetC1UserData();
            if (C1UserDatas != null)
            {
                pid = C1UserDatas.EditRow;
                String st = C1UserDatas.SearchWord;

                // The part before the first hyphen becomes the begin text and the next part the
                // end text.
                String[] ayrac = st.Split('-');

                deBeginDate.Text = ayrac[0];
                deEndDate.Text = ayrac[1];                
            }

            LoadData();
        }

        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            NavigationFrame frame = LayoutHelper.FindParentObject<NavigationFrame>(this);
            if (frame != null)
            {
                frame.BackNavigationMode = BackNavigationMode.PreviousScreen;
                // Setting PreviousScreen makes the button go back one screen; the Backspace path
                // goes back with whatever mode the frame already has.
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
                    // Only a table with at least one row is exported; a null or an empty table
                    // both get the same warning box.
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

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            LoadData();
        }

        private void LoadData()
        {
            String bgnDate = "";
            String endDate = "";

            // Both editors empty means an open range, from the fixed early date to today as
            // dd.MM.yyyy text; if only one is empty, both editors' DateTime values are still used.
            if (deBeginDate.Text == "" && deEndDate.Text == "")
            {
                bgnDate = "01.01.1900";
                endDate = DateTime.Now.ToString("dd.MM.yyyy");
            }
            else
            {
                bgnDate = deBeginDate.DateTime.ToString("dd.MM.yyyy");
                endDate = deEndDate.DateTime.ToString("dd.MM.yyyy");
            }

            dt = C1Sales_Provider.GetC1SalesReportChartMenu2Detail(bgnDate, endDate, pid);

            C1Products ct = C1Products_Provider.GetC1ProductsByID(pid);
            if (ct != null)
            {
                // The header names the product when the id resolves, otherwise it is cleared.
                gbProducts.Header = " Tarih Aralığındaki " + ct.PrdctName + " Adlı Ürünün Satış Detayı";
            }
            else
            {
                gbProducts.Header = "";
            }


            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    // The customer columns are added only when rows exist; a null or empty result
                    // is bound without them.
                    dt.Columns.Add("CstName", Type.GetType("System.String"));
                    dt.Columns.Add("CstTitle", Type.GetType("System.String"));
                    dt.Columns.Add("CstCode", Type.GetType("System.String"));

                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // One customer lookup per row, cast from CustID as Int32, fills the name,
                        // title and code columns just added.
                        Int32 custID = (Int32)dt.Rows[i]["CustID"];
                        C1Customers ctlist = C1Customers_Provider.GetC1CustomersByID(custID);

                        dt.Rows[i]["CstName"] = ctlist.CustName;
                        dt.Rows[i]["CstTitle"] = ctlist.CustTitle;
                        dt.Rows[i]["CstCode"] = ctlist.CustCode;
                    }
                }
            }

            gcPayments.ItemsSource = dt;           
        }
    }
}
