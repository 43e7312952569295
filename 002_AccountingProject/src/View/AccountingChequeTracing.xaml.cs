/*
 * Shows upcoming and overdue cheques and vouchers with the days left until each due date and a
 * colour icon for urgency. LoadData merges the tracing tables of both providers, adds computed
 * day, text and icon columns, and binds the result to the grid. The Loaded handler attaches a
 * Backspace handler to the host window and keeps that window in hostWindow, so the Unloaded
 * handler can detach it again.
 */
using AccountingProject.DataAccess;
using AccountingProject.Entity;
using AccountingProject.Facade;
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.LayoutControl;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using DevExpress.Xpf.Grid;

namespace AccountingProject.View
{
    /// <summary>
    /// Interaction logic for AccountingChequeTracing.xaml
    /// </summary>
    public partial class AccountingChequeTracing : UserControl
    {
        DataTable dt = null;
        /// <summary>
        /// Window whose KeyDown carries window_KeyDown; it is cleared on unload so the handler is
        /// not left attached to a window the control has left.
        /// </summary>
        Window hostWindow = null;
        public AccountingChequeTracing()
        {
            InitializeComponent();
            Unloaded += UserControl_Unloaded;
        }
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (hostWindow != null)
            {
                hostWindow.KeyDown -= window_KeyDown;
                hostWindow = null;
            }
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Window parent = Window.GetWindow(this);
            hostWindow = parent;
            // Removing the handler before adding it keeps one subscription even when Loaded is
            // raised more than once without Unloaded in between.
            parent.KeyDown -= window_KeyDown;
            parent.KeyDown += new KeyEventHandler(window_KeyDown);
            paoc.Header = "Çek & Senet Takip";
            gbCV.Header = "Çek & Senet Takip";
            LoadData();
        }
        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            DevExpress.Xpf.WindowsUI.NavigationFrame parent = DevExpress.Xpf.Core.Native.LayoutHelper.FindParentObject<DevExpress.Xpf.WindowsUI.NavigationFrame>(this);
            if (parent != null)
            {
                parent.BackNavigationMode = DevExpress.Xpf.WindowsUI.BackNavigationMode.Root;
                parent.GoBack();
            }
        }
        private void window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Back)
            {
                DevExpress.Xpf.WindowsUI.NavigationFrame parent = DevExpress.Xpf.Core.Native.LayoutHelper.FindParentObject<DevExpress.Xpf.WindowsUI.NavigationFrame>(this);
                if (parent != null)
                {
                    parent.GoBack();
                }
            }
        }
        private void btnReport_Click(object sender, RoutedEventArgs e)
        {
        }
        private void LoadData()
        {
            // A null table from either provider is replaced by the other one; when both are null,
            // the grid is bound to null.
            dt = C1Cheque_Provider.C1ChequeTracing();
            DataTable dt2 = C1Voucher_Provider.C1VoucherTracing();
            if (dt == null) dt = dt2;
            else if (dt2 != null) dt.Merge(dt2);
            
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    // The three computed columns are added to the table just returned by the
                    // providers, so a reload never finds them already present.
                    dt.Columns.Add("RemainingDaysStr", Type.GetType("System.String"));
                    dt.Columns.Add("RemainingDays", Type.GetType("System.Int32"));
                    dt.Columns.Add("ImgTracing", Type.GetType("System.String"));
                    string imgpath = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "Icon\\");
                    foreach (DataRow myRow in dt.Rows)
                    {
                        DateTime mydt = (DateTime)myRow["CVVadeTarih"];
                        DateTime mydt2 = DateTime.Now;
                        // TimeSpan.Days truncates toward zero and one is added. For example, 2.5
                        // days left shows 3. Overdue spans get no added one, so a due date 0.5
                        // days past gives 0 and 1.5 days past gives -1, the days since the due date.
                        TimeSpan remaingdays = mydt - mydt2;
                        myRow["RemainingDays"] = remaingdays.Ticks < 0 ? remaingdays.Days : remaingdays.Days+1;
                        // The column first holds only the icon folder prefix; the file name is
                        // appended below and the full path is written back at the end of the loop.
                        myRow["ImgTracing"] = imgpath + "\\";
                        string imgTracing =  myRow["ImgTracing"].ToString();
                        int remainingDays =  Convert.ToInt32(myRow["RemainingDays"]);

                        // A negative count means the due date has passed; the minus sign is
                        // removed, so -3 shows "3 Gün Geçti" with the red icon.
                        if (remainingDays < 0)
                        {
                            string remainingDaysText = remainingDays.ToString() + " Gün Geçti";
                            remainingDaysText = remainingDaysText.Replace("-","");
                            myRow["RemainingDaysStr"] = remainingDaysText;
                            imgTracing = imgTracing + "lightred.png";
                        }
                        else
                        {
                            string remainingDaysText = remainingDays.ToString() + " Gün Kaldı";
                            myRow["RemainingDaysStr"] = remainingDaysText;

                            // Icon bands for days left: above 10 is green, 6 to 10 is orange, and
                            // 0 to 5 is red. For example, 7 shows "7 Gün Kaldı" with orange.
                            if (remainingDays > 10)
                            {
                                imgTracing = imgTracing + "green.png";
                            }
                            else if (remainingDays <= 10 && remainingDays > 5)
                            {
                                imgTracing = imgTracing + "orange.png";
                            }
                            else if (remainingDays <= 5)
                            {
                                imgTracing = imgTracing + "lightred.png";
                            }

                        }


                        myRow["ImgTracing"] = imgTracing;

                    }

                }
            }
            gcPayments.ItemsSource = dt;
        }
    }
}
