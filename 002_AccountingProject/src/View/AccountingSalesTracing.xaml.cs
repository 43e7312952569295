/*
 * Loads payment-tracing rows for sales into the gcPayments grid. For each row it fills in the next
 * installment label and amount, a remaining-days text and a status image, then sorts the rows by
 * remaining days. On Loaded it subscribes a Backspace handler on the host window and loads the
 * data; on Unloaded it unsubscribes, so the subscription lasts only while the control is loaded.
 * The Home button and Backspace both navigate back through the enclosing NavigationFrame, Home all
 * the way to the root.
 */
using AccountingProject.Entity;
using AccountingProject.Facade;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.WindowsUI;
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AccountingProject.View
{
    /// <summary>
    /// Interaction logic for AccountingSalesTracing.xaml
    /// </summary>
    public partial class AccountingSalesTracing : UserControl
    {
        /// <summary>
        /// Holds the table bound to the grid; after sorting it is replaced by the sorted copy.
        /// </summary>
        DataTable dt = null;
        /// <summary>
        /// The window that currently holds the KeyDown subscription, or null when there is none.
        /// </summary>
        Window hostWindow = null;

        public AccountingSalesTracing()
        {
            InitializeComponent();
            // Subscribing here ensures the window handler is removed whenever the control leaves
            // the tree.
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
            Window win = Window.GetWindow(this);
            // The handler is attached on every Loaded event and removed on Unloaded, so only one
            // Backspace handler is attached to the window at a time.
            if (hostWindow != null)
            {
                hostWindow.KeyDown -= window_KeyDown;
            }
            hostWindow = win;
            // Removing before adding avoids a second subscription when win is the same window that
            // was just detached.
            win.KeyDown -= window_KeyDown;
            win.KeyDown += window_KeyDown;

            LoadData();
        }

        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            NavigationFrame frame = LayoutHelper.FindParentObject<NavigationFrame>(this);
            if (frame != null)
            {
                // Root mode makes GoBack return to the frame's root page instead of the previous
                // page.
                frame.BackNavigationMode = BackNavigationMode.Root;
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
                    // Goes back using whatever BackNavigationMode the frame currently has.
                    frame.GoBack();
                }
            }
        }

        private void btnReport_Click(object sender, RoutedEventArgs e)
        {
        }

        private void LoadData()
        {
            dt = C1AccountingPayments_Provider.C1AccountingPaymentsTracing();

            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    // Added only when rows exist, so an empty table is bound without this column.
                    dt.Columns.Add("RemainingDaysStr", typeof(string));

                    foreach (DataRow dr in dt.Rows)
                    {
                        // Direct casts require both columns to hold int values.
                        int slsID = (int)dr["AccSlsID"];
                        int custID = (int)dr["AccCustID"]; 
                    
                        //Total Amount
                        C1AccountingInstallment lastItem = C1AccountingInstallment_Provider.GetLastC1AccountingInstallmentByAccSlsIDandAccCustID(slsID,custID);
                        // The label comes from the next installment number; for example,
                        // AccInsNextCount 3 gives "3. Taksit".
                        dr["AccPaymentPeriod"] = lastItem.AccInsNextCount.ToString() + ". Taksit";
                        dr["AccTotalAmount"] = lastItem.AccInsAmountNext;

                        //Single Installment
                        if (lastItem.AccInsCount == 1)
                        {
                            // For single-installment sales, the label is replaced by the pay
                            // method. Any method other than "Çek" or "Senet" shows "Açık Hesap",
                            // and a missing sale keeps the installment label.
                            C1Sales sales = C1Sales_Provider.GetC1SalesByID(slsID);
                            if (sales != null)
                            {
                                if (sales.SlsPayMethod == "Çek")
                                {
                                    dr["AccPaymentPeriod"] = "Çek";
                                }
                                else if (sales.SlsPayMethod == "Senet")
                                {
                                    dr["AccPaymentPeriod"] = "Senet";
                                }
                                else
                                {
                                    dr["AccPaymentPeriod"] = "Açık Hesap";
                                }
                            }
                        }

                        // The stored value is used as a path prefix, and the status image file
                        // name is appended to it.
                        string imagePath = dr["ImgTracing"].ToString();

                        //CheckTime
                        int remaingTime = Convert.ToInt32(dr["RemainingDays"]);

                        //Set Color
                        if (remaingTime < 5)
                        {
                            string str = remaingTime.ToString() + " Gün Kaldı";
                            // Stripping the minus turns -3 into "3 Gün Kaldı". Values 0 to 4 keep
                            // this text, and negative values are overwritten just below with "Gün
                            // Geçti".
                            str = str.Replace("-", "");

                            dr["RemainingDaysStr"] = str;

                            if (remaingTime < 0)
                            {
                                string str2 = remaingTime.ToString() + " Gün Geçti";
                                str2 = str2.Replace("-", "");

                                dr["RemainingDaysStr"] = str2;
                            }

                            // Fewer than 5 remaining days, including overdue rows, get the red
                            // image.
                            imagePath += "lightred.png";
                        }
                        else
                        {
                            string str = remaingTime.ToString() + " Gün Kaldı";

                            dr["RemainingDaysStr"] = str;

                            // 11 or more days show green; 5 to 10 days show orange.
                            if (remaingTime>10)
                            {
                                imagePath += "green.png";
                            }
                            else
                            {
                                imagePath += "orange.png";
                            }

                        }

                        dr["ImgTracing"] = imagePath;
                    }

                    //Order By
                    dt.DefaultView.Sort = "RemainingDays asc";
                    // ToTable(true) builds a new table in the view's sorted order and drops rows
                    // that are identical in every column.
                    dt = dt.DefaultView.ToTable(true);

                    //Fill DataTable
                    gcPayments.ItemsSource = dt;
                }
                else
                {
                    // An empty table is bound unchanged, so the grid shows no rows.
                    gcPayments.ItemsSource = dt;
                }
            }
            else
            {
                gcPayments.ItemsSource = dt;
            }
        }
    }
}
