/*
 * Detail form for one buying slip. LoadData first fills the combo sources (users, customers,
 * expense types, and payment methods for the "Alış" menu type), then shows a slip only when
 * C1UserData.EditRow is nonzero. In that case it copies the C1Buying fields into the controls and
 * fills the gcSales grid with the slip's product lines, adding product code and name to each line.
 * Changing the payment method switches between the credit panel and the cheque or voucher buttons.
 * Choosing a customer copies that customer's code, address and tax details. The print, cheque and
 * voucher buttons open the attached file or a detail dialog, using the values held in the text
 * boxes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using DevExpress.Xpf.WindowsUI;
using DevExpress.Xpf.Core.Native;
using System.Windows.Threading;
using System.Data;
using System.Data.Common;
using System.IO;
using AccountingProject.Entity;
using AccountingProject.Facade;
using System.Diagnostics;

namespace AccountingProject.View
{
    public partial class AccountingBuyingDetails : UserControl
    {
        /// <summary>
        /// Copied from C1UserData.EditRow in LoadData; 0 means no slip is loaded and the form stays
        /// empty.
        /// </summary>
        int editid = 0;
        /// <summary>
        /// ID of the C1Buying record currently shown.
        /// </summary>
        int selectslsid = 0;
        /// <summary>
        /// Product-line table bound to gcSales; LoadGrid fills it.
        /// </summary>
        System.Data.DataTable dt = null;
        public AccountingBuyingDetails()
        {
            InitializeComponent();
        }

        void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Window window = Window.GetWindow(this);
            window.KeyDown += window_KeyDown;
            // The anonymous handler captures this window, so unloading detaches the key handler
            // from the same window it was added to.
            Unloaded += delegate { window.KeyDown -= window_KeyDown; };
            LoadData();
        }
        void window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Back)
            {
                NavigationFrame f = LayoutHelper.FindParentObject<NavigationFrame>(this);
                if (f != null)
                {
                    f.GoBack();
                }
            }
        }
        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            NavigationFrame f = LayoutHelper.FindParentObject<NavigationFrame>(this);
            if (f != null)
            {
                f.BackNavigationMode = BackNavigationMode.Root;
                f.GoBack();
            }
        }
        private void cbePaymentMethod_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            // Labels are tested in order and the first match wins, so text containing several
            // labels takes the earliest branch.
            if (cbePaymentMethod.Text.Contains("Açık Hesap") == true)
            {
                // The "Açık Hesap" and "Vadeli Hesap" branches share spCredit and txtCreditDay;
                // only the caption beside the box changes, to "Gün" here and "Vade Sayısı" in the
                // next branch.
                txtCreditDay.Text = "";
                txtblckCredit.Text = "Gün";
                spCredit.Visibility = Visibility.Visible;
                btnCheque.Visibility = Visibility.Hidden;
                btnVoucher.Visibility = Visibility.Hidden;
            }
            else if (cbePaymentMethod.Text.Contains("Vadeli Hesap") == true)
            {
                txtCreditDay.Text = "";
                txtblckCredit.Text = "Vade Sayısı";
                spCredit.Visibility = Visibility.Visible;
                btnCheque.Visibility = Visibility.Hidden;
                btnVoucher.Visibility = Visibility.Hidden;
            }
            else if (cbePaymentMethod.Text.Contains("Çek") == true)
            {
                // Cheque and voucher branches hide the credit panel and clear its value, so a
                // credit day count never stays behind a non-credit method.
                btnCheque.Visibility = Visibility.Visible;
                btnVoucher.Visibility = Visibility.Hidden;
                txtCreditDay.Text = "";
                spCredit.Visibility = Visibility.Hidden;
            }
            else if (cbePaymentMethod.Text.Contains("Senet") == true)
            {
                btnCheque.Visibility = Visibility.Hidden;
                btnVoucher.Visibility = Visibility.Visible;
                txtCreditDay.Text = "";
                spCredit.Visibility = Visibility.Hidden;
            } 
            else
            {
                // Any other method hides all optional controls and clears the credit value.
                txtCreditDay.Text = "";
                spCredit.Visibility = Visibility.Hidden;
                btnCheque.Visibility = Visibility.Hidden;
                btnVoucher.Visibility = Visibility.Hidden;
            }
            
        }
        void cbeCustomers_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // Empty text skips the lookup; otherwise EditValue is cast directly to int as the
            // customer ID.
            if (cbeCustomers.Text != "")
            {
                int custid = (int)cbeCustomers.EditValue;
                AccountingProject.Entity.C1Customers item = AccountingProject.Facade.C1Customers_Provider.GetC1CustomersByID(custid);
                if (item != null)
                {
                    txtCustCode.Text = item.CustCode;
                    txtInvoiceAdress.Text = item.CustAdress;
                    txtTaxNo.Text = item.CustTaxNo;
                    txtTaxOffice.Text = item.CustTaxOffice;
                }
            }
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The file name typed in txtofd is appended to StartupPath\BuyingFolder\; for
                // example, "a.pdf" opens BuyingFolder\a.pdf with the program the shell associates
                // with it. Any failure is shown in a message box.
                string sf = Path.Combine(System.Windows.Forms.Application.StartupPath, @"BuyingFolder\");
                string fp = sf + txtofd.Text.Trim();
                Process.Start(fp);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("Dosya Gösterme Hata : " + ex.Message);
            }
            
        }

        private void btnCheque_Click(object sender, RoutedEventArgs e)
        {
            int rslt = 0;
            // Empty text opens no dialog; otherwise the text is converted to the number passed to
            // ChequeDetail.
            if (txtchqno.Text != "")
            {
                rslt = Convert.ToInt32(txtchqno.Text);
                ChequeDetail cqd = new ChequeDetail(rslt);
                cqd.ShowDialog();
            }
        }

        private void btnVoucher_Click(object sender, RoutedEventArgs e)
        {
            int rslt = 0;
            // Same flow as the cheque button, but it uses txtvchno and opens VoucherDetail.
            if (txtvchno.Text != "")
            {
                rslt = Convert.ToInt32(txtvchno.Text);
                VoucherDetail vcd = new VoucherDetail(rslt);
                vcd.ShowDialog();
            } 
        }
        void LoadData()
        {
            // The combo sources are filled before the slip values below are assigned, so the
            // EditValue, Text and SelectedItem settings can match entries in those sources.
            LoadPersonel();
            LoadCustomer();
            LoadIncType();
            LoadSalesPayment();
            AccountingProject.Entity.C1UserData userdata = AccountingProject.Facade.C1UserData_Provider.GetC1UserData();
            if (userdata != null)
            {
                editid = userdata.EditRow;
                if (editid != 0)
                {
                    AccountingProject.Entity.C1Buying item = AccountingProject.Facade.C1Buying_Provider.GetC1BuyingByID(editid);
                    if (item != null)
                    {
                        selectslsid = item.ID;
                        cbeCustomers.EditValue = item.CustID;
                        txtInvoiceNo.Text = item.BygInvoiceNo;
                        cbePerson.Text = item.BygRecPerson;
                        cbeIncType.SelectedItem = item.BygExType;
                        // The date is shown as two-digit day and month and a four-digit year,
                        // separated by dots.
                        deDate.Text = item.BygDate.ToString("dd.MM.yyyy");
                        // A nonzero BygTTLKDV selects "Hesapla"; zero selects "Hesaplama".
                        if (item.BygTTLKDV != 0)
                        {
                            cmbKDV.Text = "Hesapla";
                        }
                        else
                        {
                            cmbKDV.Text = "Hesaplama";
                        }
                        // Setting this text may fire cbePaymentMethod_SelectedIndexChanged, which
                        // clears txtCreditDay, so the credit day is assigned after it.
                        cbePaymentMethod.Text = item.BygPayMethod;
                        txtSlsDetail.Text = item.BygDetails;
                        txtofd.Text = item.BygFileName;
                        txtCreditDay.Text = item.BygCreditDay.ToString();
                        txtCash.Text = item.BygCreditCashAmount.ToString();
                        txtchqno.Text = item.BygChequebillID.ToString();
                        txtvchno.Text = item.BygChequebillID.ToString();

                        // The product lines are loaded before the three total boxes are filled
                        // from the stored slip totals.
                        LoadGrid(item.ID);
                        txtAmount.Text = item.BygTTLAmount.ToString();
                        txtTotalKDV.Text = item.BygTTLKDV.ToString();
                        txtTotalAmount.Text = item.BygTTLGeneralAmount.ToString();

                    }                  
                }
            }
        }
        private void LoadPersonel()
        {
            System.Data.DataTable dtsales = AccountingProject.Facade.C1Users_Provider.AllC1Users();
            cbePerson.ItemsSource = dtsales;
        }
        private void LoadCustomer()
        {
            System.Data.DataTable dtcust = AccountingProject.Facade.C1Customers_Provider.GetAllC1Customers();
            cbeCustomers.ItemsSource = dtcust;
        }
        private void LoadSalesPayment()
        {
            System.Data.DataTable dtslspymt = AccountingProject.Facade.C1SalesPayment_Provider.GetC1SalesPaymentByMenuType("Alış");
            cbePaymentMethod.ItemsSource = dtslspymt;
        }
        private void LoadIncType()
        {
            // The box is editable with text search turned off, so typed text is kept as entered
            // rather than auto-completed to a list entry.
            cbeIncType.IsEditable = true;
            cbeIncType.IsTextSearchEnabled = false;
            List<String> List = AccountingProject.Facade.C1ExpenseType_Provider.GetAllC1ExpenseTypeList();
            cbeIncType.ItemsSource = List;
        }
        //Grid...
        private void LoadGrid(int bygid)
        {
            // Product code and name columns are added only when the table has rows. Each row looks
            // up its product by BygPrdctPID, and rows whose product is not found keep empty values
            // in the two columns. The grid is bound even when the table is empty or null.
            dt = AccountingProject.Facade.C1BuyingProductsRelation_Provider.GetC1BuyingProductsRelationByBygPrdctSIDDataTable(bygid);
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    dt.Columns.Add("PrdctCode", Type.GetType("System.String"));
                    dt.Columns.Add("PrdctName", Type.GetType("System.String"));
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        int productid = (int)dt.Rows[i]["BygPrdctPID"];
                        AccountingProject.Entity.C1Products item = AccountingProject.Facade.C1Products_Provider.GetC1ProductsByID(productid);
                        if (item != null)
                        {
                            dt.Rows[i]["PrdctCode"] = item.PrdctCode;
                            dt.Rows[i]["PrdctName"] = item.PrdctName;
                        }
                    }
                }
            }
            gcSales.ItemsSource = dt;
        }
    }
}
