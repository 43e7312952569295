/*
 * Records a cash-in entry, optionally applied against one of a selected customer's unpaid credit
 * sales. Picking a customer loads that customer's unpaid sales, and picking a sale loads the
 * latest installment plan into a grid and fills the paid and remaining amounts. Saving checks the
 * insert permission read at load, a demo record limit and the required fields, then writes a
 * cashiering record. When ceOk is ticked it also writes a payment record, advances the installment
 * plan and relabels the record's pay type; both paths end with a customer statement line. Fields
 * carry state between handlers: the regular installment amount and day count feed the payment
 * date, and the pay type is set by the installment update before the save reads it.
 */
using AccountingProject.Controls;
using AccountingProject.DataAccess;
using AccountingProject.Entity;
using AccountingProject.Facade;
using AccountingProject.Properties;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Grid;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.WindowsUI;
using System.IO;

namespace AccountingProject.View
{
    /// <summary>
    /// Interaction logic for AccountingCashieringEnter.xaml
    /// </summary>
    public partial class AccountingCashieringEnter : UserControl
    {
        /// <summary>
        /// Reused for every message box this control shows; each use replaces it with a new
        /// instance shown modally.
        /// </summary>
        AccountingMsgBox accmsgbox = null;
        /// <summary>
        /// Regular installment amount of the currently loaded plan, set by CreateandLoadDT; zero
        /// means no plan is loaded, which makes CalculateAmountDetail clear its text instead of
        /// computing days.
        /// </summary>
        decimal avgaccinsamnt = 0;
        /// <summary>
        /// Number of days the typed amount covers, set by CalculateAmountDetail and later added to
        /// the payment date in InsertAccPayment; it keeps its last computed value until recomputed.
        /// </summary>
        int totalday = 0;
        /// <summary>
        /// Insert permission of the logged-in user, filled by UserAuthentication; it stays false if
        /// no user record is found, so saving then only shows a message.
        /// </summary>
        bool is_ins = false;
        /// <summary>
        /// Pay type label chosen by UpdateInstallment and written back onto the just-saved
        /// cashiering record in InsertCashEnter, so UpdateInstallment must run before that
        /// write-back.
        /// </summary>
        string cshpaytype = "";
        public AccountingCashieringEnter()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The key handler is attached to the hosting window rather than this control, so it
            // sees keys that reach the window; it is detached on Unload so a window that outlives
            // this view stops calling it.
            Window win = Window.GetWindow(this);
            win.KeyDown += window_KeyDown;
            Unloaded += delegate { win.KeyDown -= window_KeyDown; };

