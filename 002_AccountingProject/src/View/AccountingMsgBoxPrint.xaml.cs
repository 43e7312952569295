/*
 * Shows a two-line message with OK and Print buttons, and prints the products of one sale. The
 * constructor stores the messages and the sale id, and Window_Loaded copies the messages into the
 * text blocks. Print resolves the sale id, turns each product row of that sale into a string row
 * of the CreatePrintDT table, wraps it in a DataSet and previews one of two report layouts, chosen
 * by the sale's total KDV. Errors at any step end in a message box.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using AccountingProject.DataAccess;
using AccountingProject.Entity;
using AccountingProject.Facade;
using System.Data;

namespace AccountingProject.View
{
    public partial class AccountingMsgBoxPrint : Window
    {
        private string studentmsg1 = "";
        private string studentmsg2 = "";

        /// <summary>
        /// Zero means no sale was given, and Print then uses the most recently recorded sale.
        /// </summary>
        private int slsid = 0;

        public AccountingMsgBoxPrint(string msg1, string msg2, int salesid)
        {
            InitializeComponent();
            studentmsg1 = msg1;
            studentmsg2 = msg2;
            slsid = salesid;
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            txtMsg1.Text = studentmsg1;
            txtMsg2.Text = studentmsg2;
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (slsid == 0)
                {
                    slsid=C1Sales_Provider.GetC1SalesLastID();
                }

                List<C1SalesProductsRelation> spr = C1SalesProductsRelation_Provider.GetC1SalesProductsRelationBySlsPrdctSID(slsid);

                DataTable dt = CreatePrintDT();
                int pid = 0;
                C1Products p;
                string pnm = "";
                int pcount = 0;
                decimal pamnt = 0;
                string pamntstr = "";
                decimal pttlamnt = 0;
                string pttlamntstr = "";
                foreach (C1SalesProductsRelation r in spr)
                {
                    pid = r.SlsPrdctPID;
                    p = C1Products_Provider.GetC1ProductsByID(pid);
                    if (p!=null)
                    {
                        pnm = p.PrdctName;
                        // Rows are skipped when the product lookup returns null or the product
                        // name is empty, so the printout can hold fewer lines than the sale.
                        if (pnm != "")
                        {
                            pcount = r.SlsPrdctPCount;
                            pamnt = r.PRDCTAMONT;
                            // The stored amount is divided by the count to get the unit price: 300
                            // for 3 items gives 100, shown as "100.00". A zero count throws
                            // DivideByZeroException, which the catch below reports.
                            pamnt = pamnt / pcount;
                            // "#,#.00" adds group separators and two decimals: 1234.5 becomes
                            // "1,234.50" in a culture that uses these separators. A value below 1
                            // loses its leading zero, so 0.5 becomes ".50".
                            pamntstr = pamnt.ToString("#,#.00");
                            pttlamnt = r.PRDCTTOTALAMONT;
                            pttlamntstr = pttlamnt.ToString("#,#.00");
                            dt.Rows.Add(pnm, pcount.ToString(), pamntstr, pttlamntstr, p.PrdctCode, p.PrdctCodeNew);
                        }
                    }
                   
                }

                DataSet ds = new DataSet();
                ds.Tables.Add(dt);

                C1Sales s = C1Sales_Provider.GetC1SalesByID(slsid);
                if (s != null)
                {
                    // A sale with zero total KDV uses the voucher layout, and any other value uses
                    // the print layout.
                    if (s.SlsTTLKDV == 0)
                    {
                        XRSalesVoucher xr = new XRSalesVoucher(s);
                        xr.DataSource = ds;
                        xr.ShowPreview();
                    }
                    else
                    {
                        // The table is already in the DataSet, so rows added here reach the
                        // report. Each padding row fills only the first four columns, and the loop
                        // stops once there are 32 rows.
                        while (dt.Rows.Count < 32)
                        {
                            dt.Rows.Add("", "", "", "");
                        }
                        XRSalesPrint xp = new XRSalesPrint(s);
                        xp.DataSource = ds;
                        xp.ShowPreview();
                    }
                }
            }
            catch (Exception ex)
            {

                // Any exception from the lookups, the arithmetic or the report preview ends up in
                // this message box instead of propagating.
                MessageBox.Show("Yazdırma Hatası : " + ex.Message);
            }

        }

        /// <summary>
        /// All six columns are strings, so amounts arrive already formatted. The column order must
        /// match the argument order of Rows.Add in the Print handler.
        /// </summary>
        private DataTable CreatePrintDT()
        {
            return new DataTable()
            {
                Columns = {
                    {"PRDCTDETAIL",typeof(string)},
                    {"PRDCTCOUNT",typeof(string)},
                    {"PRDCTAMONT",typeof(string)},
                    {"PRDCTTOTALAMONT",typeof(string)},
                    {"PRDCTCODE",typeof(string)},
                    {"PRDCTCODENEW",typeof(string)},
                }
            };
        }
    }
}
