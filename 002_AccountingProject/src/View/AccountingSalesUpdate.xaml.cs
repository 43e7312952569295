/*
 * Edits an existing sale: LoadData reads the sale id from C1UserData.EditRow, fills the header
 * fields and copies the sale's product lines into the C1dtGridUpdate scratch table that backs the
 * gcSales grid. Grid edits (typed codes, product combo picks, count changes and deletes) change
 * that scratch table and the running totals in txtAmount, txtTotalKDV, txtTotalDisc and
 * txtTotalAmount, and then rebind the grid to the table. Saving goes through UpdateSales, which
 * rewrites the sale and replaces its product lines while moving stock. It then updates the
 * cashiering, accounting payment, installment and statement records that share the sale's
 * SlsCashPaymentInstallment key, and restores the old sale and lines if the line or cash step
 * fails. The linked cheque or voucher id and type pass between the dialogs, LoadData and the save
 * through the EDITCV section of settings.ini. The flags isproductcodeenter and
 * cmbselectchangeeventisdelete keep grid rebinds from being taken as product picks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using AccountingProject.Entity;
using AccountingProject.Facade;
using AccountingProject.DataAccess;
using System.Windows.Input;

using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;

namespace AccountingProject.View
{
    /// <summary>
    /// AccountingSalesUpdate.xaml etkileşim mantığı
    /// </summary>
    public partial class AccountingSalesUpdate : UserControl
    {
        /// <summary>
        /// Holds the most recent information or warning box; each message creates a new instance
        /// and shows it modally, so nothing carries over from one message to the next.
        /// </summary>
        private AccountingMsgBox accmsgbox = null;
        /// <summary>
        /// Discount percent of the selected customer, kept as text (CustDiscount) and parsed with
        /// Convert.ToDecimal each time a line is priced; it is "0" until a customer is loaded, and
        /// UpdateDTKDV turns an empty value into "0" before parsing it.
        /// </summary>
        private string cststrdisc = "0";
        /// <summary>
        /// Compared with "1" in every pricing method: with "1" the customer discount is computed
        /// from PrdctGainAmount and the discount-percent caption is refreshed, otherwise the
        /// discount is computed from PrdctAmount.
        /// </summary>
        private string isGainDisc = "";
        /// <summary>
        /// Yes/no dialog; ShowDialog().Value is read as the user's answer, true meaning the action
        /// goes ahead.
        /// </summary>
        private AccountingMsgBoxDR accmsgboxdr = null;
        /// <summary>
        /// Raised while the grid's ItemsSource is replaced or a line is being priced; while it is
        /// true gridcmbbox_SelectionChanged ignores product combo selections, so a rebind is not
        /// taken as a new product pick. view_IsKeyboardFocusWithinChanged lowers it again.
        /// </summary>
        private bool isproductcodeenter = false;
        /// <summary>
        /// Insert permission of the logged-in user, set by UserAuthentication; btnSave_Click
        /// refuses to save without it.
        /// </summary>
        private bool is_ins = false;
        /// <summary>
        /// settings.ini next to the executable; its EDITCV section (cvno, cvtype) carries the
        /// cheque or voucher tied to this sale from LoadData and the cheque/voucher buttons to
        /// UpdateSales, InsertAccPayment and the final cheque/voucher update.
        /// </summary>
        private IniFile myInfile;
        /// <summary>
        /// True while a line deletion and its confirmation box are in progress;
        /// gridcmbbox_SelectionChanged ignores selections during that time, so combos on the
        /// changed rows do not add products again.
        /// </summary>
        private bool cmbselectchangeeventisdelete = false;
        /// <summary>
        /// SlsCashPaymentInstallment of the sale being saved, copied in UpdateSales before the sale
        /// is written; InsertCashEnter, InsertAccPayment, InsertAccStatement, MakeAccInstallment
        /// and InsertAccIns locate their records by this key, so it must be set before any of them
        /// runs.
        /// </summary>
        private string cshpayins = "";
        /// <summary>
        /// Amount of the cheque or voucher linked to the sale: read from the cashiering record in
        /// LoadData and replaced by whatever the cheque or voucher dialog reports; used as the paid
        /// amount for those payment methods.
        /// </summary>
        private decimal chqvchamnt = 0;
        /// <summary>
        /// ID of the customer currently shown in cbeCustomers, set by LoadData,
        /// txtCustCode_LostFocus and cbeCustomers_SelectionChanged.
        /// </summary>
        private int filteredcmbcustomerselectid = 0;

        /// <summary>
        /// Sale id taken from C1UserData.EditRow; UpdateSales reads it again right before saving
        /// and hands it to the print message box.
        /// </summary>
        private int editid = 0;
        /// <summary>
        /// ID of the sale loaded in LoadData.
        /// </summary>
        private int selectslsid = 0;
        /// <summary>
        /// Customer of the sale as loaded; the print preview and InsertAccStatement use this id,
        /// not the customer currently picked in the form.
        /// </summary>
        private int oldcustid = 0;
        public AccountingSalesUpdate()
        {
            InitializeComponent();
        }

        #region Events

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Created before LoadData runs, because LoadData writes the EDITCV section through it.
            myInfile = new IniFile(System.Windows.Forms.Application.StartupPath + "\\settings.ini");
            Window win = Window.GetWindow(this);
            // Backspace anywhere in the host window goes to window_KeyDown; the handler is
            // detached on Unloaded, so loading this control into the same window again does not
            // stack handlers.
            win.KeyDown += new System.Windows.Input.KeyEventHandler(window_KeyDown);
            Unloaded += delegate { win.KeyDown -= window_KeyDown; };
            // Runs before LoadData so is_ins and the default cbePerson value are in place;
            // LoadData then overwrites cbePerson with the person recorded on the sale.
            UserAuthentication();
            // Empties the scratch table before LoadData fills it with the sale's lines, so no rows
            // from an earlier editing session remain in the grid.
            C1dtGridUpdate_Provider.DeleteAllC1dtGridUpdate();
            LoadData();
        }

        private void window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Backspace navigates one page back in the enclosing NavigationFrame; outside such a
            // frame nothing happens.
            if (e.Key == Key.Back)
            {
                DevExpress.Xpf.WindowsUI.NavigationFrame containingFrame
            = DevExpress.Xpf.Core.Native.LayoutHelper.FindParentObject<DevExpress.Xpf.WindowsUI.NavigationFrame>(this);

                if (containingFrame != null)
                {
                    containingFrame.GoBack();
                }
            }
        }

        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            DevExpress.Xpf.WindowsUI.NavigationFrame containingFrame
            = DevExpress.Xpf.Core.Native.LayoutHelper.FindParentObject<DevExpress.Xpf.WindowsUI.NavigationFrame>(this);

            if (containingFrame != null)
            {
                // In Root mode GoBack returns to the first page of the frame's journal instead of
                // the previous page.
                containingFrame.BackNavigationMode = DevExpress.Xpf.WindowsUI.BackNavigationMode.Root;
                containingFrame.GoBack();
            }
        }

        private void txtCustCode_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtCustCode.Text != "")
            {
                // Customer codes are six digits with leading zeros, so "42" is looked up as
                // "000042"; the padded text also stays in the box.
                txtCustCode.Text = txtCustCode.Text.PadLeft(6, '0');
                C1Customers cstms = C1Customers_Provider.GetC1CustomersByCustCode(txtCustCode.Text.Trim());
                if (cstms != null)
                {
                    // The combo text is built as "Title [ID]" because
                    // cbeCustomers_SelectionChanged reads the id back from the part after '[';
                    // calling that handler directly fills the address, tax fields and discount and
                    // reprices the lines.
                    cbeCustomers.Text = cstms.CustTitle + " [" + cstms.ID.ToString() + "]";
                    filteredcmbcustomerselectid = cstms.ID;
                    cbeCustomers_SelectionChanged(null,null);
                }
                else
                {
                    // An unknown code clears the customer name, address, tax fields and the
                    // discount caption.
                    cbeCustomers.Text = "";
                    txtInvoiceAdress.Text = "";
                    txtTaxNo.Text = "";
                    txtTaxOffice.Text = "";
                    txtblckdisc.Text = "";
                }
            }
        }

        private void cbeCustomers_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {

        }

        private void cbeCustomers_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cbeCustomers.Text != "")
            {
                // The id is parsed from the combo text, not from a selected item: for "Title [17]"
                // the split gives "17]", the ']' is removed and 17 is parsed, so the text must
                // keep the "Title [ID]" form.
                string[] custlst = cbeCustomers.Text.Split('[');
                string custid = custlst[1];
                custid = custid.Replace("]", "");
                int cstid = Convert.ToInt32(custid);

                filteredcmbcustomerselectid = cstid;

                C1Customers custck = C1Customers_Provider.GetC1CustomersByID(cstid);
                if (custck != null)
                {
                    txtCustCode.Text = custck.CustCode;

                    txtInvoiceAdress.Text = custck.CustAdress;
                    txtTaxNo.Text = custck.CustTaxNo;
                    txtTaxOffice.Text = custck.CustTaxOffice;
                    // The customer's discount percent replaces cststrdisc, and every grid line is
                    // then repriced with it.
                    cststrdisc = custck.CustDiscount;
                }

                isproductcodeenter = true;
                // Index 1 of cmbKDV means lines are priced without KDV, so UpdateDTKDV(true)
                // zeroes the KDV; any other index computes it from each product's rate.
                if (cmbKDV.SelectedIndex == 1)
                {
                    UpdateDTKDV(true);
                }
                else
                {
                    UpdateDTKDV(false);
                }

                isproductcodeenter = true;
            }
        }

        private void cbeCustomers_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
        }

        private void btnAddCustomer_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // Asks for confirmation with empty captions before the focused line is removed.
            accmsgboxdr = new AccountingMsgBoxDR("", "");
            if (accmsgboxdr.ShowDialog().Value)
            {
                // The DTID of the focused grid row identifies the scratch-table row to remove.
                int dtid = (int)gcSales.GetFocusedRowCellValue("DTID");
                bool delresult = DeleteDT(dtid);
                if (delresult)
                {
                    // Combo selections raised while the information box is open are ignored until
                    // it is closed.
                    cmbselectchangeeventisdelete = true;
                    accmsgbox = new AccountingMsgBox("", "Eklenen Ürün Silindi.", "info");
                    accmsgbox.ShowDialog();
                    cmbselectchangeeventisdelete = false;
                }
            }
        }

        private void TableView_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            // A product code was entered in a line: the code is normalised and checked against the
            // lines already in the table, then merged into the existing line, added as a new line,
            // or put in place of the product on the edited line.
            if (e.Column.FieldName == "PRDCTCODE")
            {
                string prdctcode = e.Value.ToString();
                if (prdctcode != "")
                {
                    // ddd is the cell's previous code; an empty previous code marks the trailing
                    // blank row, where a new line is added.
                    string ddd = e.OldValue.ToString();

                    bool isprodctcodenumber = ControlPrdctCodeIsNumber(prdctcode);
                    if (isprodctcodenumber)
                    {
                        // Numeric codes are padded to six digits with leading zeros, e.g. "42"
                        // becomes "000042"; codes with letters are used as typed.
                        prdctcode = prdctcode.PadLeft(6, '0');
                    }

                    // ControlDT returns [DTID, count] of the first line holding this code, or [-1,
                    // -1] when no line does.
                    List<int> result = ControlDT(prdctcode);
                    if (result[0] != -1)
                    {
                        // Entering the same code again on its own line changes nothing.
                        if (prdctcode != ddd)
                        {
                            accmsgboxdr = new AccountingMsgBoxDR("Bu Ürün Listeye Eklenmiş.", "Eklemek İstediğinize Emin Misiniz?");
                            if (accmsgboxdr.ShowDialog().Value)
                            {
                                // On confirmation the existing line's count goes up by one and the
                                // focused row holding the duplicate entry is deleted, so each
                                // product stays on a single line; the grid is then rebound with
                                // combo picks blocked.
                                UpdateDTCountCombobox(result);
                                int dtid = (int)gcSales.GetFocusedRowCellValue("DTID");
                                DeleteDTCombobx(dtid);

                                isproductcodeenter = true;
                                DataTable dtnew = C1dtGridUpdate_Provider.GetAllC1dtGridUpdate();
                               
                                gcSales.ItemsSource = dtnew;
                                isproductcodeenter = false;
                            }
                            else
                            {
                                // Declining only rebinds the grid to the table, which drops the
                                // typed code from the view because the table row was never
                                // changed.
                                isproductcodeenter = true;
                                DataTable dtnew = C1dtGridUpdate_Provider.GetAllC1dtGridUpdate();
                                gcSales.ItemsSource = dtnew;
                                isproductcodeenter = false;
                            }
                        }
                    }
                    else
                    {
                        // The code is not in the table yet: a blank previous code means the
                        // trailing empty row, which InsertDT turns into a new line; otherwise
                        // UpdateDTByPRDCTCODE puts the new product on the focused line and resets
                        // its count to 1.
                        if (ddd == "")
                        {
                            isproductcodeenter = true;
                            InsertDT(prdctcode);
                            cmbselectchangeeventisdelete = false;
                        }
                        else
                        {
                            isproductcodeenter = true;
                            UpdateDTByPRDCTCODE(prdctcode);
                            cmbselectchangeeventisdelete = false;
                        }
                    }
                }
                else
                {
                    // Clearing the code cell rebinds the grid, which puts the table's values back
                    // into the view.
                    isproductcodeenter = true;
                    DataTable dtnew = C1dtGridUpdate_Provider.GetAllC1dtGridUpdate();
                    gcSales.ItemsSource = dtnew;
                    isproductcodeenter = false;
                }

            }

            // A changed quantity: the line is rescaled by UpdateDT after a stock check, or, when
            // the old count was 0, the row is deleted instead; a new count of 0 leaves the table
            // unchanged.
            if (e.Column.FieldName == "PRDCTCOUNT")
            {
                int prdctcount = (int)e.Value;
                if (prdctcount != 0)
                {
                    int ddd = (int)e.OldValue;
                    if (ddd != 0)
                    {
                        // Columns are read by position: item 0 is used as the DTID and item 1 as
                        // the PRDCTID, so the table must keep DTID and PRDCTID as its first two
                        // columns.
                        DataRowView rowView = (DataRowView)gcSales.GetRow(e.RowHandle);
                        object[] rowArray = rowView.Row.ItemArray;

                        // ControlProductStock returns the smaller of the request and the stock:
                        // with 5 in stock and 8 requested it returns 5, which is below 8 and opens
                        // the prompt.
                        int stock = ControlProductStock((int)rowArray[1], prdctcount);
                        if (stock < prdctcount)
                        {
                            accmsgboxdr = new AccountingMsgBoxDR("Stok Yetersiz! Bu Üründen " + stock + " Adet", "Kalmıştır." + prdctcount + " Adet Satış Yapılsın Mı?");
                            // Yes keeps the requested count, 8 in that example; no caps the line
                            // at the 5 in stock. Either way UpdateDT rescales the line from its
                            // old count and the grid is rebound.
                            if (accmsgboxdr.ShowDialog().Value)
                            {
                                UpdateDT((int)rowArray[0], (int)e.OldValue, prdctcount);
                                isproductcodeenter = true;
                                DataTable dtnew = C1dtGridUpdate_Provider.GetAllC1dtGridUpdate();
                                gcSales.ItemsSource = dtnew;
                                isproductcodeenter = false;
                            }
                            else
                            {
                                UpdateDT((int)rowArray[0], (int)e.OldValue, stock);
                                isproductcodeenter = true;
                                DataTable dtnew = C1dtGridUpdate_Provider.GetAllC1dtGridUpdate();
                                gcSales.ItemsSource = dtnew;
                                isproductcodeenter = false;
                            }
                        }
                        else
                        {
                            UpdateDT((int)rowArray[0], (int)e.OldValue, prdctcount);
                            isproductcodeenter = true;
                            DataTable dtnew = C1dtGridUpdate_Provider.GetAllC1dtGridUpdate();
                            gcSales.ItemsSource = dtnew;
                            isproductcodeenter = false;
                        }
                    }
                    else
                    {
                        // An old count of 0 belongs to the blank entry row, which has no product;
                        // DeleteDTCombobx removes the focused row and appends a new blank row.
                        int dtid = (int)gcSales.GetFocusedRowCellValue("DTID");
                        DeleteDTCombobx(dtid);

                        isproductcodeenter = true;
                        DataTable dtnew = C1dtGridUpdate_Provider.GetAllC1dtGridUpdate();
                        gcSales.ItemsSource = dtnew;
            
                        isproductcodeenter = false;
                    }
                }
            }
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Saving needs the insert permission loaded by UserAuthentication.
            if (is_ins)
            {
                UpdateSales();
            }
            else
            {
                accmsgbox = new AccountingMsgBox("Ekleme Yetkiniz Yok!", "Lütfen Sistem Yöneticisine Haber Veriniz.", "info");
                accmsgbox.ShowDialog();
            }
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            // Builds a preview from the current form without saving: a cheque or voucher must be
            // set first, lines come from the scratch table and the header goes into an unsaved
            // C1Sales.
            if (CheckUserInputCekSenet())
            {
                DataTable cbetable = CreatePrintDT();
                DataTable dt = C1dtGridUpdate_Provider.GetAllC1dtGridUpdate();
                foreach (DataRow item in dt.Rows)
                {
                    string dtcpname = item["PRDCTNAME"].ToString();
                    // Rows with no name, such as the trailing blank row with count 0, are skipped,
                    // which also keeps the division below from using a zero count.
                    if (dtcpname != "")
                    {
                        int cnt = (int)item["PRDCTCOUNT"];

                        decimal decprdctamnt = (decimal)item["PRDCTAMONT"];
                        // PRDCTAMONT holds the line amount (unit price times count), so dividing
                        // by the count recovers the unit price: 150 for 3 pieces prints 50 with
                        // two decimals.
                        decimal ddd = decprdctamnt / cnt;
                        string amnt = ddd.ToString("#,#.00");

                        decimal decttlamount = (decimal)item["PRDCTTOTALAMONT"];
                        string ttlamnt = decttlamount.ToString("#,#.00");

                        int pid = (int)item["PRDCTID"];
                        C1Products prd = C1Products_Provider.GetC1ProductsByID(pid);

                        // Values go in the column order set by CreatePrintDT: detail, count, unit
                        // amount, line total, code, new code.
                        cbetable.Rows.Add(dtcpname, cnt, amnt, ttlamnt, prd.PrdctCode, prd.PrdctCodeNew);
                    }
                }
                DataSet ds = new DataSet();
                ds.Tables.Add(cbetable);

                C1Sales slsupd = new C1Sales();

                // The customer of the sale as loaded, oldcustid, is printed even if another
                // customer has been picked in the form.
                slsupd.CustID = oldcustid;

                // Formatting as "dd.MM.yyyy" and parsing back keeps only the date part of the
                // picker value.
                slsupd.SlsDate = Convert.ToDateTime(deDate.DateTime.ToString("dd.MM.yyyy"));

                string ttlsalamnt = txtAmount.Text.Trim();
                // Each amount text gets a comma as decimal separator before Convert.ToDecimal,
                // which parses with the current culture.
                ttlsalamnt = ttlsalamnt.Replace('.', ',');
                slsupd.SlsTTLAmount = Convert.ToDecimal(ttlsalamnt);

                string ttlkdvamnt = txtTotalKDV.Text.Trim();
                ttlkdvamnt = ttlkdvamnt.Replace('.', ',');
                slsupd.SlsTTLKDV = Convert.ToDecimal(ttlkdvamnt);

                string ttldiscamnt = txtTotalDisc.Text.Trim();
                ttldiscamnt = ttldiscamnt.Replace('.', ',');
                slsupd.SlsTTLDiscount = Convert.ToDecimal(ttldiscamnt);

                string ttlgenamnt = txtTotalAmount.Text.Trim();
                ttlgenamnt = ttlgenamnt.Replace('.', ',');
                slsupd.SlsTTLGeneralAmount = Convert.ToDecimal(ttlgenamnt);

                if (txtManuelDisc.Text != "")
                {
                    string mnldisc = txtManuelDisc.Text.Trim();
                    mnldisc = mnldisc.Replace('.', ',');
                    slsupd.SlsManuelDiscount = Convert.ToDecimal(mnldisc);
                }
                else
                {
                    slsupd.SlsManuelDiscount = 0;
                }

                // Account methods print the down payment; cheque and voucher methods put the id
                // from the matching text box into SlsChequebillID.
                if (cbePaymentMethod.Text.Contains("Hesap"))
                {
                    if (txtCash.Text != "")
                    {
                        string cash = txtCash.Text.Trim();
                        cash = cash.Replace('.', ',');
                        slsupd.SlsCreditCashAmount = Convert.ToDecimal(cash);
                    }
                    else
                    {
                        slsupd.SlsCreditCashAmount = 0;
                    }
                }
                else if (cbePaymentMethod.Text.Contains("Çek"))
                {
                    slsupd.SlsChequebillID = Convert.ToInt32(txtchqno.Text);
                }
                else if (cbePaymentMethod.Text.Contains("Senet"))
                {
                    slsupd.SlsChequebillID = Convert.ToInt32(txtvchno.Text);
                }
                slsupd.SlsPayMethod = cbePaymentMethod.Text;
                slsupd.SlsInvoiceNo = txtInvoiceNo.Text;
                // Fixed detail text; this C1Sales exists only to feed the report.
                slsupd.SlsDetail = "Print butonuna basınca otomatik gelen mesajdır.Daha Kayıt Yapılmadı.";

                // cmbKDV index 1 (no KDV) shows XRSalesVoucher; otherwise XRSalesPrint is used,
                // for which the table is padded with empty rows up to 32, e.g. 5 product rows get
                // 27 empty ones.
                if (cmbKDV.SelectedIndex == 1)
                {
                    new XRSalesVoucher(slsupd) { DataSource = ds }.ShowPreview();
                }
                else
                {
                    while (cbetable.Rows.Count < 32)
                    {
                        cbetable.Rows.Add("", "", "", "", "", "");
                    }
                    new XRSalesPrint(slsupd) { DataSource = ds }.ShowPreview();
                }
            }
        }

        private void btnIncType_Click(object sender, RoutedEventArgs e)
        {
            // After a type is chosen in SelectIncomeType the list is reloaded, so a type added in
            // the dialog is present, and sit.slctcat is then selected.
            SelectIncomeType sit = new SelectIncomeType();
            if (sit.ShowDialog().Value)
            {
                // ItemsSource is cleared first so LoadIncType assigns a fresh list.
                cbeIncType.ItemsSource = null;
                LoadIncType();
                cbeIncType.SelectedItem = sit.slctcat;
                cbeIncType.Focus();
            }
        }

        private void gridcmbbox_Loaded(object sender, RoutedEventArgs e)
        {
            // Each product combo in the grid gets all product names with an empty first entry, so
            // the blank row can show no product.
            List<string> Prdctlist = C1Products_Provider.GetAllC1ProductsList();
            Prdctlist.Insert(0, "");
            ComboBox cmb = sender as ComboBox;
            cmb.ItemsSource = Prdctlist;

        }

        private void gridcmbbox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A pick in a cell's product combo becomes a code entry: the chosen name is looked up,
            // and a synthetic PRDCTCODE change is passed to TableView_CellValueChanged.
            if (cmbselectchangeeventisdelete == false)
            {
                if (isproductcodeenter == false)
                {
                    ComboBox cmb = sender as ComboBox;

                    if (cmb.SelectedItem != null)
                    {
                        // A name with no matching product makes the .PrdctCode access throw; the
                        // empty catch drops such picks, along with any exception raised inside the
                        // code-entry handler.
                        try
                        {
                            if (cmb.SelectedValue.ToString() != "")
                            {
                                string prdctname = cmb.SelectedValue.ToString();
                                string prdctcode = C1Products_Provider.GetC1ProductsByPrdctName(prdctname).PrdctCode;

                                // OldValue "" makes TableView_CellValueChanged treat the pick as
                                // an entry in the blank row: a product not yet listed is added
                                // through InsertDT, and one already listed opens the duplicate
                                // prompt.
                                CellValueChangedEventArgs ce = new CellValueChangedEventArgs(null, view, view.FocusedRowHandle, gcSales.Columns["PRDCTCODE"], prdctcode, "");
                                TableView_CellValueChanged(null, ce);
                            }
                        }
                        catch (Exception)
                        {

                        }
                    }
                }
            }
        }

        private void cbePaymentMethod_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            // The method text is matched by substring in this order: open account and installment
            // show the credit box with different captions, cheque and voucher show their own
            // button, and any other method hides all of them; every branch empties txtCreditDay.
            if (cbePaymentMethod.Text.Contains("Açık Hesap"))
            {
                txtCreditDay.Text = "";
                txtblckCredit.Text = "Gün";
                spCredit.Visibility = Visibility.Visible;
                btnCheque.Visibility = Visibility.Hidden;
                btnVoucher.Visibility = Visibility.Hidden;
            }
            else if (cbePaymentMethod.Text.Contains("Vadeli Hesap"))
            {
                txtCreditDay.Text = "";
                txtblckCredit.Text = "Vade Sayısı";
                spCredit.Visibility = Visibility.Visible;
                btnCheque.Visibility = Visibility.Hidden;
                btnVoucher.Visibility = Visibility.Hidden;
            }
            else if (cbePaymentMethod.Text.Contains("Çek"))
            {
                btnCheque.Visibility = Visibility.Visible;
                btnVoucher.Visibility = Visibility.Hidden;
                txtCreditDay.Text = "";
                spCredit.Visibility = Visibility.Hidden;
            }
            else if (cbePaymentMethod.Text.Contains("Senet"))
            {
                btnCheque.Visibility = Visibility.Hidden;
                btnVoucher.Visibility = Visibility.Visible;
                txtCreditDay.Text = "";
                spCredit.Visibility = Visibility.Hidden;
            }
            else
            {
                txtCreditDay.Text = "";
                spCredit.Visibility = Visibility.Hidden;
                btnCheque.Visibility = Visibility.Hidden;
                btnVoucher.Visibility = Visibility.Hidden;
            }
            // Changing the method always empties the down-payment box.
            txtCash.Text = "";
            txtCash.Clear();
        }

        private void cbeIncType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
         
        }

        private void cmbKDV_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Reprices every line when the KDV option changes; index 1 means no KDV.
            if (cmbKDV.Text != "")
            {
                if (cmbKDV.SelectedIndex == 1)
                {
                    UpdateDTKDV(true);
                }
                else
                {
                    UpdateDTKDV(false);
                }
            }
        }

        private void cbeIncType_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // With text in the income-type box, Tab selects the first list entry.
            if (cbeIncType.Text != "")
            {
                if (e.Key == Key.Tab)
                {
                    cbeIncType.SelectedIndex = 0;
                }
            }
        }

        private void txtCustCode_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enter in the customer code box runs the same lookup as leaving the box.
            if (e.Key == Key.Return)
            {
                txtCustCode_LostFocus(null, null);
            }
        }

        private void TableView_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enter moves between the code and count cells of a line: from code to count on the
            // same row, and from count to the code of the next row, e.g. from count on row 2 to
            // code on row 3.
            if (e.Key == Key.Return)
            {
                // Nothing to move through when no row is visible.
                if (gcSales.VisibleRowCount == 0) return;
                int row = view.FocusedRowHandle;
                if (gcSales.CurrentColumn == gcSales.Columns["PRDCTCODE"])
                {
                    gcSales.CurrentColumn = gcSales.Columns["PRDCTCOUNT"];
                    view.FocusedRowHandle = row;
                }
                else if (gcSales.CurrentColumn == gcSales.Columns["PRDCTCOUNT"])
                {
                    gcSales.CurrentColumn = gcSales.Columns["PRDCTCODE"];
                    view.FocusedRowHandle = row + 1;
                }
            }
        }
 
        private void deDate_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        private void btnCheque_Click(object sender, RoutedEventArgs e)
        {
            // A cheque replaces any voucher: the linked voucher is deleted and the EDITCV entries
            // cleared before the cheque dialog opens.
            if(txtvchno.Text !="")
            {
                int cvid = Convert.ToInt32(txtvchno.Text);
                C1Voucher_Provider.DeleteC1Voucher(cvid);
                txtvchno.Text = "";
                myInfile.WriteInteger("EDITCV", "cvno",0);
                myInfile.WriteString("EDITCV", "cvtype", "");
            }
            // editcvid stays 0 when no cheque id is set; otherwise the current cheque id is handed
            // to the dialog.
            int editcvid = 0;
            if(txtchqno.Text !="")
            {
                editcvid = Convert.ToInt32(txtchqno.Text);
            }

            ChequeInsert win = new ChequeInsert(1, editcvid);
            // Both dialog results store the dialog's cvno and chqamnt, so the cheque id in the
            // form and in EDITCV and the amount in chqvchamnt always follow what the dialog
            // reports, also after a cancel.
            if (win.ShowDialog().Value)
            {
                int cvid = win.cvno;
                chqvchamnt = win.chqamnt;
                txtchqno.Text = cvid.ToString();
                myInfile.WriteInteger("EDITCV", "cvno", cvid);
                myInfile.WriteString("EDITCV", "cvtype", "çek");
            }
            else
            {
                int cvid = win.cvno;
                chqvchamnt = win.chqamnt;
                txtchqno.Text = cvid.ToString();
                myInfile.WriteInteger("EDITCV", "cvno", cvid);
                myInfile.WriteString("EDITCV", "cvtype", "çek");
            }
        }

        private void btnVoucher_Click(object sender, RoutedEventArgs e)
        {
            // A voucher replaces any cheque: the linked cheque is deleted and the EDITCV entries
            // cleared before the voucher dialog opens.
            if (txtchqno.Text != "")
            {
                int cvid = Convert.ToInt32(txtchqno.Text);
                C1Cheque_Provider.DeleteC1Cheque(cvid);
                txtchqno.Text = "";
                myInfile.WriteInteger("EDITCV", "cvno", 0);
                myInfile.WriteString("EDITCV", "cvtype", "");
            }
            int editcvid = 0;
            if (txtvchno.Text != "")
            {
                editcvid = Convert.ToInt32(txtvchno.Text);
            }

            VoucherInsert win = new VoucherInsert(1, editcvid);
            // As with cheques, both dialog results store the dialog's cvno and vchamnt in the
            // form, in EDITCV and in chqvchamnt.
            if (win.ShowDialog().Value)
            {
                int cvid = win.cvno;
                chqvchamnt = win.vchamnt;
                txtvchno.Text = cvid.ToString();
                myInfile.WriteInteger("EDITCV", "cvno", cvid);
                myInfile.WriteString("EDITCV", "cvtype", "senet");
            }
            else
            {
                int cvid = win.cvno;
                chqvchamnt = win.vchamnt;
                txtvchno.Text = cvid.ToString();
                myInfile.WriteInteger("EDITCV", "cvno", cvid);
                myInfile.WriteString("EDITCV", "cvtype", "senet");
            }
        }

        private void txtInvoiceNo_LostFocus(object sender, RoutedEventArgs e)
        {
            
        }

        private void txtCreditDay_LostFocus(object sender, RoutedEventArgs e)
        {

        }

        private void txtCash_LostFocus(object sender, RoutedEventArgs e)
        {
            
        }

        private void txtSlsDetail_LostFocus(object sender, RoutedEventArgs e)
        {
            
        }

        private void cbePerson_LostFocus(object sender, RoutedEventArgs e)
        {
            
        }

        private void cbePerson_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {

        }

        private void cbePaymentMethod_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {

        }

        private void cbeIncType_LostFocus(object sender, RoutedEventArgs e)
        {
            
        }

        private void view_IsKeyboardFocusWithinChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // Focus entering or leaving the grid view lowers isproductcodeenter, for instance
            // after LoadGrid left it raised, so later combo picks are handled again.
            isproductcodeenter = false;
        }

        private void txtManuelDisc_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            // The manual discount is shown negated in txtMDisc and taken off txtttlamnt, the total
            // before manual discount: with txtttlamnt 200 and a manual discount of 15, txtMDisc
            // shows -15 and txtTotalAmount 185.
            if (txtManuelDisc.Text != "")
            {
                string mnldisc = txtManuelDisc.Text.Trim();
                mnldisc = mnldisc.Replace('.', ',');

                Decimal decmnldisc = Convert.ToDecimal(mnldisc);

                txtMDisc.Text = (0 - decmnldisc).ToString();

                string ttlamnt = txtttlamnt.Text.Trim();
                ttlamnt = ttlamnt.Replace('.', ',');

                Decimal decttlgeneralamnt = Convert.ToDecimal(ttlamnt);
                txtTotalAmount.Text = (decttlgeneralamnt - decmnldisc).ToString();
            }
            else
            {
                txtMDisc.Text = "0";
            }
        }
        #endregion

        #region Data Load
        private void LoadData()
        {
            // Lookup lists are filled first so the sale's person, income type and payment method
            // can be selected in them.
            LoadPersonel();
            LoadCustomer();
            LoadIncType();
            LoadSalesPayment();
            // C1UserData.EditRow holds the id of the sale chosen for editing; 0, or no user data,
            // leaves the form empty.
            C1UserData com = C1UserData_Provider.GetC1UserData();
            if (com != null)
            {
                editid = com.EditRow;
                if (editid != 0)
                {
                    C1Sales sls = C1Sales_Provider.GetC1SalesByID(editid);
                    if (sls != null)
                    {
                        selectslsid = sls.ID;
                        if (sls.CustID != 0)
                        {
                            // oldcustid keeps the sale's customer for printing and for rebalancing
                            // the statements on save.
                            oldcustid = sls.CustID;
                            filteredcmbcustomerselectid = sls.CustID;

                            C1Customers cust = C1Customers_Provider.GetC1CustomersByID(sls.CustID);
                            if (cust != null)
                            {
                                cbeCustomers.Text = cust.CustTitle + " [" + cust.ID.ToString() + "]";
                                txtCustCode.Text = cust.CustCode;

                                txtInvoiceAdress.Text = cust.CustAdress;
                                txtTaxNo.Text = cust.CustTaxNo;
                                txtTaxOffice.Text = cust.CustTaxOffice;
                                cststrdisc = cust.CustDiscount;
                            }
                        }

                        txtInvoiceNo.Text = sls.SlsInvoiceNo;

                        cbePerson.Text = sls.SlsRecPerson;
                        cbeIncType.SelectedItem = sls.SlsIncType;

                        deDate.Text = sls.SlsDate.ToString("dd.MM.yyyy");

                        // A saved KDV total other than 0 selects the KDV option by its text; a
                        // total of 0 selects the no-KDV option.
                        if (sls.SlsTTLKDV != 0)
                        {
                            cmbKDV.Text = "Hesapla";
                        }
                        else
                        {
                            cmbKDV.Text = "Hesaplama";
                        }

                        cbePaymentMethod.Text = sls.SlsPayMethod;
                        txtCash.Text = sls.SlsCreditCashAmount.ToString();
                        txtCreditDay.Text = sls.SlsCreditDay.ToString();
                        txtSlsDetail.Text = sls.SlsDetail;
                        // The stored id goes only to the field that matches the payment method,
                        // and the EDITCV section is set to that id and type for the save.
                        txtchqno.Text = "";
                        txtvchno.Text = "";
                        myInfile.WriteInteger("EDITCV", "cvno", 0);
                        myInfile.WriteString("EDITCV", "cvtype", "");
                        if (cbePaymentMethod.Text.Contains("Çek"))
                        {
                            txtchqno.Text = sls.SlsChequebillID.ToString();
                            myInfile.WriteInteger("EDITCV", "cvno", sls.SlsChequebillID);
                            myInfile.WriteString("EDITCV", "cvtype", "çek");
                        }
                        else if (cbePaymentMethod.Text.Contains("Senet"))
                        {
                            txtvchno.Text = sls.SlsChequebillID.ToString();
                            myInfile.WriteInteger("EDITCV", "cvno", sls.SlsChequebillID);
                            myInfile.WriteString("EDITCV", "cvtype", "senet");
                        }
                        // With a cheque or voucher linked, its amount is read from the cashiering
                        // record that shares the sale's SlsCashPaymentInstallment key.
                        if (txtchqno.Text != "" || txtvchno.Text != "")
                        {
                            C1Cashiering cvcash = C1Cashiering_Provider.GetC1CashieringByByCashPaymentInstallment(sls.SlsCashPaymentInstallment);
                            if (cvcash != null)
                            {
                                chqvchamnt = cvcash.CashAmount;
                            }
                        }

                        // LoadGrid recomputes the totals from the lines; the saved totals written
                        // right after it then replace them in the text boxes.
                        LoadGrid(sls.ID);
                        txtAmount.Text = sls.SlsTTLAmount.ToString();
                        txtTotalDisc.Text = sls.SlsTTLDiscount.ToString();
                        txtTotalKDV.Text = sls.SlsTTLKDV.ToString();
                        txtTotalAmount.Text = sls.SlsTTLGeneralAmount.ToString();
                        // txtManuelDisc holds the discount as a positive amount and txtMDisc shows
                        // it negated, e.g. 15 and -15.
                        decimal mdisc = sls.SlsManuelDiscount;
                        txtManuelDisc.Text = mdisc.ToString();
                        txtMDisc.Text = (0 - mdisc).ToString();
                    }
                }
            }
        }

        private void LoadGrid(int slsid)
        {
            // Each saved line stores the unit price in PRDCTAMONT and line totals for KDV,
            // discount and total.
            DataTable dtslsprdct = C1SalesProductsRelation_Provider.GetC1SalesProductsRelationBySlsPrdctSIDDataTable(slsid);
            if (dtslsprdct != null)
            {
                if (dtslsprdct.Rows.Count > 0)
                {
                    for (int i = 0; i < dtslsprdct.Rows.Count; i++)
                    {
                        DataRow row = dtslsprdct.Rows[i];
                        int prdctid = (int)row["SlsPrdctPID"];
                        C1Products prdct = C1Products_Provider.GetC1ProductsByID(prdctid);
                        // Lines whose product can no longer be found are left out of the grid.
                        if (prdct != null)
                        {
                            decimal amnt = Convert.ToDecimal(row["PRDCTAMONT"]);
                            decimal kdv = Convert.ToDecimal(row["PRDCTKDV"]);
                            decimal disc = Convert.ToDecimal(row["PRDCTDISC"]);
                            decimal dttlamnt = Convert.ToDecimal(row["PRDCTTOTALAMONT"]);
                            int cnt = Convert.ToInt32(row["SlsPrdctPCount"]);
                            
                            // The grid row gets the unit price times the count as PRDCTAMONT and
                            // keeps the unit price in PRDCTAMONT2, e.g. unit 50 with count 3 gives
                            // 150 and 50; the KDV, discount and total are copied as stored.
                            C1dtGridUpdate_Provider.InsertC1dtGridUpdate(new C1dtGridUpdate()
                            {
                                PRDCTAMONT = amnt*cnt,
                                PRDCTAMONT2 = amnt,
                                PRDCTCODE = prdct.PrdctCode,
                                PRDCTCOUNT = cnt,
                                PRDCTDISC = disc,
                                PRDCTDISC2 = disc,
                                PRDCTID = prdctid,
                                PRDCTKDV = kdv,
                                PRDCTKDV2 = kdv,
                                PRDCTNAME = prdct.PrdctName,
                                PRDCTTOTALAMONT = dttlamnt
                            });
                        }
                    }
                }
            }
            // The blank row with PRDCTID 0 and an empty code is appended last; it is the row where
            // a new product code is typed, and later edits keep it at the end.
            C1dtGridUpdate_Provider.InsertC1dtGridUpdate(new C1dtGridUpdate()
            {
                PRDCTAMONT = 0,
                PRDCTAMONT2 = 0,
                PRDCTCODE="",
                PRDCTCOUNT=0,
                PRDCTDISC=0,
                PRDCTDISC2=0,
                PRDCTID=0,
                PRDCTKDV=0,
                PRDCTKDV2=0,
                PRDCTNAME="",
                PRDCTTOTALAMONT=0
            });

            DataTable dt =C1dtGridUpdate_Provider.GetAllC1dtGridUpdate();
            // isproductcodeenter stays raised after the bind until keyboard focus changes in the
            // grid, so combo events from this first bind are ignored.
            isproductcodeenter = true;
            gcSales.ItemsSource = dt;
            UpdateGeneralTotal();
        }

        private void LoadPersonel()
        {
            // All users fill the person combo; UserAuthentication selects the logged-in user in it
            // by ID.
            DataTable perstbl = C1Users_Provider.AllC1Users();
            cbePerson.ItemsSource = perstbl;
        }

        private void LoadCustomer()
        {
        }

        private void LoadSalesPayment()
        {
            // Only payment methods registered for the "Satış" menu type are offered.
            DataTable paydts = C1SalesPayment_Provider.GetC1SalesPaymentByMenuType("Satış");
            cbePaymentMethod.ItemsSource = paydts;
        }

        private void LoadIncType()
        {
            // The box is editable with text search off, so typed text is kept as entered instead
            // of jumping to a matching item.
            cbeIncType.IsEditable = true;
            cbeIncType.IsTextSearchEnabled = false;
            List<string> expincType = C1IncomeType_Provider.GetAllC1IncomeTypeList();
            cbeIncType.ItemsSource = expincType;

        }
        #endregion
        #region Methods

        private void ClearText()
        {
            // Resets the form for a new entry: totals to 0, date to today, KDV option to index 1,
            // grid and bottom panel back to their default size and position, and the scratch table
            // to a single blank row through CreateDT.
            txtAmount.Text = "0";
            txtCustCode.Text = "";
            txtInvoiceNo.Text = "";
            cbeIncType.Text = "";
            txtSlsDetail.Text = "";
            txtTotalAmount.Text = "0";
            txtttlamnt.Text = "0";
            txtTotalDisc.Text = "0";
            txtTotalKDV.Text = "0";
            cbeCustomers.Text = "";
            cbePaymentMethod.SelectedIndex=0;
            txtCustCode.Focus();
            deDate.Text = DateTime.Now.ToString("dd.MM.yyyy");
            cmbKDV.SelectedIndex =1;
            txtAmount.Text = "0";
            txtTotalKDV.Text = "0";
            txtTotalDisc.Text = "0";
            gcSales.Height = 268;
            grdBottom.Margin = new Thickness(0, 370, 0, 0);

            txtManuelDisc.Clear();
            txtMDisc.Text = "0";
            spCredit.Visibility = Visibility.Hidden;
            txtCreditDay.Text = "";
            txtInvoiceAdress.Text = "";
            txtTaxNo.Text = "";
            txtTaxOffice.Text = "";

            txtCash.Clear();

            txtblckdisc.Text = "İskonto";
            txtblckkdvrate.Text = "KDV";
            CreateDT();
        }

        private bool CheckUserInput()
        {
            // Checks run in this order and stop at the first missing field, which gets the focus;
            // the credit field is required only when the method text contains "Açık" or "Vade".
            if (txtCustCode.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Müşteri Seçiniz!", "warning");
                accmsgbox.ShowDialog();
                txtCustCode.Focus();
                return false;
            }
            else if (cbeCustomers.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Müşteri Seçiniz!", "warning");
                accmsgbox.ShowDialog();
                cbeCustomers.Focus();
                return false;
            }
            else if (deDate.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Satış Tarihi Giriniz!", "warning");
                accmsgbox.ShowDialog();
                deDate.Focus();
                return false;
            }
            else if (cbePaymentMethod.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Ödeme Türü Seçiniz!", "warning");
                accmsgbox.ShowDialog();
                cbePaymentMethod.Focus();
                return false;
            }
            else if (txtCreditDay.Text == "")
            {
                if (cbePaymentMethod.Text.Contains("Açık"))
                {
                    accmsgbox = new AccountingMsgBox("", "Lütfen Ödeme Vade Günü Giriniz!", "warning");
                    accmsgbox.ShowDialog();
                    txtCreditDay.Focus();
                    return false;
                }
                else if (cbePaymentMethod.Text.Contains("Vade"))
                {
                    accmsgbox = new AccountingMsgBox("", "Lütfen Ödeme Vade Sayısı Giriniz!", "warning");
                    accmsgbox.ShowDialog();
                    txtCreditDay.Focus();
                    return false;
                }
                else
                {
                    return true;
                }

            }
            else
            {
                return true;
            }
        }

        private bool CheckUserInputCekSenet()
        {
            // For cheque or voucher methods the matching id box must hold an id other than empty
            // or "0"; btnCheque and btnVoucher write whatever cvno their dialog returns, also
            // after a cancel. Other methods pass.
            if(cbePaymentMethod.Text.Contains("Çek"))
            {
                if (txtchqno.Text =="")
                {
                    accmsgbox = new AccountingMsgBox("", "Lütfen Çek Bilgirini Giriniz!", "warning");
                    accmsgbox.ShowDialog();
                    txtCustCode.Focus();
                    return false;
                }
                else if(txtchqno.Text =="0")
                {
                    accmsgbox = new AccountingMsgBox("", "Lütfen Çek Bilgirini Giriniz!", "warning");
                    accmsgbox.ShowDialog();
                    txtCustCode.Focus();
                    return false;
                }
                else{
                    return true;
                }
            }
            else if (cbePaymentMethod.Text.Contains("Senet"))
            {
                if (txtvchno.Text == "")
                {
                    accmsgbox = new AccountingMsgBox("", "Lütfen Senet Bilgirini Giriniz!", "warning");
                    accmsgbox.ShowDialog();
                    txtCustCode.Focus();
                    return false;
                }else if(txtvchno.Text =="0")
                {
                    accmsgbox = new AccountingMsgBox("", "Lütfen Senet Bilgirini Giriniz!", "warning");
                    accmsgbox.ShowDialog();
                    txtCustCode.Focus();
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return true;            
            }
        }

        private bool CheckIncomeType()
        {
            // Income types are shown with their id after a '-': for "Name-12" the id 12 is read
            // and the result is true when that type has child types; an empty box gives false.
            bool result = false;

            if (cbeIncType.Text != "")
            {
                string exptext = cbeIncType.Text;
                string[] exptextarray = exptext.Split('-');
                int exptextid = Convert.ToInt32(exptextarray[1]);
                List<C1IncomeType> incchld = C1IncomeType_Provider.GetC1IncomeTypeByIncUpperID(exptextid);
                if (incchld != null)
                {
                    if (incchld.Count > 0)
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                }
            }
            return result;
        }

        private void UpdateSales()
        {
            // Guards run in order: demo limit, required fields, cheque/voucher presence, then one
            // confirmation for each product short on stock; declining any of them stops the save.
            if (ControlDemoLimit())
            {
                if (CheckUserInput())
                {
                    if (CheckUserInputCekSenet())
                    {
                        bool result = true;
                        List<int> productstock = ControlProductStock();
                        if (productstock.Count != 0)
                        {
                            foreach (int item in productstock)
                            {
                                C1Products prdct = C1Products_Provider.GetC1ProductsByID(item);
                                if (prdct != null)
                                {
                                    accmsgboxdr = new AccountingMsgBoxDR(prdct.PrdctCode + " Kodlu Üründen " + prdct.PrdctStock + " Adet", "Kalmıştır. Satış İşlemi Yapılsın Mı?");

                                    if (accmsgboxdr.ShowDialog().Value)
                                    {
                                        result = true;
                                    }
                                    else
                                    {
                                        result = false;
                                        break;
                                    }
                                }
                            }
                        }

                        if (result)
                        {
                            // Empty cash and manual discount boxes are set to "0" because both are
                            // parsed unconditionally below.
                            if (txtCash.Text == "")
                            { 
                                txtCash.Text = "0";
                            }
                            if (txtManuelDisc.Text == "")
                            {
                                txtManuelDisc.Text = "0";
                            }
                            C1UserData com = C1UserData_Provider.GetC1UserData();
                            if (com != null)
                            {
                                // EditRow is read again so the save targets the sale chosen for
                                // editing at this moment.
                                editid = com.EditRow;

                                C1Sales slsupd = C1Sales_Provider.GetC1SalesByID(editid);
                                if (slsupd != null)
                                {
                                    // The sale and its product lines as saved, put back if a later
                                    // step fails.
                                    C1Sales oldsls = C1Sales_Provider.GetC1SalesByID(editid);
                                    List<C1SalesProductsRelation> oldslsprdctlines = C1SalesProductsRelation_Provider.GetC1SalesProductsRelationBySlsPrdctSID(editid);

                                    slsupd.SlsDate = Convert.ToDateTime(deDate.DateTime.ToString("dd.MM.yyyy"));

                                    slsupd.SlsPayMethod = cbePaymentMethod.Text.Trim();

                                    string ttlsalamnt = txtAmount.Text.Trim();
                                    ttlsalamnt = ttlsalamnt.Replace('.', ',');
                                    slsupd.SlsTTLAmount = Convert.ToDecimal(ttlsalamnt);

                                    string ttlkdvamnt = txtTotalKDV.Text.Trim();
                                    ttlkdvamnt = ttlkdvamnt.Replace('.', ',');
                                    slsupd.SlsTTLKDV = Convert.ToDecimal(ttlkdvamnt);

                                    string ttldiscamnt = txtTotalDisc.Text.Trim();
                                    ttldiscamnt = ttldiscamnt.Replace('.', ',');
                                    slsupd.SlsTTLDiscount = Convert.ToDecimal(ttldiscamnt);

                                    string ttlgenamnt = txtTotalAmount.Text.Trim();
                                    ttlgenamnt = ttlgenamnt.Replace('.', ',');
                                    slsupd.SlsTTLGeneralAmount = Convert.ToDecimal(ttlgenamnt);

                                    string cash = txtCash.Text.Trim();
                                    cash = cash.Replace('.', ',');
                                    slsupd.SlsCreditCashAmount = Convert.ToDecimal(cash);

                                    string mnldisc = txtManuelDisc.Text.Trim();
                                    mnldisc = mnldisc.Replace('.', ',');
                                    slsupd.SlsManuelDiscount = Convert.ToDecimal(mnldisc);

                                    // The cheque or voucher id comes from EDITCV, where LoadData
                                    // and the dialogs put it, not from the text boxes; any other
                                    // method unlinks it with 0.
                                    if (cbePaymentMethod.Text.Contains("Çek") || cbePaymentMethod.Text.Contains("Senet"))
                                    {
                                        int cvno = myInfile.GetInteger("EDITCV", "cvno",0);
                                        slsupd.SlsChequebillID = cvno;
                                    }
                                    else
                                    {
                                        slsupd.SlsChequebillID = 0;
                                    }

                                    slsupd.SlsInvoiceNo = txtInvoiceNo.Text;

                                    slsupd.SlsDetail = txtSlsDetail.Text.Trim();

                                    slsupd.SlsIncType = cbeIncType.Text.Trim();
                                    
                                    // With a credit value the due date is the current time plus
                                    // that many days and the sale is marked unpaid ("0"), e.g. 30
                                    // gives a date 30 days after the save; without one the sale
                                    // counts as paid ("1"), except cheque and voucher sales, which
                                    // stay unpaid.
                                    if (txtCreditDay.Text != "")
                                    {
                                        int slscreditday = Convert.ToInt32(txtCreditDay.Text.Trim());
                                        slsupd.SlsCreditDay = slscreditday;
                                        slsupd.SlsCreditDate = DateTime.Now.AddDays(slscreditday);
                                        slsupd.SlsCreditPayed = "0";
                                    }
                                    else
                                    {
                                        slsupd.SlsCreditDay = 0;
                                        slsupd.SlsCreditDate = DateTime.Now;
                                        slsupd.SlsCreditPayed = "1";

                                        if (cbePaymentMethod.Text.Contains("Çek") || cbePaymentMethod.Text.Contains("Senet"))
                                        {
                                            slsupd.SlsCreditPayed = "0";
                                        }
                                    }

                                    slsupd.SlsRecPerson = cbePerson.Text;

                                    // The installment key is copied before the update; the cash,
                                    // payment, installment and statement steps all look up their
                                    // records by it.
                                    cshpayins = slsupd.SlsCashPaymentInstallment;
                                    bool slsupdres = C1Sales_Provider.UpdateC1Sales(slsupd);
                                    if (slsupdres)
                                    {
                                        // Order matters: lines and stock are replaced first, then
                                        // the cashiering record; only when both succeed are the
                                        // payment, installment and statement records rewritten and
                                        // the cheque or voucher marked done.
                                        bool resslsprdct = UpdateSlsPrdctRelation();
                                        if (resslsprdct)
                                        {
                                            bool resinsert = InsertCashEnter();
                                            if (resinsert)
                                            {
                                                // InsertAccPayment runs after UpdateC1Sales, so the
                                                // SlsCreditPayed value it writes is the one left on
                                                // the sale.
                                                InsertAccPayment();
                                                MakeAccInstallment();
                                                InsertAccStatement();

                                                int cvid = myInfile.GetInteger("EDITCV", "cvno",0);
                                                string cvtype = myInfile.GetString("EDITCV", "cvtype", "");

                                                // A linked cheque or voucher gets IsOk "1" once the
                                                // sale and its records are saved; cvtype decides
                                                // which table is updated.
                                                if (cvid != 0)
                                                {
                                                    if (cvtype == "çek")
                                                    {
                                                        C1Cheque ck = C1Cheque_Provider.GetC1ChequeByID(cvid);
                                                        ck.ChqIsOk = "1";
                                                        C1Cheque_Provider.UpdateC1Cheque(ck);
                                                    }
                                                    else if (cvtype == "senet")
                                                    {
                                                        C1Voucher vu = C1Voucher_Provider.GetC1VoucherByID(cvid);
                                                        vu.VchIsOk = "1";
                                                        C1Voucher_Provider.UpdateC1Voucher(vu);
                                                    }
                                                }

                                                // The print box gets the sale id so the saved sale
                                                // can be printed from it.
                                                AccountingMsgBoxPrint accmsgbox = new AccountingMsgBoxPrint("", "Satış Fişi Başarıyla Güncellendi.", editid);
                                                accmsgbox.ShowDialog();
                                            }
                                            else
                                            {
                                                // On a failed cash step, the edit is rolled back: the
                                                // sale and its product lines are put back as saved.
                                                C1Sales_Provider.UpdateC1Sales(oldsls);
                                                RollBackUpdateProductStock(editid, oldslsprdctlines);
                                                accmsgbox = new AccountingMsgBox("İşlem Yarım Kaldı.", "Satış Fişi Girilemedi.", "warning");
                                                accmsgbox.ShowDialog();
                                            }
                                        }
                                        else
                                        {
                                            // The same restore runs when replacing the product
                                            // lines fails.
                                            C1Sales_Provider.UpdateC1Sales(oldsls);
                                            RollBackUpdateProductStock(editid, oldslsprdctlines);
                                            accmsgbox = new AccountingMsgBox("İşlem Yarım Kaldı.", "Satış Fişi Girilemedi.", "warning");
                                            accmsgbox.ShowDialog();
                                        }
                                    }
                                    else
                                    {
                                        // When the sale update itself fails nothing else has been
                                        // written yet, so only the message is shown.
                                        accmsgbox = new AccountingMsgBox("", "Satış Fişi Girilemedi!", "warning");
                                        accmsgbox.ShowDialog();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Reached only when ControlDemoLimit refuses the save.
                accmsgbox = new AccountingMsgBox("Demo Sürümü Limitine Ulaştınız!", "Artık Satış Fişi Giremezsiniz.", "warning");
                accmsgbox.ShowDialog();
            }
        }

        private void CreateDT()
        {
            // Empties the scratch table, leaves only the blank entry row and binds the grid to it;
            // the flag reset lets combo picks through again.
            C1dtGridUpdate_Provider.DeleteAllC1dtGridUpdate();            
            C1dtGridUpdate_Provider.InsertC1dtGridUpdate(new C1dtGridUpdate()
            {
                PRDCTAMONT = 0,
                PRDCTAMONT2 = 0,
                PRDCTCODE = "",
                PRDCTCOUNT = 0,
                PRDCTDISC = 0,
                PRDCTID = 0,
                PRDCTKDV = 0,
                PRDCTNAME = "",
                PRDCTTOTALAMONT = 0
            });
            DataTable dt = C1dtGridUpdate_Provider.GetAllC1dtGridUpdate();
            gcSales.ItemsSource = dt;
            cmbselectchangeeventisdelete = false;
        }

        private DataTable CreatePrintDT()
        {
            // Every print column is a string, so the report receives preformatted amounts and the
            // padding rows can be empty.
            DataTable cbetable = new DataTable
                {
                    Columns =
                    {
                        {"PRDCTDETAIL", typeof (string)},
                        {"PRDCTCOUNT", typeof (string)},
                        {"PRDCTAMONT", typeof (string)},
                        {"PRDCTTOTALAMONT", typeof (string)},
                        {"PRDCTCODE", typeof (string)},
                        {"PRDCTCODENEW", typeof (string)}
                    },
                };
            return cbetable;
        }

        private bool CheckUserInputDT()
        {
            bool result = true;

            return result;
        }

        private List<int> ControlDT(string prdctcode)
        {
            List<int> result = new List<int>();
            result.Add(-1);
            result.Add(-1);
            DataTable dt = C1dtGridUpdate_Provider.GetAllC1dtGridUpdate();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Rows with PRDCTID 0 are skipped so the blank entry row never counts as a match;
                // e.g. code "000042" on DTID 7 with count 2 yields [7, 2].
                if (dt.Rows[i]["PRDCTCODE"].ToString() == prdctcode && (int)dt.Rows[i]["PRDCTID"] != 0)
                {
                    int dtid = (int)dt.Rows[i]["DTID"];
                    int cnt = (int)dt.Rows[i]["PRDCTCOUNT"];
                    result[0] = dtid;
                    result[1] = cnt;
                    break;
                }
            }
            return result;
        }

        private List<int> ControlDTPNAME(string prdctname)
        {
            List<int> result = new List<int>();
            result.Add(-1);
            result.Add(-1);

            // Same result shape as ControlDT, matched on product name together with the product's
            // current code; an unknown name returns [-1, -1] without reading the table.
            C1Products prd = C1Products_Provider.GetC1ProductsByPrdctName(prdctname);
            if (prd != null)
            {
                string prdctcode = prd.PrdctCode;
                DataTable dt = C1dtGridUpdate_Provider.GetAllC1dtGridUpdate();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    if (dt.Rows[i]["PRDCTNAME"].ToString() == prdctname && (int)dt.Rows[i]["PRDCTID"] != 0 && dt.Rows[i]["PRDCTCODE"].ToString() ==prdctcode)
                    {
                        int dtid = (int)dt.Rows[i]["DTID"];
                        int cnt = (int)dt.Rows[i]["PRDCTCOUNT"];
                        result[0] = dtid;
                        result[1] = cnt;
                        break;
                    }
                }
            }
            return result;
        }

        private int ControlProductStock(int pid, int pcount)
        {
            int result = 0;
            // Returns the count the stock allows: pcount when the stock is larger, otherwise the
            // stock itself, and 0 for pid 0; e.g. stock 10 and 8 requested gives 8, stock 8 gives
            // 8, stock 3 gives 3.
            if (pid != 0)
            {
                C1Products prd = C1Products_Provider.GetC1ProductsByID(pid);
                if (prd.PrdctStock > pcount)
                {
                    result = pcount;
                }
                else
                {
                    result = prd.PrdctStock;
                }
            }
            return result;
        }

        private List<int> ControlProductStock()
        {
            List<int> result = new List<int>();

            // Returns the product ids of grid lines that UpdateSales asks about: lines with a
            // product, a count of 1 and stock below that count.
            DataTable dt = C1dtGridUpdate_Provider.GetAllC1dtGridUpdate();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow row = dt.Rows[i];
                int pid = (int)row["PRDCTID"];
                if (pid != 0)
                {
                    int pcount = (int)dt.Rows[i]["PRDCTCOUNT"];
                    if (pcount == 1)
                    {
                        C1Products prd = C1Products_Provider.GetC1ProductsByID(pid);
                        if (prd.PrdctStock < pcount)
                        {
                            result.Add(prd.ID);
                        }
                    }
                }
            }

            return result;
        }

        private void InsertDT(string prdctcode)
        {
            // Prices a new line at count 1 from the product record: discount = base × customer
            // percent / 100, KDV on the discounted price when cmbKDV index is 0, total = price −
            // discount + KDV, and the discount is stored negative.
            if (CheckUserInputDT())
            {
                // With isGainDisc "1" the discount base is PrdctGainAmount; the branch below uses
                // PrdctAmount and is otherwise the same.
                if (isGainDisc == "1")
                {
                    C1Products prd = C1Products_Provider.GetC1ProductsByPrdctCode(prdctcode);
                    if (prd != null)
                    {
                        decimal ttlamnt = prd.PrdctAmount;
                        decimal ttlkdv = 0;
                        int kdv = prd.PrdctKdvRate;
                        decimal gainamnt = prd.PrdctGainAmount;

                        decimal discnewgetproduce = Convert.ToDecimal(cststrdisc);
                        // E.g. base 100 and customer discount "10" give 10; with rate 18 and index
                        // 0 the KDV is 90 × 18 / 100 = 16.2 and the total 106.2, while index 1
                        // gives KDV 0 and total 90; PRDCTDISC is stored as -10.
                        decimal discamnt = (gainamnt * discnewgetproduce) / 100;
                        decimal ttlgeneralamnt = 0;
                        if (cmbKDV.SelectedIndex == 0)
                        {
                            decimal amnt = ttlamnt - discamnt;
                            ttlkdv = (amnt * kdv) / 100;
                            ttlgeneralamnt = ttlamnt - discamnt + ttlkdv;
                        }
                        else
                        {
                            ttlkdv = 0;
                            ttlgeneralamnt = ttlamnt - discamnt;
                        }
                        discamnt = 0 - discamnt;

                        // The new line is written and a fresh blank entry row appended after it,
                        // so the blank row stays last.
                        C1dtGridUpdate_Provider.DeleteC1dtGridUpdateByPIDandPCode();
                        C1dtGridUpdate_Provider.InsertC1dtGridUpdate(new C1dtGridUpdate()
                        {
                            PRDCTAMONT = ttlamnt,
                            PRDCTAMONT2=ttlamnt,
                            PRDCTCODE = prd.PrdctCode,
                            PRDCTCOUNT = 1,
                            PRDCTDISC = discamnt,
                            PRDCTID = prd.ID,
                            PRDCTKDV = ttlkdv,
                            PRDCTNAME = prd.PrdctName,
                            PRDCTTOTALAMONT = ttlgeneralamnt,
                        });

                        cmbselectchangeeventisdelete = false;
                        C1dtGridUpdate_Provider.InsertC1dtGridUpdate(new C1dtGridUpdate()
                        {
                            PRDCTAMONT = 0,
                            PRDCTAMONT2 = 0,
                            PRDCTCODE = "",
                            PRDCTCOUNT = 0,
                            PRDCTDISC = 0,
                            PRDCTID = 0,
                            PRDCTKDV = 0,
                            PRDCTNAME = "",
                            PRDCTTOTALAMONT = 0
                        });
                        // Totals are recomputed from all rows, including the new line.
                        UpdateGeneralTotal();
                        cmbselectchangeeventisdelete = false;

                        DataTable dt = C1dtGridUpdate_Provider.GetAllC1dtGridUpdate();
                        int totalrow = dt.Rows.Count;
                        // Beyond 9 rows the grid and its container grow by 22 for each added line
                        // and the bottom panel moves down under them; DeleteDT shrinks them by the
                        // same step.
                        if (totalrow > 9)
                        {
                            gcSales.Height += 22;
                            grdprdcts.Height += 22;
                            double newgrdtop = grdprdcts.Margin.Top + grdprdcts.Height - 5;
                            grdBottom.Margin = new Thickness(0, newgrdtop, 0, -14);
                        }
                        
                        gcSales.ItemsSource = dt;
                        isproductcodeenter = false;
                    }
                    else
                    {
                        // An unknown code shows a message and leaves the table unchanged.
                        accmsgbox = new AccountingMsgBox("", "Ürün Kodu Hatalı!", "info");
                        accmsgbox.ShowDialog();
                    }
                }
                else
                {
                    C1Products prd = C1Products_Provider.GetC1ProductsByPrdctCode(prdctcode);
                    if (prd != null)
                    {
                        decimal ttlamnt = prd.PrdctAmount;
                        decimal ttlkdv = 0;
                        int kdv = prd.PrdctKdvRate;
                        // Without isGainDisc the discount is a percent of the sale price itself:
                        // price 100 and "10" give 10 off.
                        decimal gainamnt =prd.PrdctAmount;

                        decimal discnewgetproduce = Convert.ToDecimal(cststrdisc);
                        decimal discamnt = (gainamnt * discnewgetproduce) / 100;
                        decimal ttlgeneralamnt = 0;
                        if (cmbKDV.SelectedIndex == 0)
                        {
                            decimal amnt = ttlamnt - discamnt;
                            ttlkdv = (amnt * kdv) / 100;
                            ttlgeneralamnt = ttlamnt - discamnt + ttlkdv;
                        }
                        else
                        {
                            ttlkdv = 0;
                            ttlgeneralamnt = ttlamnt - discamnt;
                        }
                        discamnt = 0 - discamnt;

                        // Same ordering as above: line first, then the blank entry row, then
                        // totals and layout.
                        C1dtGridUpdate_Provider.DeleteC1dtGridUpdateByPIDandPCode();
                        C1dtGridUpdate_Provider.InsertC1dtGridUpdate(new C1dtGridUpdate()
                        {
                            PRDCTAMONT = ttlamnt,
                            PRDCTAMONT2 = ttlamnt,
                            PRDCTCODE = prd.PrdctCode,
                            PRDCTCOUNT = 1,
                            PRDCTDISC = discamnt,
                            PRDCTID = prd.ID,
                            PRDCTKDV = ttlkdv,
                            PRDCTNAME = prd.PrdctName,
                            PRDCTTOTALAMONT = ttlgeneralamnt,
                        });

                        cmbselectchangeeventisdelete = false;
                        C1dtGridUpdate_Provider.InsertC1dtGridUpdate(new C1dtGridUpdate()
                        {
                            PRDCTAMONT = 0,
                            PRDCTAMONT2 = 0,
                            PRDCTCODE = "",
                            PRDCTCOUNT = 0,
                            PRDCTDISC = 0,
                            PRDCTID = 0,
                            PRDCTKDV = 0,
                            PRDCTNAME = "",
                            PRDCTTOTALAMONT = 0
                        });
                        UpdateGeneralTotal();
                        cmbselectchangeeventisdelete = false;

                        DataTable dt = C1dtGridUpdate_Provider.GetAllC1dtGridUpdate();
                        int totalrow = dt.Rows.Count;
                        if (totalrow > 9)
                        {
                            gcSales.Height += 22;
                            grdprdcts.Height += 22;
                            double newgrdtop = grdprdcts.Margin.Top + grdprdcts.Height - 5;
                            grdBottom.Margin = new Thickness(0, newgrdtop,0, -14);
                        }

                        gcSales.ItemsSource = dt;
                        isproductcodeenter = false;
                    }
                    else
                    {
                        accmsgbox = new AccountingMsgBox("", "Ürün Kodu Hatalı!", "info");
                        accmsgbox.ShowDialog();
                    }
                }
            }
        }

        private void UpdateDT(string pname)
        {
            // Puts the product with the given name on the focused line with count 1, priced as in
            // InsertDT, then rebuilds the trailing blank row and recomputes the totals.
            if (CheckUserInputDT())
            {
                if (isGainDisc == "1")
                {
                    C1Products prd = C1Products_Provider.GetC1ProductsByPrdctName(pname);
                    if (prd != null)
                    {
                        decimal ttlamnt = prd.PrdctAmount;
                        decimal ttlkdv = 0;
                        int kdv = prd.PrdctKdvRate;
                        decimal gainamnt = prd.PrdctGainAmount;

                        decimal discnewgetproduce = Convert.ToDecimal(cststrdisc);
                        decimal discamnt = (gainamnt * discnewgetproduce) / 100;
                        decimal ttlgeneralamnt = 0;
                        if (cmbKDV.SelectedIndex == 0)
                        {
                            decimal amnt = ttlamnt - discamnt;
                            ttlkdv = (amnt * kdv) / 100;
                            ttlgeneralamnt = ttlamnt - discamnt + ttlkdv;
                        }
                        else
                        {
                            ttlkdv = 0;
                            ttlgeneralamnt = ttlamnt - discamnt;
                        }
                        discamnt = 0 - discamnt;

                        // The focused grid row, not a row looked up by product, receives the new
                        // product.
                        int dtid = (int)gcSales.GetFocusedRowCellValue("DTID");
                        C1dtGridUpdate dtupd = C1dtGridUpdate_Provider.GetC1dtGridUpdateByDTID(dtid);
                        if (dtupd != null)
                        {
                            dtupd.PRDCTAMONT = ttlamnt;
                            dtupd.PRDCTAMONT2 = ttlamnt;
                            dtupd.PRDCTCODE = prd.PrdctCode;
                            dtupd.PRDCTCOUNT = 1;
                            dtupd.PRDCTDISC = discamnt;
                            dtupd.PRDCTID = prd.ID;
                            dtupd.PRDCTKDV = ttlkdv;
                            dtupd.PRDCTNAME = prd.PrdctName;
                            dtupd.PRDCTTOTALAMONT = ttlgeneralamnt;
                            C1dtGridUpdate_Provider.UpdateC1dtGridUpdate(dtupd);
                        }

                        C1dtGridUpdate_Provider.DeleteC1dtGridUpdateByPIDandPCode();

                        cmbselectchangeeventisdelete = false;
                        C1dtGridUpdate_Provider.InsertC1dtGridUpdate(new C1dtGridUpdate()
                        {
                            PRDCTAMONT = 0,
                            PRDCTAMONT2 = 0,
                            PRDCTCODE = "",
                            PRDCTCOUNT = 0,
                            PRDCTDISC = 0,
                            PRDCTID = 0,
                            PRDCTKDV = 0,
                            PRDCTNAME = "",
                            PRDCTTOTALAMONT = 0
                        });
                        UpdateGeneralTotal();
                        cmbselectchangeeventisdelete = false;

                        DataTable dt = C1dtGridUpdate_Provider.GetAllC1dtGridUpdate();
                        gcSales.ItemsSource = dt;
                        isproductcodeenter = false;
                    }
                    else
                    {
                        accmsgbox = new AccountingMsgBox("", "Ürün Kodu Hatalı!", "info");
                        accmsgbox.ShowDialog();
                    }
                }
                else
                {
                    C1Products prd = C1Products_Provider.GetC1ProductsByPrdctName(pname);
                    if (prd != null)
                    {
                        decimal ttlamnt = prd.PrdctAmount;
                        decimal ttlkdv = 0;
                        int kdv = prd.PrdctKdvRate;
                        // Here the discount base is the sale price, as in the matching InsertDT
                        // branch.
                        decimal gainamnt = prd.PrdctAmount;

                        decimal discnewgetproduce = Convert.ToDecimal(cststrdisc);
                        decimal discamnt = (gainamnt * discnewgetproduce) / 100;
                        decimal ttlgeneralamnt = 0;
                        if (cmbKDV.SelectedIndex == 0)
                        {
                            decimal amnt = ttlamnt - discamnt;
                            ttlkdv = (amnt * kdv) / 100;
                            ttlgeneralamnt = ttlamnt - discamnt + ttlkdv;
                        }
                        else
                        {
                            ttlkdv = 0;
                            ttlgeneralamnt = ttlamnt - discamnt;
                        }
                        discamnt = 0 - discamnt;

                        // The focused row's amounts become single-unit values because its count is
                        // reset to 1.
                        int dtid = (int)gcSales.GetFocusedRowCellValue("DTID");
                        C1dtGridUpdate dtupd = C1dtGridUpdate_Provider.GetC1dtGridUpdateByDTID(dtid);
                        if (dtupd != null)
                        {
                            dtupd.PRDCTAMONT = ttlamnt;
                            dtupd.PRDCTAMONT2 = ttlamnt;
                            dtupd.PRDCTCODE = prd.PrdctCode;
                            dtupd.PRDCTCOUNT = 1;
                            dtupd.PRDCTDISC = discamnt;
                            dtupd.PRDCTID = prd.ID;
                            dtupd.PRDCTKDV = ttlkdv;
                            dtupd.PRDCTNAME = prd.PrdctName;
                            dtupd.PRDCTTOTALAMONT = ttlgeneralamnt;
                            C1dtGridUpdate_Provider.UpdateC1dtGridUpdate(dtupd);
                        }

                        C1dtGridUpdate_Provider.DeleteC1dtGridUpdateByPIDandPCode();

                        cmbselectchangeeventisdelete = false;
                        C1dtGridUpdate_Provider.InsertC1dtGridUpdate(new C1dtGridUpdate()
                        {
                            PRDCTAMONT = 0,
                            PRDCTAMONT2 = 0,
                            PRDCTCODE = "",
                            PRDCTCOUNT = 0,
                            PRDCTDISC = 0,
                            PRDCTID = 0,
                            PRDCTKDV = 0,
                            PRDCTNAME = "",
                            PRDCTTOTALAMONT = 0
                        });
                        UpdateGeneralTotal();
                        cmbselectchangeeventisdelete = false;

                        DataTable dt = C1dtGridUpdate_Provider.GetAllC1dtGridUpdate();
                        gcSales.ItemsSource = dt;
                        isproductcodeenter = false;
                    }
                    else
                    {
                        accmsgbox = new AccountingMsgBox("", "Ürün Kodu Hatalı!", "info");
                        accmsgbox.ShowDialog();
                    }
                }
            }
        }

        private void UpdateDTByPRDCTCODE(string prdctcode)
        {
            // Same as the name-based UpdateDT but looks the product up by code;
            // TableView_CellValueChanged uses it when a code is typed over an existing line.
            if (CheckUserInputDT())
            {
                if (isGainDisc == "1")
                {
                    C1Products prd = C1Products_Provider.GetC1ProductsByPrdctCode(prdctcode);
                    if (prd != null)
                    {
                        decimal ttlamnt = prd.PrdctAmount;
                        decimal ttlkdv = 0;
                        int kdv = prd.PrdctKdvRate;
                        decimal gainamnt = prd.PrdctGainAmount;

                        decimal discnewgetproduce = Convert.ToDecimal(cststrdisc);
                        decimal discamnt = (gainamnt * discnewgetproduce) / 100;
                        decimal ttlgeneralamnt = 0;
                        if (cmbKDV.SelectedIndex == 0)
                        {
                            decimal amnt = ttlamnt - discamnt;
                            ttlkdv = (amnt * kdv) / 100;
                            ttlgeneralamnt = ttlamnt - discamnt + ttlkdv;
                        }
                        else
                        {
                            ttlkdv = 0;
                            ttlgeneralamnt = ttlamnt - discamnt;
                        }
                        discamnt = 0 - discamnt;

                        // The focused row is overwritten, so the product it held before is
                        // replaced rather than kept as another line.
                        int dtid = (int)gcSales.GetFocusedRowCellValue("DTID");
                        C1dtGridUpdate dtupd = C1dtGridUpdate_Provider.GetC1dtGridUpdateByDTID(dtid);
                        if (dtupd != null)
                        {
                            dtupd.PRDCTAMONT = ttlamnt;
                            dtupd.PRDCTAMONT2 = ttlamnt;
                            dtupd.PRDCTCODE = prd.PrdctCode;
                            dtupd.PRDCTCOUNT = 1;
                            dtupd.PRDCTDISC = discamnt;
                            dtupd.PRDCTID = prd.ID;
                            dtupd.PRDCTKDV = ttlkdv;
                            dtupd.PRDCTNAME = prd.PrdctName;
                            dtupd.PRDCTTOTALAMONT = ttlgeneralamnt;
                            C1dtGridUpdate_Provider.UpdateC1dtGridUpdate(dtupd);
                        }

                        C1dtGridUpdate_Provider.DeleteC1dtGridUpdateByPIDandPCode();

                        cmbselectchangeeventisdelete = false;
                        C1dtGridUpdate_Provider.InsertC1dtGridUpdate(new C1dtGridUpdate()
                        {
                            PRDCTAMONT = 0,
                            PRDCTAMONT2 = 0,
                            PRDCTCODE = "",
                            PRDCTCOUNT = 0,
                            PRDCTDISC = 0,
                            PRDCTID = 0,
                            PRDCTKDV = 0,
                            PRDCTNAME = "",
                            PRDCTTOTALAMONT = 0
                        });
                        UpdateGeneralTotal();
                        cmbselectchangeeventisdelete = false;

                        DataTable dt = C1dtGridUpdate_Provider.GetAllC1dtGridUpdate();
                        gcSales.ItemsSource = dt;
                        isproductcodeenter = false;
                    }
                    else
                    {
                        accmsgbox = new AccountingMsgBox("", "Ürün Kodu Hatalı!", "info");
                        accmsgbox.ShowDialog();
                    }
                }
                else
                {
                    C1Products prd = C1Products_Provider.GetC1ProductsByPrdctCode(prdctcode);
                    if (prd != null)
                    {
                        decimal ttlamnt = prd.PrdctAmount;
                        decimal ttlkdv = 0;
                        int kdv = prd.PrdctKdvRate;
                        // Discount base is the sale price here, as in the other non-gain branches.
                        decimal gainamnt = prd.PrdctAmount;

                        decimal discnewgetproduce = Convert.ToDecimal(cststrdisc);
                        decimal discamnt = (gainamnt * discnewgetproduce) / 100;
                        decimal ttlgeneralamnt = 0;
                        if (cmbKDV.SelectedIndex == 0)
                        {
                            decimal amnt = ttlamnt - discamnt;
                            ttlkdv = (amnt * kdv) / 100;
                            ttlgeneralamnt = ttlamnt - discamnt + ttlkdv;
                        }
                        else
                        {
                            ttlkdv = 0;
                            ttlgeneralamnt = ttlamnt - discamnt;
                        }
                        discamnt = 0 - discamnt;

                        // As in the branch above, the focused row is overwritten with count 1.
                        int dtid = (int)gcSales.GetFocusedRowCellValue("DTID");
                        C1dtGridUpdate dtupd = C1dtGridUpdate_Provider.GetC1dtGridUpdateByDTID(dtid);
                        if (dtupd != null)
                        {
                            dtupd.PRDCTAMONT = ttlamnt;
                            dtupd.PRDCTAMONT2 = ttlamnt;
                            dtupd.PRDCTCODE = prd.PrdctCode;
                            dtupd.PRDCTCOUNT = 1;
                            dtupd.PRDCTDISC = discamnt;
                            dtupd.PRDCTID = prd.ID;
                            dtupd.PRDCTKDV = ttlkdv;
                            dtupd.PRDCTNAME = prd.PrdctName;
                            dtupd.PRDCTTOTALAMONT = ttlgeneralamnt;
                            C1dtGridUpdate_Provider.UpdateC1dtGridUpdate(dtupd);
                        }

                        C1dtGridUpdate_Provider.DeleteC1dtGridUpdateByPIDandPCode();

                        cmbselectchangeeventisdelete = false;
                        C1dtGridUpdate_Provider.InsertC1dtGridUpdate(new C1dtGridUpdate()
                        {
                            PRDCTAMONT = 0,
                            PRDCTAMONT2 = 0,
                            PRDCTCODE = "",
                            PRDCTCOUNT = 0,
                            PRDCTDISC = 0,
                            PRDCTID = 0,
                            PRDCTKDV = 0,
                            PRDCTNAME = "",
                            PRDCTTOTALAMONT = 0
                        });
                        UpdateGeneralTotal();
                        cmbselectchangeeventisdelete = false;

                        DataTable dt = C1dtGridUpdate_Provider.GetAllC1dtGridUpdate();
                        gcSales.ItemsSource = dt;
                        isproductcodeenter = false;
                    }
                    else
                    {
                        accmsgbox = new AccountingMsgBox("", "Ürün Kodu Hatalı!", "info");
                        accmsgbox.ShowDialog();
                    }
                }
            }
        }

        private void UpdateDTCountCombobox(List<int> result)
        {
            // result is ControlDT's [DTID, count]; the existing line is rescaled from count to
            // count + 1, e.g. from 2 to 3 multiplies its amounts by 3/2, and then a blank row is
            // appended.
            if (CheckUserInputDT())
            {
                UpdateDT(result[0], result[1], result[1]+1);
                C1dtGridUpdate_Provider.DeleteC1dtGridUpdateByPIDandPAmount();
                C1dtGridUpdate_Provider.InsertC1dtGridUpdate(new C1dtGridUpdate()
                {
                    PRDCTAMONT = 0,
                    PRDCTAMONT2 = 0,
                    PRDCTCODE = "",
                    PRDCTCOUNT = 0,
                    PRDCTDISC = 0,
                    PRDCTID = 0,
                    PRDCTKDV = 0,
                    PRDCTNAME = "",
                    PRDCTTOTALAMONT = 0
                });
            }
        }

        private bool DeleteDT(int dtid)
        {
            bool result = false;
            // The row's amounts are passed negated as deltas, so the totals drop by exactly that
            // line, e.g. a line with total 54 lowers txtTotalAmount by 54; a missing row leaves
            // the totals as they are.
            C1dtGridUpdate dtdel = C1dtGridUpdate_Provider.GetC1dtGridUpdateByDTID(dtid);
            if (dtdel != null)
            {
                decimal amnt = 0 - dtdel.PRDCTAMONT;
                decimal kdv = 0 - dtdel.PRDCTKDV;
                decimal disc = 0 - dtdel.PRDCTDISC;
                decimal ttlamnt = 0 - dtdel.PRDCTTOTALAMONT;
                UpdateGeneralTotal(amnt, kdv, disc, ttlamnt);
            }
            // The caller gets this delete result; the blank-row rebuild and the rebind run
            // whatever it is.
            result = C1dtGridUpdate_Provider.DeleteC1dtGridUpdate(dtid);
            C1dtGridUpdate_Provider.DeleteC1dtGridUpdateByPIDandPCode();
            C1dtGridUpdate_Provider.InsertC1dtGridUpdate(new C1dtGridUpdate()
            {
                PRDCTAMONT = 0,
                PRDCTAMONT2 = 0,
                PRDCTCODE = "",
                PRDCTCOUNT = 0,
                PRDCTDISC = 0,
                PRDCTID = 0,
                PRDCTKDV = 0,
                PRDCTNAME = "",
                PRDCTTOTALAMONT = 0
            });
            cmbselectchangeeventisdelete = true;

            DataTable dt = C1dtGridUpdate_Provider.GetAllC1dtGridUpdate();
            int totalrow = dt.Rows.Count;
            // Mirror of the growth in InsertDT: beyond 9 remaining rows the grid and container
            // shrink by 22 and the bottom panel is placed 5 below the container.
            if (totalrow > 9)
            {
                gcSales.Height -= 22;
                grdprdcts.Height -= 22;
                double newgrdtop = grdprdcts.Margin.Top + grdprdcts.Height + 5;
                grdBottom.Margin = new Thickness(0, newgrdtop,0, -14);
            }
            gcSales.ItemsSource = dt;

            cmbselectchangeeventisdelete = false;
            return result;
        }

        private void DeleteDTCombobx(int dtid)
        {
            // Like DeleteDT but with no layout change and no rebind, which the callers do
            // themselves; nothing happens when the DTID is not found.
            C1dtGridUpdate dtdel = C1dtGridUpdate_Provider.GetC1dtGridUpdateByDTID(dtid);
            if (dtdel != null)
            {
                decimal amnt = 0 - dtdel.PRDCTAMONT;
                decimal kdv = 0 - dtdel.PRDCTKDV;
                decimal disc = 0 - dtdel.PRDCTDISC;
                decimal ttlamnt = 0 - dtdel.PRDCTTOTALAMONT;
                UpdateGeneralTotal(amnt, kdv, disc, ttlamnt);
                C1dtGridUpdate_Provider.DeleteC1dtGridUpdate(dtid);
                C1dtGridUpdate_Provider.DeleteC1dtGridUpdateByPIDandPCode();
                C1dtGridUpdate_Provider.InsertC1dtGridUpdate(new C1dtGridUpdate()
                {
                    PRDCTAMONT = 0,
                    PRDCTAMONT2 = 0,
                    PRDCTCODE = "",
                    PRDCTCOUNT = 0,
                    PRDCTDISC = 0,
                    PRDCTID = 0,
                    PRDCTKDV = 0,
                    PRDCTNAME = "",
                    PRDCTTOTALAMONT = 0
                });
            }
        }

        private void UpdateDT(int dtid, int oldcount, int newcount)
        {
            // Scales every line amount by newcount / oldcount so the unit values stay the same:
            // amount 150 at 3 pieces becomes 250 at 5, while PRDCTAMONT2, the unit price, is kept.
            // TableView_CellValueChanged calls it only with a nonzero old count.
            C1dtGridUpdate dtupd = C1dtGridUpdate_Provider.GetC1dtGridUpdateByDTID(dtid);
            if (dtupd != null)
            {
                decimal amnt = dtupd.PRDCTAMONT;
                decimal kdv = dtupd.PRDCTKDV;
                decimal disc = dtupd.PRDCTDISC;
                decimal ttlamnt = dtupd.PRDCTTOTALAMONT;

                decimal newamnt = amnt * newcount / oldcount;
                decimal newkdv = kdv * newcount / oldcount;
                decimal newdisc = disc * newcount / oldcount;
                decimal newttlamnt = ttlamnt * newcount / oldcount;
                
                dtupd.PRDCTAMONT = newamnt;
                dtupd.PRDCTAMONT2 = dtupd.PRDCTAMONT2;
                dtupd.PRDCTDISC = newdisc;
                dtupd.PRDCTKDV = newkdv;
                dtupd.PRDCTTOTALAMONT = newttlamnt;
                dtupd.PRDCTCOUNT = newcount;
                C1dtGridUpdate_Provider.UpdateC1dtGridUpdate(dtupd);

                // The differences, +100 in that example, go to UpdateGeneralTotal as deltas
                // instead of recomputing from all rows.
                decimal newamount = newamnt - amnt;
                decimal newkdvamount = newkdv - kdv;
                decimal newdiscamount = newdisc - disc;
                decimal newttlamount = newttlamnt - ttlamnt;

                UpdateGeneralTotal(newamount, newkdvamount, newdiscamount, newttlamount);
            }
        }

        private void UpdateGeneralTotal(decimal amount, decimal kdv, decimal disc, decimal totalamount)
        {
            // Adjusts the totals by deltas rather than summing all rows; every total box must hold
            // a number, since each one is parsed here.
            string ttlamnt = txtAmount.Text.Trim();
            ttlamnt = ttlamnt.Replace('.', ',');
            decimal decttlamnt = Convert.ToDecimal(ttlamnt);
            string ttlkdv = txtTotalKDV.Text.Trim();
            ttlkdv = ttlkdv.Replace('.', ',');
            decimal decttlkdv = Convert.ToDecimal(ttlkdv);
            string ttldisc = txtTotalDisc.Text.Trim();
            ttldisc = ttldisc.Replace('.', ',');
            decimal decttldisc = Convert.ToDecimal(ttldisc);

            // generaltot is the current amount + KDV + discount, the discount being negative:
            // amount 100, KDV 18 and discount -10 give 108.
            decimal generaltot = decttlamnt + decttlkdv + decttldisc;

            decimal decmnldisc = 0;
            if (txtManuelDisc.Text != "")
            {
                string mnldisc = txtManuelDisc.Text.Trim();
                mnldisc = mnldisc.Replace('.', ',');
                decmnldisc = Convert.ToDecimal(mnldisc);
            }

            decimal newamount = decttlamnt + amount;
            txtAmount.Text = newamount.ToString();

            decimal newkdv = decttlkdv + kdv;
            txtTotalKDV.Text = newkdv.ToString();

            decimal newdisc = decttldisc + disc;
            txtTotalDisc.Text = newdisc.ToString();

            // Adding a delta total of 54 to 108 gives 162, shown in txtttlamnt; minus a manual
            // discount of 5, 157 goes to txtTotalAmount.
            decimal newgenerataamount = generaltot + totalamount;
            decimal newgenerataamount1 = newgenerataamount- decmnldisc;
            txtTotalAmount.Text = newgenerataamount1.ToString();

            txtttlamnt.Text = newgenerataamount.ToString();

            try
            {
                // The discount-percent caption is refreshed only with isGainDisc "1"; e.g.
                // discount -12 on amount 120 shows 10 with two decimals. A zero amount makes the
                // division throw and the empty catch keeps the old caption.
                if (isGainDisc == "1")
                {
                    newdisc = 0 - newdisc;

                    decimal discper = (newdisc * 100) / newamount;
                    string discpertext = "";
                    if (discper != 0)
                    {
                        discpertext = discper.ToString("#,#.00");
                    }
                    else
                    {
                        // A zero percent is written directly because "#,#.00" would format 0
                        // without a leading digit.
                        discpertext = "0,00";
                    }
                    txtblckdisc.Text = "İskonto (% " + discpertext + ")";
                }
            }
            catch (Exception)
            {
            }
        }

        private void UpdateGeneralTotal()
        {
            // Sums all scratch rows, including the blank one with zeros, and rewrites every total
            // box; the manual discount is taken off the general total only.
            decimal selItemAmount = 0;
            decimal kdv = 0;
            decimal totalDisc = 0;
            decimal ttlgeneralamnt = 0;
            DataTable dts = C1dtGridUpdate_Provider.GetAllC1dtGridUpdate();
            for (int i = 0; i < dts.Rows.Count; i++)
            {
                DataRow dr = dts.Rows[i];
                decimal dramnt = Convert.ToDecimal(dr["PRDCTAMONT"]);
                decimal drkdv = Convert.ToDecimal(dr["PRDCTKDV"]);
                decimal drdisc = Convert.ToDecimal(dr["PRDCTDISC"]);
                decimal drttlamnt = Convert.ToDecimal(dr["PRDCTTOTALAMONT"]);
                selItemAmount = (decimal)(selItemAmount + dramnt);
                kdv = (decimal)(kdv + drkdv);
                totalDisc = (decimal)(totalDisc + drdisc);
                ttlgeneralamnt = (decimal)(ttlgeneralamnt + drttlamnt);
            }
            decimal decmnldisc = 0;
            if (txtManuelDisc.Text != "")
            {
                string mnldisc = txtManuelDisc.Text.Trim();
                mnldisc = mnldisc.Replace('.', ',');
                decmnldisc = Convert.ToDecimal(mnldisc);
            }

            // E.g. two lines with totals 106.2 and 54 and a manual discount of 10 give txtttlamnt
            // 160.2 and txtTotalAmount 150.2.
            decimal ttlgeneral = ttlgeneralamnt - decmnldisc;
            txtAmount.Text = selItemAmount.ToString();
            txtTotalKDV.Text = kdv.ToString();
            txtTotalDisc.Text = totalDisc.ToString();
            txtTotalAmount.Text = ttlgeneral.ToString();

            txtttlamnt.Text = ttlgeneralamnt.ToString();

            try
            {
                if (isGainDisc == "1")
                {
                    totalDisc = 0 - totalDisc;

                    // Same caption rule as the delta version: a zero amount throws and leaves the
                    // caption unchanged.
                    decimal discper = (totalDisc * 100) / selItemAmount;
                    string discpertext = "";
                    if (discper != 0)
                    {
                        discpertext = discper.ToString("#,#.00");
                    }
                    else
                    {
                        discpertext = "0,00";
                    }
                    txtblckdisc.Text = "İskonto (% " + discpertext + ")";
                }
            }
            catch (Exception)
            {
            }
        }

        private bool UpdateSlsPrdctRelation()
        {
            // Replaces the sale's saved lines with the scratch rows while keeping stock in step:
            // every saved line's count goes back to its product's stock and the saved lines are
            // deleted, then each scratch row with a product is inserted and its count deducted, so
            // a product sold 3 before and 5 now ends 2 lower.
            bool result = false;

            C1UserData cdata = C1UserData_Provider.GetC1UserData();

            if (cdata != null)
            {
                // The sale id comes from C1UserData.EditRow again, the same one UpdateSales has
                // just written.
                int editsalesid = cdata.EditRow;

                DataTable dtslsprdctrel = C1SalesProductsRelation_Provider.GetC1SalesProductsRelationBySlsPrdctSIDDataTable(editsalesid);
                if (dtslsprdctrel != null)
                {
                    if (dtslsprdctrel.Rows.Count > 0)
                    {
                        for (int i = 0; i < dtslsprdctrel.Rows.Count; i++)
                        {
                            int prodid = (int)dtslsprdctrel.Rows[i]["SlsPrdctPID"];
                            int prodcount = (int)dtslsprdctrel.Rows[i]["SlsPrdctPCount"];

                            C1Products prd = C1Products_Provider.GetC1ProductsByID(prodid);
                            if (prd != null)
                            {
                                // Stock is returned for the old lines before any new line is
                                // deducted.
                                prd.PrdctStock = prd.PrdctStock + prodcount;
                                result = C1Products_Provider.UpdateC1Products(prd);
                            }
                        }
                        C1SalesProductsRelation_Provider.DeleteC1SalesProductsRelationBySlsPrdctSID(editsalesid);
                    }
                }

                DataTable dtct= C1dtGridUpdate_Provider.GetAllC1dtGridUpdate();
                for (int i = 0; i < dtct.Rows.Count; i++)
                {
                    int prodid = (int)dtct.Rows[i]["PRDCTID"];
                    int prodcount = (int)dtct.Rows[i]["PRDCTCOUNT"];
                    if (prodid != 0)
                    {
                        // PRDCTAMONT2, the unit price, is stored as the line's PRDCTAMONT;
                        // LoadGrid multiplies it by the count again when the sale is reopened.
                        result = C1SalesProductsRelation_Provider.InsertC1SalesProductsRelation(new C1SalesProductsRelation()
                        {
                            SlsPrdctSID = editsalesid,
                            SlsPrdctPID = prodid,
                            SlsPrdctPCount = prodcount,
                            PRDCTAMONT = (decimal)dtct.Rows[i]["PRDCTAMONT2"],
                            PRDCTDISC = (decimal)dtct.Rows[i]["PRDCTDISC"],
                            PRDCTKDV = (decimal)dtct.Rows[i]["PRDCTKDV"],
                            PRDCTTOTALAMONT = (decimal)dtct.Rows[i]["PRDCTTOTALAMONT"],
                        });

                        // A failed insert stops the loop, leaving later rows unsaved; UpdateSales
                        // then restores the old lines through RollBackUpdateProductStock.
                        if (result)
                        {
                            C1Products prd = C1Products_Provider.GetC1ProductsByID(prodid);
                            if (prd != null)
                            {
                                prd.PrdctStock = prd.PrdctStock - prodcount;
                                result = C1Products_Provider.UpdateC1Products(prd);
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gives back the stock held by the sale's lines now saved and deletes them, then saves the
        /// lines the sale had before the edit, oldslsprdctlines, again and deducts their stock.
        /// </summary>
        private void RollBackUpdateProductStock(int editsalesid, List<C1SalesProductsRelation> oldslsprdctlines)
        {
            // Stock held by whatever lines are saved now, complete or partly written, is returned
            // before those lines are removed.
            foreach (C1SalesProductsRelation slsprdctrelation in C1SalesProductsRelation_Provider.GetC1SalesProductsRelationBySlsPrdctSID(editsalesid))
            {
                C1Products prdct = C1Products_Provider.GetC1ProductsByID(slsprdctrelation.SlsPrdctPID);
                if (prdct != null)
                {
                    prdct.PrdctStock = prdct.PrdctStock + slsprdctrelation.SlsPrdctPCount;
                    C1Products_Provider.UpdateC1Products(prdct);
                }
            }
            C1SalesProductsRelation_Provider.DeleteC1SalesProductsRelationBySlsPrdctSID(editsalesid);

            foreach (C1SalesProductsRelation slsprdctrelation in oldslsprdctlines)
            {
                C1Products prdct = C1Products_Provider.GetC1ProductsByID(slsprdctrelation.SlsPrdctPID);
                // Stock is deducted only for old lines that were inserted again and whose product
                // still exists.
                if (C1SalesProductsRelation_Provider.InsertC1SalesProductsRelation(slsprdctrelation) && prdct != null)
                {
                    prdct.PrdctStock = prdct.PrdctStock - slsprdctrelation.SlsPrdctPCount;
                    C1Products_Provider.UpdateC1Products(prdct);
                }
            }
        }

        private bool InsertCashEnter()
        {
            // Rewrites the existing cashiering record found by cshpayins; without one the result
            // is false and UpdateSales rolls back.
            bool result = false;

            C1Cashiering cash = C1Cashiering_Provider.GetC1CashieringByByCashPaymentInstallment(cshpayins);
            if (cash != null)
            {
                cash.CashCstCode = txtCustCode.Text;
                string[] cstarray = cbeCustomers.Text.Split('[');
                // The customer name is the part of the combo text before '[', e.g. "Title " from
                // "Title [17]".
                cash.CashCstName = cstarray[0];
                cash.CashInvoiceNo = txtInvoiceNo.Text;
                cash.CashInvoiceDate = Convert.ToDateTime(deDate.DateTime.ToString("dd.MM.yyyy"));
                cash.CashExpType = cbeIncType.Text;
                // Account methods update the record only for a nonzero down payment, marking it as
                // a down payment; an empty or zero box counts as success with the record
                // unchanged.
                if (cbePaymentMethod.Text.Contains("Açık Hesap"))
                {
                    if (txtCash.Text != "")
                    {
                        decimal decisnull = Convert.ToDecimal(txtCash.Text.Trim());
                        if (decisnull != 0)
                        {
                            cash.CashPayType = "Satış-Peşinat";
                            string cashamnt = txtCash.Text.Trim();
                            cashamnt = cashamnt.Replace('.', ',');
                            cash.CashAmount = Convert.ToDecimal(cashamnt);
                            result = C1Cashiering_Provider.UpdateC1Cashiering(cash);
                        }
                        else
                        {
                            result = true;
                        }
                    }
                    else
                    {
                        result = true;
                    }
                }
                else if (cbePaymentMethod.Text.Contains("Vadeli Hesap"))
                {
                    // Installment sales follow the same down-payment rule as open account.
                    if (txtCash.Text != "")
                    {
                        decimal decisnull = Convert.ToDecimal(txtCash.Text.Trim());
                        if (decisnull != 0)
                        {
                            cash.CashPayType = "Satış-Peşinat";
                            string cashamnt = txtCash.Text.Trim();
                            cashamnt = cashamnt.Replace('.', ',');
                            cash.CashAmount = Convert.ToDecimal(cashamnt);
                            result = C1Cashiering_Provider.UpdateC1Cashiering(cash);
                        }
                        else
                        {
                            result = true;
                        }
                    }
                    else
                    {
                        result = true;
                    }
                }
                else if (cbePaymentMethod.Text.Contains("Çek"))
                {
                    // Cheque and voucher sales record the cheque or voucher amount from
                    // chqvchamnt.
                    cash.CashPayType = "Satış-Çek";
                    cash.CashAmount = chqvchamnt;
                    result = C1Cashiering_Provider.UpdateC1Cashiering(cash);
                }
                else if (cbePaymentMethod.Text.Contains("Senet"))
                {
                    cash.CashPayType = "Satış-Senet";
                    cash.CashAmount = chqvchamnt;
                    result = C1Cashiering_Provider.UpdateC1Cashiering(cash);
                }
                else
                {
                    // Any other method records the full total, with the method name in the pay
                    // type.
                    cash.CashPayType = "Satış-" + cbePaymentMethod.Text;
                    string amnt = txtTotalAmount.Text.Trim();
                    amnt = amnt.Replace('.', ',');
                    cash.CashAmount = Convert.ToDecimal(amnt);
                    result = C1Cashiering_Provider.UpdateC1Cashiering(cash);
                }
            }
            return result;
        }

        private void UpdateDTKDV(bool kdv0)
        {
                // Reprices every line from the current product price and customer discount while
                // keeping its count: unit values are computed as in InsertDT and multiplied by the
                // count.
                if (isGainDisc == "1")
                {
                    List<int> dtidlist = C1dtGridUpdate_Provider.GetAllC1dtGridUpdateDTID();
                    foreach (var item in dtidlist)
                    {
                        int dtid = item;
                        C1dtGridUpdate c1dt = C1dtGridUpdate_Provider.GetC1dtGridUpdateByDTID(dtid);
                        if (c1dt != null)
                        {
                            string prdctcode = c1dt.PRDCTCODE;
                            // Rows without a code, such as the blank entry row, and codes no
                            // longer in the product list keep their values.
                            if (prdctcode != "")
                            {
                                C1Products prd = C1Products_Provider.GetC1ProductsByPrdctCode(prdctcode);
                                if (prd != null)
                                {
                                    int cnt = c1dt.PRDCTCOUNT;
                                    decimal ttlamnt = prd.PrdctAmount;
                                    decimal ttlkdv = 0;
                                    int kdv = prd.PrdctKdvRate;
                                    decimal gainamnt = prd.PrdctGainAmount;

                                    if (cststrdisc == "")
                                    {
                                        cststrdisc = "0";
                                    }
                                    decimal discnewgetproduce = Convert.ToDecimal(cststrdisc);
                                    decimal discamnt = (gainamnt * discnewgetproduce) / 100;
                                    decimal ttlgeneralamnt = 0;
                                    if (!kdv0)
                                    {
                                        decimal amnt = ttlamnt - discamnt;
                                        ttlkdv = (amnt * kdv) / 100;
                                        ttlgeneralamnt = ttlamnt - discamnt + ttlkdv;
                                    }
                                    else
                                    {
                                        ttlkdv = 0;
                                        ttlgeneralamnt = ttlamnt - discamnt;
                                    }
                                    discamnt = 0 - discamnt;

                                    // E.g. price 50, rate 8, no discount, count 3: PRDCTAMONT 150,
                                    // PRDCTAMONT2 50, KDV 12, total 162; with kdv0 true the KDV is
                                    // 0 and the total 150.
                                    decimal devttlamnt = ttlamnt * cnt;
                                    decimal devttlkdv = ttlkdv * cnt;
                                    decimal devttldisc = discamnt * cnt;
                                    decimal devttlgeneralamnt = ttlgeneralamnt * cnt;

                                    c1dt.PRDCTAMONT = devttlamnt;
                                    c1dt.PRDCTAMONT2 = ttlamnt;
                                    c1dt.PRDCTKDV = devttlkdv;
                                    c1dt.PRDCTDISC = devttldisc;
                                    c1dt.PRDCTTOTALAMONT = devttlgeneralamnt;

                                    C1dtGridUpdate_Provider.UpdateC1dtGridUpdate(c1dt);
                                }
                            }
                        }
                    }
                    // Totals are summed from the repriced rows, then the grid is rebound with
                    // combo picks blocked.
                    UpdateGeneralTotal();
                    isproductcodeenter = true;
                    DataTable dt = C1dtGridUpdate_Provider.GetAllC1dtGridUpdate();
                    gcSales.ItemsSource = dt;
                    isproductcodeenter = false;
                }
                else
                {
                    List<int> dtidlist = C1dtGridUpdate_Provider.GetAllC1dtGridUpdateDTID();
                    foreach (var item in dtidlist)
                    {
                        int dtid = item;
                        C1dtGridUpdate c1dt = C1dtGridUpdate_Provider.GetC1dtGridUpdateByDTID(dtid);
                        if (c1dt != null)
                        {
                            string prdctcode = c1dt.PRDCTCODE;
                            if (prdctcode != "")
                            {
                                C1Products prd = C1Products_Provider.GetC1ProductsByPrdctCode(prdctcode);
                                if (prd != null)
                                {
                                    int cnt = c1dt.PRDCTCOUNT;
                                    decimal ttlamnt = prd.PrdctAmount;
                                    decimal ttlkdv = 0;
                                    int kdv = prd.PrdctKdvRate;
                                    // Non-gain repricing uses the sale price as discount base, as
                                    // InsertDT does.
                                    decimal gainamnt = prd.PrdctAmount;

                                    if (cststrdisc == "")
                                    {
                                        cststrdisc = "0";
                                    }
                                    decimal discnewgetproduce = Convert.ToDecimal(cststrdisc);
                                    decimal discamnt = (gainamnt * discnewgetproduce) / 100;
                                    decimal ttlgeneralamnt = 0;
                                    if (!kdv0)
                                    {
                                        decimal amnt = ttlamnt - discamnt;
                                        ttlkdv = (amnt * kdv) / 100;
                                        ttlgeneralamnt = ttlamnt - discamnt + ttlkdv;
                                    }
                                    else
                                    {
                                        ttlkdv = 0;
                                        ttlgeneralamnt = ttlamnt - discamnt;
                                    }
                                    discamnt = 0 - discamnt;

                                    // Amounts are multiplied by the line count, the same way as in
                                    // the branch above.
                                    decimal devttlamnt = ttlamnt * cnt;
                                    decimal devttlkdv = ttlkdv * cnt;
                                    decimal devttldisc = discamnt * cnt;
                                    decimal devttlgeneralamnt = ttlgeneralamnt * cnt;

                                    c1dt.PRDCTAMONT = devttlamnt;
                                    c1dt.PRDCTAMONT2 = ttlamnt;
                                    c1dt.PRDCTKDV = devttlkdv;
                                    c1dt.PRDCTDISC = devttldisc;
                                    c1dt.PRDCTTOTALAMONT = devttlgeneralamnt;

                                    C1dtGridUpdate_Provider.UpdateC1dtGridUpdate(c1dt);
                                }
                            }
                        }
                    }
                    UpdateGeneralTotal();
                    isproductcodeenter = true;
                    DataTable dt = C1dtGridUpdate_Provider.GetAllC1dtGridUpdate();
                    gcSales.ItemsSource = dt;
                    isproductcodeenter = false;
                }
        }

        private void InsertAccPayment()
        {

            // Rewrites the accounting payment record found by cshpayins, then the sale's paid
            // flag, according to the payment method.
            C1AccountingPayments accpay = C1AccountingPayments_Provider.GetC1AccountingPaymentsByAccCashPaymentInstallment(cshpayins);
            if (accpay != null)
            {
                accpay.AccInvoiceDate = Convert.ToDateTime(deDate.DateTime.ToString("dd.MM.yyyy"));
                
                accpay.AccInvoiceNo = txtInvoiceNo.Text.Trim();

                // Default due date is one month after the invoice date, without its time part;
                // AddMonths clamps to the last day of a shorter month.
                DateTime expdate = deDate.DateTime;
                expdate = Convert.ToDateTime(expdate.ToString("dd.MM.yyyy"));
                expdate = expdate.AddMonths(1);
                string datestr = expdate.ToString("dd.MM.yyyy");
                accpay.AccPaymentDate = Convert.ToDateTime(datestr);

                int accslsid = accpay.AccSlsID;

                bool slsdebtpayed = false;

                // Account methods record the down payment as the amount paid and leave the sale
                // unpaid; open account moves the due date to invoice date plus the credit days.
                if (cbePaymentMethod.Text.Contains("Hesap"))
                {
                    if (txtCash.Text != "")
                    {
                        string cash = txtCash.Text.Trim();
                        cash = cash.Replace('.', ',');
                        accpay.AccTotalAmount = Convert.ToDecimal(cash);
                    }
                    else
                    {
                        accpay.AccTotalAmount = 0;
                    }
                    if (cbePaymentMethod.Text.Contains("Açık"))
                    {
                        int crday = Convert.ToInt32(txtCreditDay.Text);
                        DateTime creditdate = deDate.DateTime;
                        creditdate = Convert.ToDateTime(creditdate.ToString("dd.MM.yyyy"));
                        creditdate = creditdate.AddDays(crday);
                        string creditdateday = creditdate.ToString("dd.MM.yyyy");
                        accpay.AccPaymentDate = Convert.ToDateTime(creditdateday);
                    }
                    slsdebtpayed = false;
                }
                else if (cbePaymentMethod.Text.Contains("Çek"))
                {
                    // Cheque and voucher take their amount from chqvchamnt and their due date from
                    // the record linked in EDITCV; the sale counts as paid when that amount covers
                    // the total, e.g. 1000 against 1200 leaves it unpaid.
                    accpay.AccTotalAmount = chqvchamnt;
                    int cvid = myInfile.GetInteger("EDITCV", "cvno",0);
                    C1Cheque chqdate = C1Cheque_Provider.GetC1ChequeByID(cvid);
                    accpay.AccPaymentDate = chqdate.CVVadeTarih;
                    string totalamount = txtTotalAmount.Text.Trim();
                    totalamount = totalamount.Replace('.', ',');
                    decimal totalchqvchamnt = Convert.ToDecimal(totalamount);
                    if (chqvchamnt >= totalchqvchamnt)
                    {
                        slsdebtpayed = true;
                    }
                    else
                    {
                        slsdebtpayed = false;
                    }
                }
                else if (cbePaymentMethod.Text.Contains("Senet"))
                {
                    // Voucher handling mirrors the cheque branch, reading the voucher's due date.
                    accpay.AccTotalAmount = chqvchamnt;
                    int cvid = myInfile.GetInteger("EDITCV", "cvno",0);
                    C1Voucher chqdate = C1Voucher_Provider.GetC1VoucherByID(cvid);
                    accpay.AccPaymentDate = chqdate.CVVadeTarih;
                    string totalamount = txtTotalAmount.Text.Trim();
                    totalamount = totalamount.Replace('.', ',');
                    decimal totalchqvchamnt = Convert.ToDecimal(totalamount);
                    if (chqvchamnt >= totalchqvchamnt)
                    {
                        slsdebtpayed = true;
                    }
                    else
                    {
                        slsdebtpayed = false;
                    }
                }
                else
                {
                    // Other methods are paid in full at the total.
                    string amnt = txtTotalAmount.Text.Trim();
                    amnt = amnt.Replace('.', ',');
                    accpay.AccTotalAmount = Convert.ToDecimal(amnt);
                    slsdebtpayed = true;
                }

                bool upres = C1AccountingPayments_Provider.UpdateC1AccountingPayments(accpay);
                // The paid flag is written only when the payment record update succeeds.
                if (upres)
                {
                    if (slsdebtpayed)
                    {
                        C1Sales_Provider.UpdateC1SalesSlsCreditPayed(accslsid, "1");
                    }
                    else
                    {
                        C1Sales_Provider.UpdateC1SalesSlsCreditPayed(accslsid, "0");
                    }
                }
            }
        }

        private void InsertAccStatement()
        {
            // Walks the customer's statement entries in list order with a running balance: entries
            // before the sale keep their balance, the sale entry and its payment entry are
            // rewritten, and later entries are shifted by the net change.
            List<C1AccountingStatement> accstt = C1AccountingStatement_Provider
                .GetC1AccountingStatementByAccCustIDList(oldcustid);
            List<C1AccountingStatement> accsttnew = C1AccountingStatement_Provider
                .GetC1AccountingStatementByAccCashPaymentInstallment(cshpayins);
            decimal debt = 0;

            DateTime dtt = DateTime.Now;
            string dtdatestr = deDate.DateTime.ToString("dd.MM.yyyy");
            string hour = dtt.Hour.ToString().PadLeft(2, '0');
            string min = dtt.Minute.ToString().PadLeft(2, '0');
            string sec = dtt.Second.ToString().PadLeft(2, '0');

            // The entry time is the invoice date with the current clock time.
            dtdatestr = dtdatestr + " " + hour + ":" + min + ":" + sec;

            string truetop = txtTotalAmount.Text.Trim();
            truetop = truetop.Replace('.', ',');
            decimal decing = Convert.ToDecimal(truetop);
            // decing is the sale total as a negative statement amount, e.g. 1200 becomes -1200.
            decing = 0 - decing;

            decimal firstdecmns = 0;
            int accsttnewcount = 0;
            foreach (var item in accstt)
            {
                if (accsttnewcount == 0)
                {
                    // The first entry carrying the sale's key is the sale itself; accsttnew[0] is
                    // rewritten in its place with amount decing, and firstdecmns records the
                    // change, e.g. old -1000 and new -1200 give -200.
                    if (item.AccCashPaymentInstallment == cshpayins)
                    {
                        C1AccountingStatement firstsalestp = accsttnew[0];
                        firstsalestp.AccPaymentDate = Convert.ToDateTime(dtdatestr);

                        decimal amnt = item.AccAmount;
                        firstdecmns = decing - amnt;
                        firstsalestp.AccAmount = decing;
                        if (txtSlsDetail.Text.Trim() == "")
                        {
                            decimal trrue = 0 - decing;
                            firstsalestp.AccPaymentNote = trrue.ToString("#,#.00 ₺") + " - SATIŞ";
                        }
                        else
                        {
                            firstsalestp.AccPaymentNote = txtSlsDetail.Text.Trim();
                        }
                        // With a previous balance of -500 the sale entry's balance becomes -1700.
                        firstsalestp.AccBalanceAmount = debt + decing;
                        debt = firstsalestp.AccBalanceAmount;

                        firstsalestp.AccSttExIncType = cbeIncType.Text;
                        bool accsttupdres = C1AccountingStatement_Provider.UpdateC1AccountingStatement(firstsalestp);

                        if (accsttupdres)
                        {
                            // Only a saved update moves on to the payment entry; otherwise later
                            // entries keep being checked for the key.
                            accsttnewcount = 1;
                        }
                    }
                    else
                    {
                        // Before the sale entry, debt follows the stored balance of each earlier
                        // entry.
                        debt = item.AccBalanceAmount;
                    }
                }
                else if (accsttnewcount == 1)
                {
                    // The entry right after the sale is handled once: with two entries under the
                    // key it is taken as the sale's payment entry and rewritten; otherwise it is a
                    // later entry and only its balance is shifted.
                    accsttnewcount = 2;
                    if (accsttnew.Count == 2)
                    {
                        C1AccountingStatement cashentr = accsttnew[1];
                        cashentr.AccPaymentPeriod = "NAKİT";
                        cashentr.AccPaymentDate = Convert.ToDateTime(dtdatestr);
                        cashentr.AccSttExIncType = cbeIncType.Text;

                        // Down payment: a nonzero amount replaces the entry and its change joins
                        // firstdecmns, e.g. old 250 and new 300 add 50, so -200 becomes -150; with
                        // a zero down payment the entry stays as stored.
                        if (cbePaymentMethod.Text.Contains("Hesap"))
                        {
                            cashentr.AccPaymentPeriod = "PEŞİNAT";
                            string txtcs = txtCash.Text.Trim();
                            txtcs = txtcs.Replace('.', ',');
                            decimal dectctx = Convert.ToDecimal(txtcs);
                            if (dectctx != 0)
                            {
                                cashentr.AccAmount = dectctx;
                                decimal amnt = dectctx - item.AccAmount;
                                firstdecmns += amnt;
                                cashentr.AccBalanceAmount = debt + cashentr.AccAmount;
                                debt = cashentr.AccBalanceAmount;

                                if (txtSlsDetail.Text.Trim() == "")
                                {
                                    cashentr.AccPaymentNote = dectctx.ToString("#,#.00 ₺") + " - NAKİT";
                                }
                                else
                                {
                                    cashentr.AccPaymentNote = txtSlsDetail.Text.Trim();
                                }
                                bool accsttupdres = C1AccountingStatement_Provider.UpdateC1AccountingStatement(cashentr);
                            }

                        }
                        else if (cbePaymentMethod.Text.Contains("Çek"))
                        {
                            // Cheque and voucher entries take chqvchamnt, with their change added
                            // to firstdecmns in the same way.
                            cashentr.AccPaymentPeriod = "Çek";
                            cashentr.AccAmount = chqvchamnt;
                            decimal amnt = chqvchamnt - item.AccAmount;
                            firstdecmns += amnt;
                            cashentr.AccBalanceAmount = debt + cashentr.AccAmount;
                            debt = cashentr.AccBalanceAmount;
                            
                            if (txtSlsDetail.Text.Trim() == "")
                            {
                                decimal trrue = 0 - decing;
                                cashentr.AccPaymentNote = trrue.ToString("#,#.00 ₺") + " - ÇEK(ÖDENMEDİ)";
                            }
                            else
                            {
                                cashentr.AccPaymentNote = txtSlsDetail.Text.Trim();
                            }

                            bool accsttupdres = C1AccountingStatement_Provider.UpdateC1AccountingStatement(cashentr);
                        }
                        else if (cbePaymentMethod.Text.Contains("Senet"))
                        {
                            cashentr.AccPaymentPeriod = "Senet";
                            cashentr.AccAmount = chqvchamnt;
                            decimal amnt = chqvchamnt - item.AccAmount;
                            firstdecmns += amnt;
                            cashentr.AccBalanceAmount = debt + cashentr.AccAmount;
                            debt = cashentr.AccBalanceAmount;

                            if (txtSlsDetail.Text.Trim() == "")
                            {
                                decimal trrue = 0 - decing;
                                cashentr.AccPaymentNote = trrue.ToString("#,#.00 ₺") + " - SENET(ÖDENMEDİ)";
                            }
                            else
                            {
                                cashentr.AccPaymentNote = txtSlsDetail.Text.Trim();
                            }

                            bool accsttupdres = C1AccountingStatement_Provider.UpdateC1AccountingStatement(cashentr);
                        }
                        else
                        {
                            // Other methods pay the whole total, so the payment entry equals
                            // -decing and the two changes cancel: the sale moved by -200 and the
                            // payment by +200, leaving firstdecmns at 0.
                            cashentr.AccAmount = 0 - decing;
                            firstdecmns = 0;
                            cashentr.AccBalanceAmount = debt + cashentr.AccAmount;
                            debt = cashentr.AccBalanceAmount;

                            if (txtSlsDetail.Text.Trim() == "")
                            {
                                decimal trrue = 0 - decing;
                                cashentr.AccPaymentNote = trrue.ToString("#,#.00 ₺") + " - NAKİT";
                            }
                            else
                            {
                                cashentr.AccPaymentNote = txtSlsDetail.Text.Trim();
                            }
                            bool accsttupdres = C1AccountingStatement_Provider.UpdateC1AccountingStatement(cashentr);
                        }

                    }
                    else
                    {
                        item.AccBalanceAmount = item.AccBalanceAmount + firstdecmns;
                        C1AccountingStatement_Provider.UpdateC1AccountingStatementAccBalanceAmount(item.ID, item.AccBalanceAmount);
                    }
                }
                else
                {
                    // Entries after the sale and its payment keep their own amounts; only their
                    // balance moves by the net change, e.g. -150.
                    item.AccBalanceAmount = item.AccBalanceAmount + firstdecmns;
                    C1AccountingStatement_Provider.UpdateC1AccountingStatementAccBalanceAmount(item.ID, item.AccBalanceAmount);
                }
            }
        }

        private void MakeAccInstallment()
        {
            // Installment sales split total minus down payment into txtCreditDay parts: all but
            // the last are one rounded amount, and the last takes the remainder.
            if (cbePaymentMethod.Text.Contains("Vadeli"))
            {
                string totalamount = txtTotalAmount.Text.Trim();
                totalamount = totalamount.Replace('.', ',');

                Decimal dettotalamount = Convert.ToDecimal(totalamount);

                string cash = txtCash.Text.Trim();
                cash = cash.Replace('.', ',');
                Decimal dettc = Convert.ToDecimal(cash);

                int crdtyt = Convert.ToInt32(txtCreditDay.Text);

                var newgen = dettotalamount - dettc;
                decimal tutar = newgen / crdtyt;
                // The quotient is cut to two decimals without rounding, then the last digit before
                // the comma plus the decimals decide rounding to tens, with a culture using ',' as
                // decimal separator: 1000 in 3 parts gives 333,33, tail 3,33 is under 5, so each
                // part is 330 and the last 1000 − 2 × 330 = 340.
                string tutarlast = tutar.ToString();

                if (tutarlast.Contains(","))
                {
                    string[] tutarlastsplt = tutarlast.Split(',');
                    if (tutarlastsplt[1].Length == 1)
                    {
                        tutarlast += "0";
                    }
                    else if (tutarlastsplt[1].Length > 2)
                    {
                        tutarlast = tutarlastsplt[0] + ",";
                        string yenitutarlastsplt = tutarlastsplt[1].Remove(2, tutarlastsplt[1].Length - 2);
                        tutarlast += yenitutarlastsplt;
                    }
                }
                else
                {
                    tutarlast += ",00";
                }

                Decimal dectutar = Convert.ToDecimal(tutarlast);
                string lasttutarstr = tutarlast.Remove(0, tutarlast.Length - 4);
                Decimal declasttutar = Convert.ToDecimal(lasttutarstr);

                Decimal dectutarlast = 0;
                // At 5 or more the part rounds up instead: 1000 in 6 parts gives 166,66, tail
                // 6,66, so each part is 170 and the last 1000 − 5 × 170 = 150.
                if (declasttutar < 5)
                {
                    dectutarlast = dectutar - declasttutar;
                }
                else
                {
                    dectutarlast = dectutar - declasttutar + 10;
                }

                List<decimal> accinslist = new List<decimal>();
                accinslist.Add(dectutarlast);
                decimal paymaster = (newgen - (dectutarlast) * (crdtyt - 1));

                accinslist.Add(paymaster);
                InsertAccIns(accinslist, crdtyt);
            }
            else if (cbePaymentMethod.Text.Contains("Açık"))
            {

                // Open account is one installment of the total less the down payment, e.g. 1200 −
                // 200 = 1000 as both the first and the last amount.
                string totalamount = txtTotalAmount.Text.Trim();
                totalamount = totalamount.Replace('.', ',');

                Decimal dettotalamount = Convert.ToDecimal(totalamount);

                string cash = txtCash.Text.Trim();
                cash = cash.Replace('.', ',');
                Decimal dettc = Convert.ToDecimal(cash);

                decimal paymaster = (dettotalamount - dettc);
                List<decimal> accinslist = new List<decimal>();
                accinslist.Add(paymaster);
                accinslist.Add(paymaster);
                InsertAccIns(accinslist, 1);
            }
            else if (cbePaymentMethod.Text.Contains("Çek"))
            {
                // Cheque and voucher leave one installment for the part not covered by chqvchamnt,
                // e.g. 1200 − 1000 = 200.
                string totalamount = txtTotalAmount.Text.Trim();
                totalamount = totalamount.Replace('.', ',');

                Decimal dettotalamount = Convert.ToDecimal(totalamount);

                Decimal dettc = chqvchamnt;

                decimal paymaster = (dettotalamount - dettc);
                List<decimal> accinslist = new List<decimal>();
                accinslist.Add(paymaster);
                accinslist.Add(paymaster);
                InsertAccIns(accinslist, 1);
            }
            else if (cbePaymentMethod.Text.Contains("Senet"))
            {
                string totalamount = txtTotalAmount.Text.Trim();
                totalamount = totalamount.Replace('.', ',');

                Decimal dettotalamount = Convert.ToDecimal(totalamount);

                Decimal dettc = chqvchamnt;

                decimal paymaster = (dettotalamount - dettc);
                List<decimal> accinslist = new List<decimal>();
                accinslist.Add(paymaster);
                accinslist.Add(paymaster);
                InsertAccIns(accinslist, 1);
            }
            else
            {

                // Other methods clear the installment record's counts and amounts.
                C1AccountingInstallment C1CustInst = C1AccountingInstallment_Provider.GetC1AccountingInstallmentByAccInsCashPaymentInstallment(cshpayins);
                if (C1CustInst != null)
                {
                    C1CustInst.AccInsCount = 0;
                    C1CustInst.AccInsAmount = 0;
                    C1CustInst.AccInsAmountLast = 0;
                    C1CustInst.AccInsNextCount = 0;
                    C1CustInst.AccInsAmountNext = 0;
                    C1AccountingInstallment_Provider.UpdateC1AccountingInstallment(C1CustInst);
                }
            }
        }

        private void InsertAccIns(List<decimal> accinslist, int inscount)
        {
            // accinslist[0] is the regular installment and accinslist[1] the last one; the
            // next-due values point at the first installment.
            C1AccountingInstallment C1CustInst = C1AccountingInstallment_Provider.GetC1AccountingInstallmentByAccInsCashPaymentInstallment(cshpayins);
            if (C1CustInst != null)
            {
                C1CustInst.AccInsCount = inscount;
                C1CustInst.AccInsAmount = accinslist[0];
                C1CustInst.AccInsAmountLast = accinslist[1];
                C1CustInst.AccInsNextCount = 1;
                C1CustInst.AccInsAmountNext = accinslist[0];
                C1AccountingInstallment_Provider.UpdateC1AccountingInstallment(C1CustInst);
            }
        }

        private string FixAmount(string amount)
        {
            // Forces exactly two decimals without rounding: "12,5" gives "12,50" and "12,345"
            // gives "12,34"; the input must contain a comma.
            string[] splamount = amount.Split(',');
            string fixamount = splamount[1];
            if (fixamount.Length == 1)
            {
                fixamount = fixamount + "0";
            }
            else if (fixamount.Length > 2)
            {
                fixamount = fixamount.Remove(2, fixamount.Length - 2);
            }
            string amnt = splamount[0] + "," + fixamount;
            return amnt;
        }

        private string ConvertAmountStr()
        {
            // Spells out txtTotalAmount in words, digit by digit, with hundreds and thousands
            // words for up to six whole digits, then the decimals, followed by "Lira" and "Kuruş".
            string amountstr = "";
            string amount = txtTotalAmount.Text;
            amount = amount.Replace('.', ',');

            if (!amount.Contains(','))
            {
                amount += ",00";
            }
            amount = FixAmount(amount);

            string[] amountarr = amount.Split(',');
            amount = amountarr[0];
            char[] charamnt = amount.ToCharArray();
            // E.g. 1250,5: FixAmount gives 1250,50, the four-digit branch builds "Bin İki Yüz Elli
            // Sıfır", dropping " Sıfır" leaves "Bin İki Yüz Elli", and the decimals 50 add "Elli
            // Kuruş".
            if (amount.Length == 1)
            {
                amountstr = NumberToStr(charamnt[0], 1);
            }
            else if (amount.Length == 2)
            {
                amountstr = NumberToStr(charamnt[0], 2) + " " + NumberToStr(charamnt[1], 1);
                if (amountstr.Contains(" Sıfır"))
                {
                    amountstr = amountstr.Replace(" Sıfır", "");
                }
            }
            else if (amount.Length == 3)
            {
                if (charamnt[0] == '1')
                {
                    amountstr = "Yüz " + NumberToStr(charamnt[1], 2) + " " + NumberToStr(charamnt[2], 1);
                }
                else
                {
                    amountstr = NumberToStr(charamnt[0], 1) + " " +
                          "Yüz" + " " + NumberToStr(charamnt[1], 2) + " " + NumberToStr(charamnt[2], 1);
                }
                if (amountstr.Contains(" Sıfır"))
                {
                    amountstr = amountstr.Replace(" Sıfır", "");
                }
            }
            else if (amount.Length == 4)
            {
                if (charamnt[0] == '1')
                {
                    amountstr = "Bin " + NumberToStr(charamnt[1], 1) + " " +
                        "Yüz" + " " + NumberToStr(charamnt[2], 2) + " " + NumberToStr(charamnt[3], 1);
                }
                else
                {
                    amountstr = NumberToStr(charamnt[0], 1) + " " +
                        "Bin" + " " + NumberToStr(charamnt[1], 1) + " " +
                        "Yüz" + " " + NumberToStr(charamnt[2], 2) + " " + NumberToStr(charamnt[3], 1);
                }
                // Fix-ups after building: a zero hundreds digit removes its hundreds word, a
                // hundreds digit of 1 drops the word for one, and zero units are removed.
                if (amountstr.Contains("Bin Sıfır Yüz"))
                {
                    amountstr = amountstr.Replace("Bin Sıfır Yüz", "Bin");
                }
                if (amountstr.Contains("Bin Bir Yüz"))
                {
                    amountstr = amountstr.Replace("Bin Bir Yüz", "Bin Yüz");
                }
                if (amountstr.Contains(" Sıfır"))
                {
                    amountstr = amountstr.Replace(" Sıfır", "");
                }
            }
            else if (amount.Length == 5)
            {
                amountstr = NumberToStr(charamnt[0], 2) + " " +
                NumberToStr(charamnt[1], 1) + " " +
                        "Bin" + " " + NumberToStr(charamnt[2], 1) + " " +
                        "Yüz" + " " + NumberToStr(charamnt[3], 2) + " " + NumberToStr(charamnt[4], 1);
                if (amountstr.Contains("Bin Sıfır Yüz"))
                {
                    amountstr = amountstr.Replace("Bin Sıfır Yüz", "Bin");
                }
                if (amountstr.Contains("Bin Bir Yüz"))
                {
                    amountstr = amountstr.Replace("Bin Bir Yüz", "Bin Yüz");
                }
                if (amountstr.Contains(" Sıfır"))
                {
                    amountstr = amountstr.Replace(" Sıfır", "");
                }
            }
            else if (amount.Length == 6)
            {
                if (charamnt[0] == '1')
                {
                    amountstr = "Yüz " + NumberToStr(charamnt[1], 2) + " " +
                    NumberToStr(charamnt[2], 1) + " " +
                        "Bin" + " " + NumberToStr(charamnt[3], 1) + " " +
                        "Yüz" + " " + NumberToStr(charamnt[4], 2) + " " + NumberToStr(charamnt[5], 1);
                }
                else
                {
                    amountstr = NumberToStr(charamnt[0], 1) + " " +
                        "Yüz" + " " + NumberToStr(charamnt[1], 2) + " " +
                    NumberToStr(charamnt[2], 1) + " " +
                        "Bin" + " " + NumberToStr(charamnt[3], 1) + " " +
                        "Yüz" + " " + NumberToStr(charamnt[4], 2) + " " + NumberToStr(charamnt[5], 1);
                }
                if (amountstr.Contains("Bin Sıfır Yüz"))
                {
                    amountstr = amountstr.Replace("Bin Sıfır Yüz", "Bin");
                }
                if (amountstr.Contains("Bin Bir Yüz"))
                {
                    amountstr = amountstr.Replace("Bin Bir Yüz", "Bin Yüz");
                }
                if (amountstr.Contains(" Sıfır"))
                {
                    amountstr = amountstr.Replace(" Sıfır", "");
                }
            }

            amountstr += " Lira ";

            string paies = amountarr[1];
            string paiesstr = "";
            // A "00" decimal part adds nothing after "Lira".
            if (paies != "00")
            {
                if (paies.Length == 1)
                {
                    paies += "0";
                }
                char[] charpaies = paies.ToCharArray();
                if (paies.Length == 1)
                {
                    paiesstr = NumberToStr(charpaies[0], 1);
                }
                else if (paies.Length == 2)
                {
                    paiesstr = NumberToStr(charpaies[0], 2) + " " + NumberToStr(charpaies[1], 1);
                    if (paiesstr.Contains(" Sıfır"))
                    {
                        paiesstr = paiesstr.Replace(" Sıfır", "");
                    }
                }
                paiesstr += " Kuruş ";
            }
            amountstr += paiesstr;
            return amountstr;
        }

        private string NumberToStr(char nmbr, int length)
        {
            // length 1 gives the units word of a digit and length 2 its tens word; a tens digit 0,
            // and any character that is not a digit, give an empty string.
            string result = "";
            if (length == 1)
            {
                if (nmbr == '0')
                {
                    result = "Sıfır";
                }
                else if (nmbr == '1')
                {
                    result = "Bir";
                }
                else if (nmbr == '2')
                {
                    result = "İki";
                }
                else if (nmbr == '3')
                {
                    result = "Üç";
                }
                else if (nmbr == '4')
                {
                    result = "Dört";
                }
                else if (nmbr == '5')
                {
                    result = "Beş";
                }
                else if (nmbr == '6')
                {
                    result = "Altı";
                }
                else if (nmbr == '7')
                {
                    result = "Yedi";
                }
                else if (nmbr == '8')
                {
                    result = "Sekiz";
                }
                else if (nmbr == '9')
                {
                    result = "Dokuz";
                }
            }
            else if (length == 2)
            {
                if (nmbr == '0')
                {
                    result = "";
                }
                else if (nmbr == '1')
                {
                    result = "On";
                }
                else if (nmbr == '2')
                {
                    result = "Yirmi";
                }
                else if (nmbr == '3')
                {
                    result = "Otuz";
                }
                else if (nmbr == '4')
                {
                    result = "Kırk";
                }
                else if (nmbr == '5')
                {
                    result = "Elli";
                }
                else if (nmbr == '6')
                {
                    result = "Atmış";
                }
                else if (nmbr == '7')
                {
                    result = "Yetmiş";
                }
                else if (nmbr == '8')
                {
                    result = "Seksen";
                }
                else if (nmbr == '9')
                {
                    result = "Doksan";
                }
            }
            return result;
        }
        #endregion

        #region Validation
        private bool ControlPrdctCodeIsNumber(string pcode)
        {
            // True when the whole code parses as an Int32: "000042" passes, while "A12" and
            // numbers beyond the Int32 range fail.
            bool result = false;
            try
            {
                int pn = Convert.ToInt32(pcode);
                result = true;
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        private bool ControlDemoLimit()
        {
            // With IsDemoProg "1" in the resources, saving is allowed only while fewer than 20
            // sales exist; a null sales list allows it, and so does any other resource value.
            bool isdemoprog = Properties.Resources.IsDemoProg == "1" ? true : false;
            bool result = true;
            if (isdemoprog)
            {
                DataTable newdt = C1Sales_Provider.GetAllC1SalesList();
                if (newdt != null)
                {
                    if (newdt.Rows.Count < 20)
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                }
            }
            return result;
        }
        #endregion

        #region Authentication
        private void UserAuthentication()
        {
            // Reads the login name from the USER section of settings.ini, a single space when
            // missing, then sets the insert permission, preselects the user in cbePerson and
            // writes the user's full name to Sales/slsperson; an unknown user leaves is_ins false.
            IniFile settingini = new IniFile(System.Windows.Forms.Application.StartupPath + "\\settings.ini");
            string thisusrname = settingini.GetString("USER", "login", " ");
            C1Users usr = C1Users_Provider.GetC1UsersByUserName(thisusrname);
            if (usr != null)
            {
                is_ins = usr.IsInsert;

                cbePerson.EditValue = usr.ID;
                settingini.WriteString("Sales", "slsperson", usr.NameSurname);
            }
        }
        #endregion
    }
}
