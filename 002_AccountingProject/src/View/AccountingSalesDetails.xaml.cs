/*
 * Loads a stored sale into a detail view and prints it as a report. When the control loads, it
 * hooks Backspace on its host window for back navigation and fills the person, customer, income
 * type and payment lookups. It then reads the row id from C1UserData_Provider and, if that id is
 * non-zero, copies the sale's header fields and totals into the editors and its product lines into
 * the grid through LoadGrid. The product table kept in dt is reused by the print button. That
 * button builds a string table from it, collects the totals from the text boxes into a C1Sales and
 * previews one of two reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Data;
using AccountingProject.Entity;
using AccountingProject.Facade;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.WindowsUI;

namespace AccountingProject.View
{
    /// <summary>
    /// Interaction logic for AccountingSalesDetails.xaml
    /// </summary>
    public partial class AccountingSalesDetails : UserControl
    {
        /// <summary>
        /// Row id read from the user data in LoadData; zero means no sale is loaded and the editors
        /// stay empty.
        /// </summary>
        int editid = 0;
        /// <summary>
        /// Discount text copied from the selected customer whenever the customer changes.
        /// </summary>
        string cststrdisc = "";
        /// <summary>
        /// Id of the sale that was found and loaded; it stays 0 if the lookup returned null.
        /// </summary>
        int selectslsid = 0;
        /// <summary>
        /// Product lines of the loaded sale, filled by LoadGrid and read again by btnPrint_Click;
        /// it stays null until a sale has been loaded.
        /// </summary>
        DataTable dt = null;
        /// <summary>
        /// The window whose KeyDown is currently hooked, kept so the handler can be removed from
        /// that same window later.
        /// </summary>
        Window hostWindow = null;
                
        public AccountingSalesDetails()
        {
            InitializeComponent();
            this.Unloaded += UserControl_Unloaded;
        }

        /// <summary>
        /// Unhooks the window handler so Backspace no longer navigates once this view has left the
        /// window, and so the window's event no longer holds a reference to the control.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (hostWindow != null)
            {
                hostWindow.KeyDown -= window_KeyDown;
                hostWindow = null;
            }
        }

        /// <summary>
        /// Loaded can fire again after Unloaded, so the handler is first taken off any earlier host
        /// and then attached to the current one. Removing it before adding it prevents a second
        /// subscription on the same window, which would navigate back twice per key press.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Window window = Window.GetWindow(this);
            if (hostWindow != null)
            {
                hostWindow.KeyDown -= window_KeyDown;
            }
            hostWindow = window;
            window.KeyDown -= window_KeyDown;
            window.KeyDown += window_KeyDown;
            LoadData();
        }

        /// <summary>
        /// Any Backspace that reaches the window makes the enclosing NavigationFrame go back one
        /// page; if there is no frame, nothing happens.
        /// </summary>
        private void window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Back)
            {
                NavigationFrame frame1 = LayoutHelper.FindParentObject<NavigationFrame>(this);
                if (frame1 != null)
                {
                    frame1.GoBack();
                }
            }
        }

        /// <summary>
        /// Setting BackNavigationMode to Root before GoBack makes the frame return to its first
        /// page instead of the previous one.
        /// </summary>
        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            NavigationFrame frame1 = LayoutHelper.FindParentObject<NavigationFrame>(this);
            if (frame1 != null)
            {
                frame1.BackNavigationMode = BackNavigationMode.Root;
                frame1.GoBack();
            }
        }

        /// <summary>
        /// Every branch resets the credit entry, so switching methods never carries a day count or
        /// cash amount over. For example, choosing "Vadeli Hesap" shows the credit panel labelled
        /// "Vade Sayısı" and hides both the cheque and voucher buttons.
        /// </summary>
        private void cbePaymentMethod_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {

            if (cbePaymentMethod.Text.Contains("Açık Hesap"))
            {
                this.txtCreditDay.Text = "";
                this.txtblckCredit.Text = "Gün";
                this.spCredit.Visibility = Visibility.Visible;
                this.btnCheque.Visibility = Visibility.Collapsed;
                this.btnVoucher.Visibility = Visibility.Collapsed;
            }
            else if (cbePaymentMethod.Text.Contains("Vadeli Hesap"))
            {
                this.txtCreditDay.Text = "";
                this.txtblckCredit.Text = "Vade Sayısı";
                this.spCredit.Visibility = Visibility.Visible;
                this.btnCheque.Visibility = Visibility.Collapsed;
                this.btnVoucher.Visibility = Visibility.Collapsed;
            }
            else if (cbePaymentMethod.Text.Contains("Çek"))
            {
                this.btnCheque.Visibility = Visibility.Visible;
                this.btnVoucher.Visibility = Visibility.Collapsed;
                this.txtCreditDay.Text = "";
                this.spCredit.Visibility = Visibility.Collapsed;
            }
            else if (cbePaymentMethod.Text.Contains("Senet"))
            {
                this.btnCheque.Visibility = Visibility.Collapsed;
                this.btnVoucher.Visibility = Visibility.Visible;
                this.txtCreditDay.Text = "";
                this.spCredit.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.txtCreditDay.Text = "";
                this.spCredit.Visibility = Visibility.Collapsed;
                this.btnCheque.Visibility = Visibility.Collapsed;
                this.btnVoucher.Visibility = Visibility.Collapsed;
            }

            this.txtCash.Clear();
        }

        /// <summary>
        /// EditValue holds the customer id, so the lookup fills the code, address and tax fields
        /// from the stored customer; an empty text skips the lookup.
        /// </summary>
        private void cbeCustomers_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            if (cbeCustomers.Text != "")
            {
                int custid = (int)cbeCustomers.EditValue;
                C1Customers c = C1Customers_Provider.GetC1CustomersByID(custid);
                if (c != null)
                {
                    this.txtCustCode.Text = c.CustCode;
                    this.txtInvoiceAdress.Text = c.CustAdress;
                    this.txtTaxNo.Text = c.CustTaxNo;
                    this.txtTaxOffice.Text = c.CustTaxOffice;
                    cststrdisc = c.CustDiscount;
                }
            }
        }

        /// <summary>
        /// Any parse error or failed lookup inside the block is caught and reported in a message
        /// box, and in that case no preview opens.
        /// </summary>
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DataTable dtable = CreatePrintDT();

                // Rows with an empty product name are skipped. Amounts use "#,#.00", so 1234.5
                // becomes "1,234.50" with the current culture's separators. The code columns are
                // looked up again by product name.
                foreach (DataRow row in this.dt.Rows)
                {
                    string prdctname = row["PRDCTNAME"].ToString();
                    if (prdctname != "")
                    {
                        int prdctcount = (int)row["SlsPrdctPCount"];
                        decimal amount = (decimal)row["PRDCTAMONT"];
                        string prdctam = amount.ToString("#,#.00");
                        decimal ttlamn = (decimal)row["PRDCTTOTALAMONT"];
                        string ttlamnt = ttlamn.ToString("#,#.00");

                        C1Products prdct = C1Products_Provider.GetC1ProductsByPrdctName(prdctname);
                        // The object order here must match the column order in CreatePrintDT.
                        dtable.Rows.Add(new object[] { prdctname, prdctcount, prdctam, ttlamnt, prdct.PrdctCode, prdct.PrdctCodeNew });
                    }
                }

                DataSet ds = new DataSet();
                ds.Tables.Add(dtable);

                C1Sales sales = new C1Sales();
                sales.CustID = (int)cbeCustomers.EditValue;
                sales.SlsDate = Convert.ToDateTime(deDate.Text);

                var txtamnt = txtAmount.Text.Trim();
                // A dot is turned into a comma before Convert.ToDecimal, which parses with the
                // current culture; under a comma-decimal culture "12.50" becomes "12,50" and reads
                // as 12.5. The same step is repeated for each total below.
                txtamnt = txtamnt.Replace('.', ',');
                sales.SlsTTLAmount = Convert.ToDecimal(txtamnt);

                var txtkdv = txtTotalKDV.Text.Trim();
                txtkdv = txtkdv.Replace('.', ',');
                sales.SlsTTLKDV = Convert.ToDecimal(txtkdv);

                var txtdisc = txtTotalDisc.Text.Trim();
                txtdisc = txtdisc.Replace('.', ',');
                sales.SlsTTLDiscount = Convert.ToDecimal(txtdisc);

                var txtgeneramount = txtTotalAmount.Text.Trim();
                txtgeneramount = txtgeneramount.Replace('.', ',');
                sales.SlsTTLGeneralAmount = Convert.ToDecimal(txtgeneramount);

                if (this.txtManuelDisc.Text != "")
                {
                    string txt4 = this.txtManuelDisc.Text.Trim();
                    txt4 = txt4.Replace('.', ',');
                    sales.SlsManuelDiscount = Convert.ToDecimal(txt4);
                }
                else
                {
                    sales.SlsManuelDiscount = 0;
                }

                // "Hesap" matches both credit methods, so either one stores the cash part, which
                // is 0 when the box is empty. Cheque and voucher sales instead store the number
                // from their own box in the shared SlsChequebillID.
                if (cbePaymentMethod.Text.Contains("Hesap"))
                {
                    if (txtCash.Text != "")
                    {
                        var txt5 = txtCash.Text.Trim();
                        txt5 = txt5.Replace('.', ',');
                        sales.SlsCreditCashAmount = Convert.ToDecimal(txt5);
                    }
                    else
                    {
                        sales.SlsCreditCashAmount = 0;
                    }
                }
                else if (cbePaymentMethod.Text.Contains("Çek"))
                {
                    sales.SlsChequebillID = Convert.ToInt32(this.txtchqno.Text);
                }
                else if (cbePaymentMethod.Text.Contains("Senet"))
                {
                    sales.SlsChequebillID = Convert.ToInt32(this.txtvchno.Text);
                }

                sales.SlsPayMethod = cbePaymentMethod.Text;
                sales.SlsInvoiceNo = txtInvoiceNo.Text;

                // "Hesaplama" is the KDV choice that LoadData picks when the stored KDV total is
                // zero, and it selects the voucher report.
                if (cmbKDV.Text == "Hesaplama")
                {
                    XRSalesVoucher report = new XRSalesVoucher(sales);
                    report.DataSource = ds;
                    report.ShowPreview();
                }
                else
                {
                    // The other report gets exactly 32 rows at least, padded with blank strings;
                    // for example, 5 product lines get 27 empty rows added.
                    while (dtable.Rows.Count < 32)
                    {
                        dtable.Rows.Add(new object[] { "", "", "", "", "", "" });
                    }
                    XRSalesPrint report = new XRSalesPrint(sales);
                    report.DataSource = ds;
                    report.ShowPreview();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Yazdırma Hata : " + ex.Message);
            }
        }

        /// <summary>
        /// The box must hold an integer for Convert.ToInt32. The detail window opens modally, so
        /// this view waits until it is closed.
        /// </summary>
        private void btnCheque_Click(object sender, RoutedEventArgs e)
        {
            int chqid = 0;

            if (txtchqno.Text != "")
            {
                chqid = Convert.ToInt32(this.txtchqno.Text);
                ChequeDetail detail = new ChequeDetail(chqid);
                detail.ShowDialog();
            }
        }

        private void btnVoucher_Click(object sender, RoutedEventArgs e)
        {
            int chqid = 0;

            if (txtvchno.Text != "")
            {
                chqid = Convert.ToInt32(this.txtvchno.Text);
                VoucherDetail detail = new VoucherDetail(chqid);
                detail.ShowDialog();
            }
        }

        /// <summary>
        /// The lookups are filled first so that the customer, person, income type and payment
        /// values assigned below can match their item sources.
        /// </summary>
        private void LoadData()
        {
            LoadPersonel();
            LoadCustomer();
            LoadIncType();
            LoadSalesPayment();

            C1UserData userdata = C1UserData_Provider.GetC1UserData();
            if (userdata != null)
            {
                editid = userdata.EditRow;
                if (editid != 0)
                {
                    C1Sales sales = C1Sales_Provider.GetC1SalesByID(editid);
                    if (sales != null)
                    {
                        selectslsid = sales.ID;
                        cbeCustomers.EditValue = sales.CustID;
                        this.txtInvoiceNo.Text = sales.SlsInvoiceNo;
                        this.cbePerson.Text = sales.SlsRecPerson;
                        cbeIncType.SelectedItem = sales.SlsIncType;
                        this.deDate.Text = sales.SlsDate.ToString("dd.MM.yyyy");
                        if (sales.SlsTTLKDV != 0)
                        {
                            // The stored KDV total decides the mode: a non-zero KDV means
                            // "Hesapla", and zero means "Hesaplama".
                            this.cmbKDV.Text = "Hesapla";
                        }
                        else
                        {
                            this.cmbKDV.Text = "Hesaplama";
                        }
                        this.cbePaymentMethod.Text = sales.SlsPayMethod;
                        // The cash amount and credit days are set after the payment method, so
                        // that if the selection handler runs it cannot wipe them, since that
                        // handler clears both.
                        this.txtCash.Text = sales.SlsCreditCashAmount.ToString();
                        this.txtCreditDay.Text = sales.SlsCreditDay.ToString();
                        this.txtSlsDetail.Text = sales.SlsDetail;

                        // The sale keeps one cheque or voucher id, so the same number goes into
                        // both boxes and the payment method decides which one is used.
                        this.txtchqno.Text = sales.SlsChequebillID.ToString();
                        this.txtvchno.Text = sales.SlsChequebillID.ToString();

                        LoadGrid(sales.ID);
                        this.txtAmount.Text = sales.SlsTTLAmount.ToString();
                        this.txtTotalDisc.Text = sales.SlsTTLDiscount.ToString();
                        this.txtTotalKDV.Text = sales.SlsTTLKDV.ToString();
                        this.txtTotalAmount.Text = sales.SlsTTLGeneralAmount.ToString();
                        var val = sales.SlsManuelDiscount;
                        this.txtManuelDisc.Text = val.ToString();
                        // txtMDisc shows the manual discount negated; for example, 15 appears as
                        // -15.
                        this.txtMDisc.Text = (0 - val).ToString();
                    }
                }
            }
        }

        private void LoadPersonel()
        {
            DataTable dt = C1Users_Provider.AllC1Users();
            this.cbePerson.ItemsSource = dt;
        }

        private void LoadCustomer()
        {
            DataTable dt = C1Customers_Provider.GetAllC1Customers();
            this.cbeCustomers.ItemsSource = dt;
        }

        private void LoadSalesPayment()
        {
            DataTable dt = C1SalesPayment_Provider.GetC1SalesPaymentByMenuType("Satış");
            this.cbePaymentMethod.ItemsSource = dt;
        }

        private void LoadIncType()
        {
            // The box accepts free text, and turning off text search stops typing from jumping to
            // a matching list item.
            cbeIncType.IsEditable = true;
            cbeIncType.IsTextSearchEnabled = false;

            List<string> incType = C1IncomeType_Provider.GetAllC1IncomeTypeList();
            cbeIncType.ItemsSource = incType;
        }

        /// <summary>
        /// The two product columns are added only when the sale has lines, and each row is filled
        /// by looking up SlsPrdctPID; a row whose product is not found keeps empty cells. The grid
        /// is bound even when dt is null or empty.
        /// </summary>
        private void LoadGrid(int slsid)
        {
            dt = C1SalesProductsRelation_Provider.GetC1SalesProductsRelationBySlsPrdctSIDDataTable(slsid);
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    dt.Columns.Add("PrdctCode", System.Type.GetType("System.String"));
                    dt.Columns.Add("PrdctName", System.Type.GetType("System.String"));
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        int prdctid = (int)dt.Rows[i]["SlsPrdctPID"];
                        C1Products prdct = C1Products_Provider.GetC1ProductsByID(prdctid);
                        if (prdct != null)
                        {
                            dt.Rows[i]["PrdctCode"] = prdct.PrdctCode;
                            dt.Rows[i]["PrdctName"] = prdct.PrdctName;
                        }
                    }
                }
            }
            this.gcSales.ItemsSource = dt;
        }

        /// <summary>
        /// Every column is a string, so the preformatted amounts and the blank padding rows added
        /// in btnPrint_Click fit in the same table.
        /// </summary>
        private DataTable CreatePrintDT()
        {
            DataTable tableP = new DataTable
            {
                Columns = {
				{
					"PRDCTDETAIL",
					typeof(string)
				},
				{
					"PRDCTCOUNT",
					typeof(string)
				},
				{
					"PRDCTAMONT",
					typeof(string)
				},
				{
					"PRDCTTOTALAMONT",
					typeof(string)
				},
				{
					"PRDCTCODE",
					typeof(string)
				},
				{
					"PRDCTCODENEW",
					typeof(string)
				}
			}
            };
            return tableP;
        }
    }
}