            // Permission is read before the form is reset and the lookup lists are filled; the
            // installment group starts hidden until a customer is chosen.
            UserAuthentication();
            ClearText();
            LoadCustomers();
            LoadIncType();
            gbIns.Visibility = System.Windows.Visibility.Collapsed;
        }
        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            // Walks up the visual tree to the hosting navigation frame and returns to the previous
            // screen; nothing happens if the control is not inside a frame.
            NavigationFrame proFrame = LayoutHelper.FindParentObject<NavigationFrame>(this);
            if (proFrame != null)
            {
                proFrame.BackNavigationMode = BackNavigationMode.PreviousScreen;
                proFrame.GoBack();
            }
        }
        private void window_KeyDown(object sender, KeyEventArgs e)
        {

            // Backspace navigates back the same way as the home button, except that
            // BackNavigationMode is left unchanged here.
            if (e.Key == Key.Back)
            {
                NavigationFrame proFrame = LayoutHelper.FindParentObject<NavigationFrame>(this);
                if (proFrame != null)
                {
                    proFrame.GoBack();
                }
            }
        }
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Only users whose IsInsert flag was true at load may save; others get an info message
            // and nothing is written.
            if (is_ins)
            {
                InsertCashEnter();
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
        private void cbeCustomers_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // Empty text means the blank first row (ID 0, added by LoadCustomers) or no selection;
            // any other text is expected to have an int ID as EditValue.
            if (cbeCustomers.Text != "")
            {

                int cstid = (int)cbeCustomers.EditValue;
                C1Customers cst = C1Customers_Provider.GetC1CustomersByID(cstid);
                if (cst != null)
                {
                    txtCustCode.Text = cst.CustCode;
                }
                else
                {
                    txtCustCode.Text = "";
                }
                // Filling the sales list here lets the user pick a sale next; the installment
                // state below is reset so amounts from a previous customer's sale cannot leak into
                // this one.
                LoadCustomerSales(cstid);

                gbIns.Visibility = System.Windows.Visibility.Visible;
                sppayed.Visibility = System.Windows.Visibility.Visible;
                spremaining.Visibility = System.Windows.Visibility.Visible;

                txtRemainingAmount.Text = "";
                txtPayedAmount.Text = "";

                txtAmountDetail.Text = "";
                ceOk.IsChecked = false;

                // Clearing the grid and zeroing avgaccinsamnt together keeps CalculateAmountDetail
                // from using the old plan.
                gcIns.ItemsSource = null;
                avgaccinsamnt = 0;
            }
            else
            {
                txtCustCode.Text = "";
                txtRemainingAmount.Text = "";
                txtPayedAmount.Text = "";
                cbeInfo.Text = "";
                txtAmountDetail.Text = "";

                gbIns.Visibility = System.Windows.Visibility.Collapsed;
                sppayed.Visibility = System.Windows.Visibility.Collapsed;
                spremaining.Visibility = System.Windows.Visibility.Collapsed;

                ceOk.IsChecked = false;
                avgaccinsamnt = 0;
                gcIns.ItemsSource = null;

                // Without a customer the installment, paid and remaining panels are hidden and
                // every derived field is emptied.
                cbeCustomers.Focus();
            }
        }
        private void txtCustCode_LostFocus(object sender, RoutedEventArgs e)
        {
            // Typing a known customer code selects that customer by ID, which raises
            // cbeCustomers_EditValueChanged and loads the customer's sales; an unknown code clears
            // the customer text.
            if (txtCustCode.Text != "")
            {
                C1Customers cst = C1Customers_Provider.GetC1CustomersByCustCode(txtCustCode.Text.Trim());
                if (cst != null)
                {
                    cbeCustomers.EditValue = cst.ID;
                }
                else
                {
                    cbeCustomers.Text = "";
                }
            }
        }

        private void btnIncType_Click(object sender, RoutedEventArgs e)
        {
            SelectIncomeType slctcat = new SelectIncomeType();

            // After the dialog is confirmed the income type list is reloaded, so a type added
            // inside the dialog is present before it is selected.
            if (slctcat.ShowDialog().Value)
            {
                cbeIncType.ItemsSource = null;
                LoadIncType();

                cbeIncType.SelectedItem = slctcat.slctcat;
                txtCashDetail.Focus();
            }
        }
        private void cbeIncType_KeyDown(object sender, KeyEventArgs e)
        {
            // Pressing Tab with any text in the box selects the item at index 0 of the list,
            // whatever text was typed.
            if (cbeIncType.Text != "")
            {
                if (e.Key == Key.Tab)
                {
                    cbeIncType.SelectedIndex = 0;
                }
            }
        }

        private void cbeInfo_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // A new sale choice discards the previous plan and day text before LoadInstallment
            // reloads both for the new sale.
            txtAmountDetail.Text = "";
            gcIns.ItemsSource = null;
            avgaccinsamnt = 0;
            LoadInstallment();
        }
        private void txtCashAmount_LostFocus(object sender, RoutedEventArgs e)
        {
            // Recomputes the day count whenever the amount box loses focus, so totalday matches
            // the last amount typed before saving.
            CalculateAmountDetail();
        }

        private void ClearText()
        {
            cbeCustomers.Text = "";
            txtCustCode.Text = "";
            txtCashInvoice.Text = "";
            // The entry date defaults to today in dd.MM.yyyy; amounts, plan grid, checkbox and
            // hidden panels are reset to the same state as a fresh load.
            deDate.Text = DateTime.Now.ToString("dd.MM.yyyy");
            txtCashAmount.Clear();
            cbeIncType.Text = "";
            txtCashDetail.Text = "";
            txtRemainingAmount.Text = "";
            txtPayedAmount.Text = "";
            cbeInfo.Text = "";
            txtAmountDetail.Text = "";
            gcIns.ItemsSource = null;
            gbIns.Visibility = System.Windows.Visibility.Collapsed;
            sppayed.Visibility = System.Windows.Visibility.Collapsed;
            spremaining.Visibility = System.Windows.Visibility.Collapsed;
            ceOk.IsChecked = false;
            avgaccinsamnt = 0;
            cbeCustomers.Focus();
        }
        private bool CheckUserInput()
        {
            // Checks run in screen order and stop at the first failure, focusing the offending
            // field; only the exact text "0" is rejected as zero, so a value like "0,00" passes
            // here.
            if (deDate.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Giriş Tarihi Giriniz!", "warning");
                accmsgbox.ShowDialog();
                deDate.Focus();
                return false;
            }
            if (txtCashAmount.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Giriş Tutarı Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtCashAmount.Focus();
                return false;

            }
            if (txtCashAmount.Text == "0")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Giriş Tutarı Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtCashAmount.Focus();
                return false;
            }
            if (cbeIncType.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Gelir Türü Seçiniz!", "warning");
                accmsgbox.ShowDialog();
                cbeIncType.Focus();
                return false;

            }

            return true;
        }
        private void InsertCashEnter()
        {

            // The demo limit is tested before field validation, so in a demo that has reached its
            // limit no field warnings appear.
            if (ControlDemoLimit())
            {
                if (CheckUserInput())
                {
                    string strcstamnt = txtCashAmount.Text.Trim();
                    // Dots are turned into commas before Convert.ToDecimal, which parses with the
                    // current culture; for example "150.50" is read as "150,50".
                    strcstamnt = strcstamnt.Replace('.', ',');
                    decimal cstamnt = Convert.ToDecimal(strcstamnt);

                    if (ceOk.IsChecked == true)
                    {
                        // Applying the entry to a sale needs the remaining amount filled by
                        // LoadInsAmount; an empty value means no sale has been chosen yet.
                        if (txtRemainingAmount.Text.Trim() == "")
                        {
                            accmsgbox = new AccountingMsgBox("", "Lütfen Satış Fişi Seçiniz!", "warning");
                            accmsgbox.ShowDialog();
                            cbeInfo.Focus();
                            return;
                        }
                        decimal reminfo = Convert.ToDecimal(txtRemainingAmount.Text.Trim());
                        // The amount may not exceed what is left on the sale; a remaining amount
                        // of exactly 0 skips that check. Example: remaining 300 and amount 350
                        // shows the warning, while amount 300 passes.
                        if (reminfo == 0 || cstamnt <= reminfo)
                        {
                            // Kasa girişi 
                            C1Cashiering cshnter = new C1Cashiering();

                            cshnter.CashRecDate = DateTime.Now;
                            cshnter.CashCstCode = txtCustCode.Text;
                            cshnter.CashCstName = cbeCustomers.Text.Trim();
                            cshnter.CashInvoiceNo = txtCashInvoice.Text.Trim();
                            string invdate = deDate.DateTime.ToString("dd.MM.yyyy");
                            cshnter.CashInvoiceDate = Convert.ToDateTime(invdate);
                            cshnter.CashAmount = cstamnt;
                            cshnter.CashExpType = cbeIncType.Text;
                            cshnter.CashDetails = txtCashDetail.Text.Trim();
                            // The link key is built from customer ID, sale ID and the highest
                            // cashiering ID read before this insert, in the form
                            // customerID-saleID-lastID; the same key is stored on the payment,
                            // installment and statement records.
                            int lastid = C1Cashiering_Provider.GetC1CashieringLastID();
                            string cashpayins = cbeCustomers.EditValue.ToString() + "-" + cbeInfo.EditValue.ToString() + "-" + lastid.ToString();
                            cshnter.CashPaymentInstallment = cashpayins;
                            cshnter.CashEnter = true;
                            cshnter.CashSalesBuy = false;
                            cshnter.CashPayType = "Satış-Peşinat";

                            bool insres = C1Cashiering_Provider.InsertC1Cashiering(cshnter);
                            if (insres == true)
                            {
                                if (ceOk.IsChecked == true)
                                {
                                    try
                                    {
                                        // The payment is written after the cashiering record, so
                                        // when it throws, the message is shown and the method
                                        // returns with the cashiering record already saved and no
                                        // installment or statement update.
                                        InsertAccPayment(cashpayins);
                                    }
                                    catch (Exception)
                                    {
                                        accmsgbox = new AccountingMsgBox("Ödeme Kaydı Eklenemedi!", "Lütfen Sistem Yöneticisine Haber Veriniz.", "warning");
                                        accmsgbox.ShowDialog();
                                        return;
                                    }
                                    // UpdateInstallment advances the plan and sets cshpaytype,
                                    // which the next step copies onto the most recently inserted
                                    // cashiering record in place of the initial pay type.
                                    UpdateInstallment(cashpayins);

                                    int lstid = C1Cashiering_Provider.GetC1CashieringLastID();
                                    C1Cashiering cshfromid = C1Cashiering_Provider.GetC1CashieringByID(lstid);
                                    if (cshfromid != null)
                                    {
                                        cshfromid.CashPayType = cshpaytype;
                                        C1Cashiering_Provider.UpdateC1Cashiering(cshfromid);
                                    }
                                    // The statement line is written last, after the plan and pay
                                    // type updates, and the form is cleared only when the
                                    // cashiering insert reported success.
                                    InsertAccStatement(cashpayins);
                                }

                                accmsgbox = new AccountingMsgBox("", "Kasa Girişi Başarıyla Eklendi.", "ok");
                                accmsgbox.ShowDialog();

                                ClearText();
                            }
                        }
                        else
                        {
                            accmsgbox = new AccountingMsgBox("Giriş Tutarı Kalan Tutardan Fazla Olamaz!", "Lütfen Giriş Tutarını Kontrol Ediiniz.", "warning");
                            accmsgbox.ShowDialog();
                        }

                    }
                    else
                    {
                        // Kasa girişi 
                        C1Cashiering cshnter = new C1Cashiering();

                        cshnter.CashRecDate = DateTime.Now;
                        cshnter.CashCstCode = txtCustCode.Text;
                        cshnter.CashCstName = cbeCustomers.Text.Trim();
                        cshnter.CashInvoiceNo = txtCashInvoice.Text.Trim();
                        string invdate = deDate.DateTime.ToString("dd.MM.yyyy");
                        cshnter.CashInvoiceDate = Convert.ToDateTime(invdate);
                        cshnter.CashAmount = cstamnt;
                        cshnter.CashExpType = cbeIncType.Text;
                        cshnter.CashDetails = txtCashDetail.Text.Trim();
                        cshnter.CashPaymentInstallment = "";
                        cshnter.CashEnter = true;
                        cshnter.CashSalesBuy = false;
                        cshnter.CashPayType = "Muhtelif";

                        bool insres = C1Cashiering_Provider.InsertC1Cashiering(cshnter);
                        if (insres == true)
                        {
                            InsertAccStatement("");
                            accmsgbox = new AccountingMsgBox("", "Kasa Girişi Başarıyla Eklendi.", "ok");
                            accmsgbox.ShowDialog();

                            ClearText();
                        }
                    }
                }

            }
            else
            {
                // Reached when ControlDemoLimit reports that the demo record limit has been hit;
                // nothing is saved.
                accmsgbox = new AccountingMsgBox("Demo Sürümü Limitine Ulaştınız!", "Artık Kasa Girişi Yapamazsınız.", "warning");
                accmsgbox.ShowDialog();

            }


        }

        private void LoadCustomers()
        {
            // A blank row with ID 0 is put first so the customer box can be left empty; the change
            // handler treats its empty text as no customer.
            DataTable custdt = C1Customers_Provider.GetAllC1CustomersIDandTitle();

            DataRow newrow = custdt.NewRow();

            newrow["ID"] = 0;
            newrow["CustTitle"] = "";
            custdt.Rows.InsertAt(newrow, 0);

            cbeCustomers.ItemsSource = custdt;
        }

        private void LoadIncType()
        {
            // The income type box stays editable with text search off, so free text can be typed
            // and is saved as typed through cbeIncType.Text.
            cbeIncType.IsEditable = true;
            cbeIncType.IsTextSearchEnabled = false;
            List<string> inctypelist = C1IncomeType_Provider.GetAllC1IncomeTypeList();
            cbeIncType.ItemsSource = inctypelist;

        }

        private void LoadCustomerSales(int cstid)
        {
            // Only the customer's unpaid credit sales are listed; a display column is added that
            // joins invoice number, sale date as dd.MM.yyyy and general total formatted with the
            // currency sign.
            DataTable custslsdt = C1Sales_Provider.GetC1SalesByCustIDandSlsCreditNotPayed(cstid);
            if (custslsdt != null)
            {
                if (custslsdt.Rows.Count > 0)
                {
                    custslsdt.Columns.Add("SlsDetails", System.Type.GetType("System.String"));
                    for (int i = 0; i < custslsdt.Rows.Count; i++)
                    {
                        DataRow dr = custslsdt.Rows[i];
                        string slsinv = dr["SlsInvoiceNo"].ToString();
                        DateTime crtdate = Convert.ToDateTime(dr["SlsDate"]);
                        string sccessdate = crtdate.ToString("dd.MM.yyyy");
                        decimal accesstotal = Convert.ToDecimal(dr["SlsTTLGeneralAmount"]);
                        string acctotal = accesstotal.ToString("#,#.00 ₺");
                        dr["SlsDetails"] = slsinv + " - " + sccessdate + " - " + acctotal;
                    }
                }
            }

            // The table is bound even when it is null or has no rows, which leaves the sale box
            // with nothing to choose.
            cbeInfo.ItemsSource = custslsdt;
        }


        private void CalculateAmountDetail()
        {
            // Days are computed only when a plan is loaded and the amount parses; otherwise the
            // text is cleared and totalday keeps its previous value.
            if (avgaccinsamnt != 0)
            {
                if (txtCashAmount.Text != "")
                {
                    try
                    {

                        string strcstamnt1 = txtCashAmount.Text.Trim();
                        strcstamnt1 = strcstamnt1.Replace('.', ',');
                        decimal cstamnt1 = Convert.ToDecimal(strcstamnt1);
                        // Treats one installment as 30 days and rounds the covered days down
                        // before adding one. Example: amount 250 against installment 500 gives
                        // 250*30/500 = 15, then 16 days.
                        totalday = (int)(cstamnt1 * 30 / avgaccinsamnt);
                        totalday++;
                        txtAmountDetail.Text = totalday + " Günlük Ödemeye Tekabül Ediyor.";
                    }
                    catch (Exception)
                    {
                        txtAmountDetail.Text = "";
                    }

                }
                else
                {
                    txtAmountDetail.Text = "";
                }
            }
            else
            {
                txtAmountDetail.Text = "";
            }
        }

        private void LoadInstallment()
        {
            try
            {
                // Both editors must hold int IDs; if either is empty the unboxing throws and the
                // empty catch below leaves the grid and amounts as the caller reset them.
                int accslsid = (int)cbeInfo.EditValue;
                int acccstid = (int)cbeCustomers.EditValue;

                C1AccountingInstallment accinst = C1AccountingInstallment_Provider.GetLastC1AccountingInstallmentByAccSlsIDandAccCustID(accslsid, acccstid);
                if (accinst != null)
                {
                    // The grid and avgaccinsamnt are filled only when a plan exists, but paid and
                    // remaining amounts are loaded for every sale.
                    CreateandLoadDT(accinst);

                }
                LoadInsAmount(accslsid, acccstid);



            }
            catch (Exception)
            {


            }

        }

        /// <summary>
        /// Builds one grid row per installment: rows before the next due number get the paid icon
        /// and the regular amount, the next due row shows the partly reduced next amount, later
        /// rows the regular amount, and the final row the last amount. Example: count 4, next 2
        /// gives row 1 paid, row 2 next amount, row 3 regular, row 4 last amount.
        /// </summary>
        private void CreateandLoadDT(C1AccountingInstallment accins)
        {
            DataTable taksitdt = new DataTable();
            taksitdt.Columns.Add("dtimg", typeof(string));
            taksitdt.Columns.Add("dtins", typeof(string));
            taksitdt.Columns.Add("dtamount", typeof(decimal));

            int count = accins.AccInsCount;
            int nxt = accins.AccInsNextCount;

            decimal insamnt = accins.AccInsAmount;
            // Stored for CalculateAmountDetail, which converts the typed amount into days using
            // this regular installment amount.
            avgaccinsamnt = insamnt;

            decimal lst = accins.AccInsAmountLast;
            decimal nxtamnt = accins.AccInsAmountNext;

            string appstart = Path.Combine(System.Windows.Forms.Application.StartupPath, "Icon\\");
            for (int j = 1; j < count; j++)
            {
                string imgpath = "";
                string insname = j + ". Taksit";
                decimal insamnt1 = insamnt;
                if (j < nxt)
                {
                    imgpath = appstart + "\\inst_ok.png";
                    
                }
                else if (j == nxt)
                {
                    imgpath = "";
                    insamnt1 = nxtamnt;
                }
                else
                {
                    imgpath = "";
                    insamnt1 = insamnt;
                }
                taksitdt.Rows.Add(imgpath, insname, insamnt1);
            }
            // With a single installment the loop adds no rows, and the only row shows the next
            // amount rather than the last amount.
            if (count == 1)
            {
                taksitdt.Rows.Add("", count + ". Taksit", nxtamnt);
            }
            else
            {
                taksitdt.Rows.Add("", count + ". Taksit", lst);
            }

            gcIns.ItemsSource = taksitdt;
        }
        private void LoadInsAmount(int slsid, int cstid)
        {
            // Ödemiş Olduğu Tutar
            decimal abp = C1AccountingPayments_Provider.C1AccountingPaymentsTotalAmountByAccSlsIDandAccCustID(slsid, cstid);

            C1Sales s1 = C1Sales_Provider.GetC1SalesByID(slsid);
            if (s1 != null)
            {
                decimal remaminst = s1.SlsTTLGeneralAmount - abp;
                txtRemainingAmount.Text = remaminst.ToString();
            }
            txtPayedAmount.Text = abp.ToString();

        }

        private void UpdateInstallment(string cshpayins)
        {


            int accslsid = (int)cbeInfo.EditValue;
            int acccstid = (int)cbeCustomers.EditValue;
            // The latest plan record is inserted again carrying the cash link key, and the latest
            // record for the sale and customer is then read back and updated below.
            C1AccountingInstallment accinstcsh = C1AccountingInstallment_Provider.GetLastC1AccountingInstallmentByAccSlsIDandAccCustID(accslsid, acccstid);
            if (accinstcsh != null)
            {
                accinstcsh.AccInsCashPaymentInstallment = cshpayins;
                C1AccountingInstallment_Provider.InsertC1AccountingInstallment(accinstcsh);
            }

            C1AccountingInstallment accins = C1AccountingInstallment_Provider.GetLastC1AccountingInstallmentByAccSlsIDandAccCustID(accslsid, acccstid);
            if (accins != null)
            {
                string strcstamnt = txtCashAmount.Text.Trim();

                strcstamnt = strcstamnt.Replace('.', ',');
                decimal cstamnt = Convert.ToDecimal(strcstamnt);

                decimal nxt = accins.AccInsAmountNext;
                decimal ins = accins.AccInsAmount;
                decimal lst = accins.AccInsAmountLast;
                int count = accins.AccInsCount;
                int nxtct = accins.AccInsNextCount;

                // j1 is the number of installments from the next due one to the end; the pay type
                // names the installment this entry starts paying, or the down payment when the
                // plan has one installment.
                int j1 = count - nxtct;
                if (count == 1)
                {
                    cshpaytype = "Satış-Peşinat";
                }
                else
                {
                    cshpaytype = "Satış-" + nxtct.ToString() + ". Taksit";
                }

                bool lgcctrl = true;
                int totalct = 0;
                decimal totalist = 0;
                // Steps through the next due amount plus j regular installments until the
                // cumulative amount reaches or passes the entry. Example: next 40, regular 100,
                // next number 3, count 6, entry 150: 150 is past 40 and 140 but below 240, so
                // installment 5 becomes next with 90 due.
                for (int j = 0; j < j1; j++)
                {
                    if (cstamnt < nxt + (j * ins))
                    {
                        lgcctrl = false;
                        totalct = nxtct + j;
                        totalist = nxt + (j * ins) - cstamnt;
                        break;
                    }
                    else if (cstamnt == nxt + (j * ins))
                    {
                        lgcctrl = false;
                        totalct = nxtct + j + 1;
                        if (totalct == count)
                        {
                            totalist = lst;
                        }
                        else
                        {
                            totalist = ins;
                        }
                        break;
                    }
                }
                // The entry covered every remaining installment in the loop, so the outcome is
                // decided by the sale's remaining amount instead.
                if (lgcctrl == true)
                {
                    string strrem = txtRemainingAmount.Text.Trim();
                    strrem = strrem.Replace('.', ',');
                    decimal remaminst = Convert.ToDecimal(strrem);

                    // Paying the exact remaining amount moves the next number past the last
                    // installment, zeroes the next amount and marks the sale's credit as paid.
                    if (cstamnt == remaminst)
                    {
                        accins.AccInsNextCount = count + 1;
                        accins.AccInsAmountNext = 0;
                        C1AccountingInstallment_Provider.UpdateC1AccountingInstallment(accins);
                        C1Sales_Provider.UpdateC1SalesSlsCreditPayed(accslsid, "1");

                        accmsgbox = new AccountingMsgBox("Müşterinin Bu Satış Fişine Ait", "Herhangi Bir Borcu Kalmamıştır.", "ok");
                        accmsgbox.ShowDialog();

                    }
                    else
                    {
                        // Otherwise the last installment becomes next, carrying whatever remains
                        // after this entry.
                        accins.AccInsNextCount = count;
                        accins.AccInsAmountNext = remaminst - cstamnt;

                        C1AccountingInstallment_Provider.UpdateC1AccountingInstallment(accins);
                    }
                }
                else
                {
                    accins.AccInsNextCount = totalct;
                    accins.AccInsAmountNext = totalist;

                    C1AccountingInstallment_Provider.UpdateC1AccountingInstallment(accins);
                }




            }
        }

        private void InsertAccPayment(string cshpayins)
        {
            try
            {

                // A payment is written only when both customer name and code are filled; otherwise
                // the method returns without writing anything.
                if (cbeCustomers.Text.Trim() != "" && txtCustCode.Text.Trim() != "")
                {
                    int accslsid = (int)cbeInfo.EditValue;
                    int acccstid = (int)cbeCustomers.EditValue;

                    C1AccountingPayments accpymt = C1AccountingPayments_Provider.GetLastC1AccountingPaymentsByAccSlsIDandAccCustID(accslsid, acccstid);
                    C1AccountingPayments c1accpymt = new C1AccountingPayments();

                    c1accpymt.AccCustID = acccstid;

                    string invdate = deDate.DateTime.ToString("dd.MM.yyyy");
                    c1accpymt.AccInvoiceDate = Convert.ToDateTime(invdate);
                    c1accpymt.AccInvoiceNo = txtCashInvoice.Text.Trim();

                    C1Sales s1 = C1Sales_Provider.GetC1SalesByID(accslsid);

                    // For a sale whose pay method contains "Açık" the payment date is the sale's
                    // credit date; otherwise it is the previous payment's date, or today when
                    // there is none, moved forward by totalday days.
                    if (s1.SlsPayMethod.Contains("Açık"))
                    {
                        c1accpymt.AccPaymentDate = Convert.ToDateTime(s1.SlsCreditDate.ToString("dd.MM.yyyy"));
                    }
                    else
                    {
                        if (accpymt != null)
                        {

                            DateTime cdts = accpymt.AccPaymentDate;
                            cdts = cdts.AddDays(totalday);
                            // Formatting to dd.MM.yyyy and parsing back drops the time part,
                            // leaving midnight of that day.
                            string cdt = cdts.ToString("dd.MM.yyyy");
                            c1accpymt.AccPaymentDate = Convert.ToDateTime(cdt);
                        }
                        else
                        {
                            DateTime cdts = DateTime.Now;
                            cdts = cdts.AddDays(totalday);
                            string cdt = cdts.ToString("dd.MM.yyyy");
                            c1accpymt.AccPaymentDate = Convert.ToDateTime(cdt);
                        }
                    }

                    c1accpymt.AccPaymentDeleted = "0";
                    c1accpymt.AccPaymentNote = "Kasa girişinden otomatik girilmiştir.";
                    c1accpymt.AccPaymentPeriod = "Taksit";
                    c1accpymt.AccPaymentSpan = 1;
                    c1accpymt.AccRecDate = DateTime.Now;
                    c1accpymt.AccSlsID = accslsid;

                    string strcstamnt = txtCashAmount.Text.Trim();
                    strcstamnt = strcstamnt.Replace('.', ',');
                    c1accpymt.AccTotalAmount = Convert.ToDecimal(strcstamnt);
                    c1accpymt.AccCashPaymentInstallment = cshpayins;

                    bool isins = C1AccountingPayments_Provider.InsertC1AccountingPayments(c1accpymt);
                    // A failed insert is turned into an exception so InsertCashEnter's catch shows
                    // its message and stops before the installment and statement updates.
                    if (!isins)
                    {
                        throw new InvalidOperationException("Ödeme kaydı eklenemedi.");
                    }
                }

            }
            catch (Exception)
            {
                throw;

            }

        }

        private void InsertAccStatement(string cshpayins)
        {
            if (cbeCustomers.Text.Trim() != "" && txtCustCode.Text.Trim() != "")
            {

                int accccusid = (int)cbeCustomers.EditValue;

                // The new balance is the customer's last statement balance plus this entry; the
                // previous balance is read here, before the insert.
                decimal lstammnt = C1AccountingStatement_Provider.GetC1AccountingStatementLastAccBalanceAmount(accccusid);


                C1AccountingStatement x1stm = new C1AccountingStatement();

                x1stm.AccCustID = accccusid;

                DateTime currnt = DateTime.Now;
                x1stm.AccRecDate = currnt;
                x1stm.AccPaymentPeriod = "GİRİŞ";

                // The statement date takes the day from the entry date picker and the time of day
                // from the current clock, joined as dd.MM.yyyy HH:mm:ss and parsed back.
                string pymtdts = deDate.DateTime.ToString("dd.MM.yyyy");
                string hhr = currnt.Hour.ToString().PadLeft(2, '0');
                string mmr = currnt.Minute.ToString().PadLeft(2, '0');
                string ssr = currnt.Second.ToString().PadLeft(2, '0');
                pymtdts = pymtdts + " " + hhr + ":" + mmr + ":" + ssr;
                x1stm.AccPaymentDate = Convert.ToDateTime(pymtdts);

                string strcstamnt = txtCashAmount.Text.Trim();
                strcstamnt = strcstamnt.Replace('.', ',');
                decimal cstamnt = Convert.ToDecimal(strcstamnt);

                x1stm.AccAmount = cstamnt;

                x1stm.AccBalanceAmount = lstammnt + cstamnt;

                // A typed detail text becomes the note; without one the note is the formatted
                // amount followed by a label that depends on whether ceOk is ticked.
                if (txtCashDetail.Text.Trim() == "")
                {
                    if (ceOk.IsChecked == false)
                    {
                        x1stm.AccPaymentNote = cstamnt.ToString("#,#.00 ₺") + " - NORMAL ÖDEME";
                    }
                    else
                    {
                        x1stm.AccPaymentNote = cstamnt.ToString("#,#.00 ₺") + " - NAKİT";
                    }

                }
                else
                {
                    x1stm.AccPaymentNote = txtCashDetail.Text.Trim();
                }


                x1stm.AccCashPaymentInstallment = cshpayins;
                x1stm.AccSttExIncType = cbeIncType.Text;
                bool isins = C1AccountingStatement_Provider.InsertC1AccountingStatement(x1stm);
            }
        }
        private bool ControlDemoLimit()
        {
            // Demo mode is on only when the IsDemoProg resource is exactly "1"; then saving is
            // blocked once 30 or more cash-in records exist, and a null table never blocks.
            bool _IsDemo = AccountingProject.Properties.Resources.IsDemoProg == "1" ? true : false;
            bool flg = true;

            if (_IsDemo == true)
            {
                DataTable dt = C1Cashiering_Provider.GetAllC1CashieringEnter();
                if (dt != null)
                {
                    if (dt.Rows.Count >= 30)
                    {
                        flg = false;
                    }
                }


            }


            return flg;
        }
        private void UserAuthentication()
        {
            // The login name comes from the USER section of settings.ini beside the executable,
            // defaulting to a single space; that user's IsInsert flag sets is_ins, which stays
            // unchanged if no user matches.
            IniFile ini = new IniFile(System.Windows.Forms.Application.StartupPath + "\\settings.ini");
            string login = ini.GetString("USER", "login", " ");
            C1Users user = C1Users_Provider.GetC1UsersByUserName(login);
            if (user != null)
            {
                is_ins = user.IsInsert;
            }
        }
    }
}
