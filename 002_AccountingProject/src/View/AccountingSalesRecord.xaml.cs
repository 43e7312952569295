/*
 * Runs a sales-entry screen. The user picks a customer, builds product lines in a grid, chooses a
 * payment method, and then either previews a printed voucher or saves the sale. The product lines
 * are kept in a persisted scratch table (C1dtGrid), not in memory. Every edit writes to that table
 * through C1dtGrid_Provider and reloads the whole table into gcSales, and after each change an
 * empty entry row is inserted again. Header fields are written to settings.ini as they change, so
 * UserControl_Loaded can restore an unfinished sale through ReadandLoadIniFile. Saving runs
 * InsertSales, which chains the sale, product links, cash, payment, installment and statement
 * records, all tied to the last inserted sales ID and the shared cshpayins string.
 */
using AccountingProject.Controls;
using AccountingProject.DataAccess;
using AccountingProject.Entity;
using AccountingProject.Facade;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.WindowsUI;
using ExtendedButton;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.TextFormatting;

namespace AccountingProject.View
{
    /// <summary>
    /// Interaction logic for AccountingSalesRecord.xaml
    /// </summary>
    public partial class AccountingSalesRecord : UserControl
    {
        /// <summary>
        /// Handle on settings.ini in the start-up folder, created in UserControl_Loaded. Every
        /// handler that writes a header field goes through it, so none of them may run before the
        /// control has loaded.
        /// </summary>
        IniFile myInfile;
        /// <summary>
        /// One-button message box. Each use creates a new instance and shows it modally, so the
        /// field only ever holds the most recent one.
        /// </summary>
        AccountingMsgBox accmsgbox = null;
        /// <summary>
        /// The selected customer's discount percentage, kept as text. InsertDT, UpdateDT,
        /// UpdateDTByPRDCTCODE and UpdateDTKDV parse it with Convert.ToDecimal. It starts at "0",
        /// so lines priced before a customer is chosen carry no customer discount.
        /// </summary>
        string cststrdisc = "0";
        /// <summary>
        /// DefaultDiscount setting, read once per load. When it equals "1", the customer percentage
        /// is applied to the product's PrdctGainAmount and the discount label shows an overall
        /// percentage. Any other value applies the percentage to PrdctAmount and leaves the label
        /// as it is.
        /// </summary>
        string isGainDisc = "";
        /// <summary>
        /// Two-line yes/no dialog. Throughout the file, ShowDialog().Value being true is taken as
        /// the user's confirmation.
        /// </summary>
        AccountingMsgBoxDR accmsgboxdr = null;
        /// <summary>
        /// While true, gridcmbbox_SelectionChanged ignores selection changes. It is raised before
        /// each reassignment of gcSales.ItemsSource and lowered afterwards, so that the in-cell
        /// combo boxes refilling during a rebind are not taken as a product choice.
        /// </summary>
        bool isproductcodeenter = false;//ürün kodu sadece enter bascaksın.
        /// <summary>
        /// Insert permission of the logged-in user, filled by UserAuthentication. btnSave_Click
        /// refuses to save while it is false, and it stays false when the stored user name has no
        /// matching user.
        /// </summary>
        bool is_ins = false;
        /// <summary>
        /// Second guard for gridcmbbox_SelectionChanged. It is raised while a row is being deleted
        /// and while the deletion notice is open, so that combo boxes in the rebound grid cannot
        /// add a product at that moment.
        /// </summary>
        bool cmbselectchangeeventisdelete = false;
        /// <summary>
        /// Link string of the form "customerID-salesID-cashID", built in InsertSales right after
        /// the sale row is inserted. The cash entry, payment, installment and statement records all
        /// store it so they can be traced back to one sale. It is empty until the first save in
        /// this control.
        /// </summary>
        string cshpayins = "";
        /// <summary>
        /// Builds only the XAML tree. Data loading waits for UserControl_Loaded, because it needs
        /// the host window and the settings file.
        /// </summary>
        public AccountingSalesRecord()
        {
            this.InitializeComponent();


        }

        /// <summary>
        /// Decides whether to resume or to start a fresh sale by inspecting the persisted scratch
        /// table. More than one row, or a single row with a nonzero PRDCTID, means products were
        /// left from an earlier session. Resuming keeps the table and restores the header from
        /// settings.ini; starting fresh wipes both the table and the header through ClearText.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // This is the same settings file from which UserAuthentication reads the logged-in
            // user name.
            myInfile = new IniFile(System.Windows.Forms.Application.StartupPath + "\\settings.ini");

            Window mainwindow = Window.GetWindow(this);
            // The key handler is attached to the whole window so that Backspace navigates back
            // from anywhere on the page. Unloaded detaches it again; otherwise the window would
            // keep calling into this control after navigating away.
            mainwindow.KeyDown += new KeyEventHandler(window_KeyDown);
            Unloaded += delegate { mainwindow.KeyDown -= window_KeyDown; };

            bool isrowex = false;
            // Read only here, so a change to the setting takes effect the next time the page
            // loads.
            isGainDisc = C1Settings_Provider.GetAllC1Settings().DefaultDiscount;
            DataTable dt = C1dtGrid_Provider.GetAllC1dtGrid();
            if (dt != null)
            {
                // Example: a table holding only the blank row starts fresh, while a table holding
                // a product row plus the blank row resumes.
                if (dt.Rows.Count > 1)
                {
                    isrowex = true;
                }
                else if (dt.Rows.Count == 1)
                {
                    // A single row with PRDCTID 0 is the empty entry row left by CreateDT, so it
                    // does not count as pending work.
                    int pid = Convert.ToInt32(dt.Rows[0]["PRDCTID"]);
                    if (pid != 0)
                    {
                        isrowex = true;
                    }
                }
            }
            // txtManuelDisc_EditValueChanged parses this box with Convert.ToDecimal, so it gets a
            // valid number before any restore step could reach that handler.
            txtttlamnt.Text = "0";

            if (isrowex)
            {
                // The lookup lists are filled before ReadandLoadIniFile, so the restored customer,
                // person, income type and payment index refer to items that already exist.
                UserAuthentication();
                LoadCustomer();
                LoadPersonel();
                LoadSalesPayment();
                LoadIncType();

                int count = dt.Rows.Count;
                // At its base height the grid holds nine rows. Each extra row adds 22 units to the
                // grid and to its container and moves the bottom panel down. Example: 12 rows give
                // 3 × 22 = 66 extra units.
                if (count > 9)
                {
                    gcSales.Height = gcSales.Height + (count - 9) * 22;
                    grdprdcts.Height = grdprdcts.Height + (count - 9) * 22;
                    // The bottom panel is placed 5 units above the container's lower edge.
                    double gridtop = grdprdcts.Margin.Top + grdprdcts.Height - 5;
                    grdBottom.Margin = new Thickness(0, gridtop, 0, -14);
                }

                // Runs after the lists are bound, so the saved combo texts and the payment index
                // can match existing items.
                ReadandLoadIniFile();
                // Keeps the grid combo handler muted after resuming.
                // view_IsKeyboardFocusWithinChanged lowers the flag once focus enters or leaves
                // the grid.
                isproductcodeenter = true;
                txtCustCode.Focus();
            }
            else
            {
                //clear text
                ClearText();

                //connect
                UserAuthentication();
                // ClearText has already written a blank state to settings.ini and rebuilt the
                // scratch table, so the lists are filled against an empty sale.
                LoadCustomer();
                LoadPersonel();
                LoadSalesPayment();
                LoadIncType();
                // ClearText also sets index 0, but on first load that happens before
                // LoadSalesPayment binds the list. Setting it again here selects the first sales
                // payment method now that items exist.
                cbePaymentMethod.SelectedIndex = 0;

                txtCustCode.Focus();
            }
        }

        /// <summary>
        /// Backspace goes back one page in the hosting DevExpress NavigationFrame. When no frame is
        /// found among the parents, the key is ignored.
        /// </summary>
        private void window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Back)
            {
                NavigationFrame navigationFrame = DevExpress.Xpf.Core.Native.LayoutHelper.FindParentObject<NavigationFrame>(this);
                if (navigationFrame != null)
                {
                    navigationFrame.GoBack();
                }
            }
        }
        /// <summary>
        /// Switching BackNavigationMode to Root before GoBack makes the frame return to its first
        /// page instead of the previous one.
        /// </summary>
        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            NavigationFrame navigationFrame = DevExpress.Xpf.Core.Native.LayoutHelper.FindParentObject<NavigationFrame>(this);
            if (navigationFrame != null)
            {
                navigationFrame.BackNavigationMode = BackNavigationMode.Root;
                navigationFrame.GoBack();
            }
        }

        /// <summary>
        /// Resolves a typed customer code. The code is left-padded to six digits, so "42" becomes
        /// "000042", and then looked up. A match writes "Title [ID]" into the combo and reuses
        /// cbeCustomers_SelectionChanged to fill the rest. No match clears the customer fields. An
        /// empty box is left alone. Enter in the box and the add-customer dialog also route through
        /// here.
        /// </summary>
        private void txtCustCode_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtCustCode.Text != "")
            {
                txtCustCode.Text = txtCustCode.Text.PadLeft(6, '0');

                C1Customers newcustomer = C1Customers_Provider.GetC1CustomersByCustCode(txtCustCode.Text.Trim());
                if (newcustomer != null)
                {
                    // The " [ID]" suffix is the format that cbeCustomers_SelectionChanged splits
                    // on and that LoadCustomer lists, so all three must stay in step.
                    cbeCustomers.Text = newcustomer.CustTitle + " [" + newcustomer.ID.ToString() + "]";
                    filteredcmbcustomerselectid = newcustomer.ID;
                    // Called directly with null arguments, because the handler reads only the
                    // combo text.
                    cbeCustomers_SelectionChanged(null, null);
                }
                else
                {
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

        /// <summary>
        /// ID of the chosen customer. InsertSales, its helpers and the print preview take CustID
        /// from here, not from the combo. It stays 0 until a customer is picked.
        /// </summary>
        int filteredcmbcustomerselectid = 0;
        /// <summary>
        /// Loads a customer from the combo text, which must contain "[ID]". Example: "Title [17]"
        /// splits on '[' into "Title " and "17]", and removing ']' leaves 17. The ID is stored and
        /// the address, tax fields and discount percentage are taken from the customer record.
        /// Every grid line is then repriced for that customer, because the discount depends on it.
        /// An empty combo text does nothing.
        /// </summary>
        private void cbeCustomers_SelectionChanged(Object sender, SelectionChangedEventArgs e)
        {
            if (cbeCustomers.Text != "")
            {
                string[] txtarray = cbeCustomers.Text.Split('[');
                string idstr = txtarray[1];
                idstr = idstr.Replace("]", "");
                int custid = Convert.ToInt32(idstr);
                filteredcmbcustomerselectid = custid;
                C1Customers customer = C1Customers_Provider.GetC1CustomersByID(custid);
                if (customer != null)
                {
                    txtCustCode.Text = customer.CustCode;
                    txtInvoiceAdress.Text = customer.CustAdress;
                    txtTaxNo.Text = customer.CustTaxNo;
                    txtTaxOffice.Text = customer.CustTaxOffice;
                    cststrdisc = customer.CustDiscount;
                    // Replaced by "0" because the repricing methods parse this text with
                    // Convert.ToDecimal.
                    if (cststrdisc == "")
                    {
                        cststrdisc = "0";
                    }
                }

                // Saving the ID lets ReadandLoadIniFile restore this customer if the page is left
                // mid-sale.
                myInfile.WriteInteger("Sales", "custid", custid);

                isproductcodeenter = true;
                // Index 1 of cmbKDV reprices every line with zero KDV. Any other index adds KDV at
                // each product's rate, the same choice cmbKDV_SelectionChanged makes.
                if (cmbKDV.SelectedIndex == 1)
                {
                    UpdateDTKDV(true);
                }
                else
                {
                    UpdateDTKDV(false);
                }
                // UpdateDTKDV lowers the flag after its own rebind, so it is raised again here.
                // The grid combo stays muted until focus next enters or leaves the grid.
                isproductcodeenter = true;
            }
        }

        /// <summary>
        /// Tab with text present selects index 0 of whatever the combo currently lists. That raises
        /// the selection handler, which loads that customer.
        /// </summary>
        private void cbeCustomers_KeyDown(object sender, KeyEventArgs e)
        {
            if (cbeCustomers.Text != "")
            {
                if (e.Key == Key.Tab)
                {
                    cbeCustomers.SelectedIndex = 0;
                }
            }
        }


        /// <summary>
        /// Opens the customer dialog. On OK, the customer list is reloaded so the new entry is
        /// present. The new code is put in txtCustCode and resolved through txtCustCode_LostFocus
        /// exactly as if it had been typed, and focus then moves on to the invoice number.
        /// </summary>
        private void btnAddCustomer_Click(object sender, RoutedEventArgs e)
        {
            CustomerInsert custins = new CustomerInsert();
            if (custins.ShowDialog().Value)
            {
                LoadCustomer();

                string cstcode = custins.cstcode;
                txtCustCode.Text = cstcode;
                txtCustCode_LostFocus(null, null);

                txtInvoiceNo.Focus();
            }
        }

        /// <summary>
        /// Deletes the focused grid line after confirmation. The cast requires a focused row whose
        /// DTID holds an int.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            accmsgboxdr = new AccountingMsgBoxDR("", "");
            if (accmsgboxdr.ShowDialog().Value)
            {
                int focuseddtid = (int)gcSales.GetFocusedRowCellValue("DTID");
                bool res = DeleteDT(focuseddtid);
                if (res)
                {
                    // Kept raised while the modal notice is open, so combo boxes in the freshly
                    // rebound grid cannot add a product during the dialog.
                    cmbselectchangeeventisdelete = true;
                    accmsgbox = new AccountingMsgBox("", "Eklenen Ürün Silindi.", "info");
                    accmsgbox.ShowDialog();
                    cmbselectchangeeventisdelete = false;
                }
            }
        }

        /// <summary>
        /// Central grid edit handler, also called directly by gridcmbbox_SelectionChanged with a
        /// synthetic event. A new PRDCTCODE is padded if it is numeric and then checked against the
        /// existing lines. If another line already holds that product, the user can merge it into
        /// that line or cancel. Otherwise the code fills the blank row through InsertDT or switches
        /// a filled row to another product through UpdateDTByPRDCTCODE. A new PRDCTCOUNT rescales
        /// the row's money columns, capped at stock unless the user accepts the shortfall.
        /// </summary>
        private void TableView_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            if (e.Column.FieldName == "PRDCTCODE")
            {
                // e.Value and e.OldValue are converted with ToString, so both must be non-null.
                // gridcmbbox_SelectionChanged passes "" as the old value.
                string prdctcode = e.Value.ToString();
                if (prdctcode != "")
                {
                    string oldprdctcode = e.OldValue.ToString();
                    bool isnumberprdctcode = ControlPrdctCodeIsNumber(prdctcode);
                    if (isnumberprdctcode)
                    {
                        // Only codes that parse as Int32 are padded: "123" becomes "000123", while
                        // "AB12" is kept as typed.
                        prdctcode = prdctcode.PadLeft(6, '0');
                    }
                    // ControlDT returns [DTID, count] of the first line holding this code with a
                    // real product, or [-1, -1] when there is none.
                    List<int> result = ControlDT(prdctcode);
                    if (result[0] != -1)
                    {
                        // Re-entering the code a row already holds changes nothing.
                        if (prdctcode != oldprdctcode)
                        {
                            accmsgboxdr = new AccountingMsgBoxDR("Bu Ürün Listeye Eklenmiş.", "Eklemek İstediğinize Emin Misiniz?");
                            if (accmsgboxdr.ShowDialog().Value)
                            {
                                // Merge: the existing line goes from count n to n+1 with its
                                // amounts scaled proportionally. The focused DTID is read
                                // afterwards, still before any rebind, so it is still the row the
                                // user was editing. That row is then removed and its amounts are
                                // subtracted from the totals.
                                UpdateDTCountCombobox(result);
                                int focuseddtid = (int)gcSales.GetFocusedRowCellValue("DTID");

                                DeleteDTCombobx(focuseddtid);
                                isproductcodeenter = true;
                                DataTable dt = C1dtGrid_Provider.GetAllC1dtGrid();
                                gcSales.ItemsSource = dt;
                                isproductcodeenter = false;
                            }
                            else
                            {
                                // Declined: reloading from the table discards the typed code and
                                // shows the row as stored.
                                isproductcodeenter = true;
                                DataTable dt = C1dtGrid_Provider.GetAllC1dtGrid();
                                gcSales.ItemsSource = dt;
                                isproductcodeenter = false;
                            }
                        }
                    }
                    else
                    {
                        // An empty old value marks the blank entry row, so the product is appended
                        // as a new line. A non-empty old value means a filled row is being
                        // switched to another product.
                        if (oldprdctcode == "")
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
                    // An emptied code cell only reloads the grid, which puts the stored code back.
                    // Rows are not removed by clearing their code.
                    isproductcodeenter = true;
                    DataTable dt = C1dtGrid_Provider.GetAllC1dtGrid();
                    gcSales.ItemsSource = dt;
                    isproductcodeenter = false;
                }
            }

            if (e.Column.FieldName == "PRDCTCOUNT")
            {
                int prdctcount = (int)e.Value;
                // A new count of 0 leaves the table unchanged.
                if (prdctcount != 0)
                {
                    int oldprdctcount = (int)e.OldValue;
                    if (oldprdctcount != 0)
                    {
                        // The row's ItemArray is read by position. Index 0 is used as DTID and
                        // index 1 as PRDCTID, so these calls depend on the column order of the
                        // scratch table.
                        DataRowView rowview = (DataRowView)gcSales.GetRow(e.RowHandle);
                        object[] objarray = rowview.Row.ItemArray;
                        // ControlProductStock returns the requested count when stock is greater
                        // than it, and the stock on hand otherwise. Example: stock 3 with 5 typed
                        // gives 3, so the warning appears. Stock 10 with 5 typed gives 5, so the
                        // count is applied without a prompt.
                        int protectstock = ControlProductStock((int)objarray[1], prdctcount);
                        if (protectstock < prdctcount)
                        {
                            accmsgboxdr = new AccountingMsgBoxDR("Stok Yetersiz! Bu Üründen " + protectstock.ToString() + " Adet", "Kalmıştır." + prdctcount.ToString() + " Adet Satış Yapılsın Mı?");
                            if (accmsgboxdr.ShowDialog().Value)
                            {
                                // Accepted: the line keeps the full typed count, scaled from the
                                // previous count.
                                UpdateDT((int)objarray[0], (int)e.OldValue, prdctcount);
                                isproductcodeenter = true;
                                DataTable dt = C1dtGrid_Provider.GetAllC1dtGrid();
                                gcSales.ItemsSource = dt;
                                isproductcodeenter = false;
                            }
                            else
                            {
                                // Declined: the count is cut to the stock on hand. Example: old
                                // count 2, typed 5, stock 3 scales the row's amounts by 3/2.
                                UpdateDT((int)objarray[0], (int)e.OldValue, protectstock);
                                isproductcodeenter = true;
                                DataTable dt = C1dtGrid_Provider.GetAllC1dtGrid();
                                gcSales.ItemsSource = dt;
                                isproductcodeenter = false;
                            }
                        }
                        else
                        {
                            UpdateDT((int)objarray[0], (int)e.OldValue, prdctcount);
                            isproductcodeenter = true;
                            DataTable dt = C1dtGrid_Provider.GetAllC1dtGrid();
                            gcSales.ItemsSource = dt;
                            isproductcodeenter = false;
                        }
                    }
                    else
                    {
                        // A zero old count marks the blank entry row. Entering a count there
                        // deletes the focused row and inserts a fresh empty one.
                        int focuseddtid = (int)gcSales.GetFocusedRowCellValue("DTID");
                        DeleteDTCombobx(focuseddtid);
                        isproductcodeenter = true;
                        DataTable dt = C1dtGrid_Provider.GetAllC1dtGrid();
                        gcSales.ItemsSource = dt;
                        isproductcodeenter = false;
                    }
                }
            }
        }

        /// <summary>
        /// Saving goes ahead only when UserAuthentication found the user and that user's IsInsert
        /// is true.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            if (is_ins)
            {
                InsertSales();
            }
            else
            {
                accmsgbox = new AccountingMsgBox("Ekleme Yetkiniz Yok!", "Lütfen Sistem Yöneticisine Haber Veriniz.", "info");
                accmsgbox.ShowDialog();
            }
        }

        /// <summary>
        /// Builds a print preview without saving anything. Each grid line with a product name
        /// becomes a row of preformatted strings. A C1Sales object is filled from the header boxes
        /// only to supply the report header, and this method never passes it to a provider.
        /// </summary>
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            // For cheque or voucher payment, a stored instrument number is required before
            // printing. Other methods pass straight through.
            if (CheckUserInputCekSenet())
            {
                DataTable dtnew = CreatePrintDT();

                DataTable dt = C1dtGrid_Provider.GetAllC1dtGrid();

                foreach (DataRow dr in dt.Rows)
                {
                    string prdctname = dr["PRDCTNAME"].ToString();
                    if (prdctname != "")
                    {
                        int count = (int)dr["PRDCTCOUNT"];
                        decimal amount = (decimal)dr["PRDCTAMONT"];
                        // The unit price is the line amount divided by the count. Example: amount
                        // 150 and count 3 give 50, printed with the current culture's separators.
                        // A zero count falls back to PRDCTAMONT2, which holds the unit price.
                        decimal tlamount = count != 0 ? amount / count : (decimal)dr["PRDCTAMONT2"];
                        string tlamountstr = tlamount.ToString("#,#.00");
                        decimal cntlamount = (decimal)dr["PRDCTTOTALAMONT"];
                        string cntlamountstr = cntlamount.ToString("#,#.00");
                        int pid = (int)dr["PRDCTID"];
                        // The product record supplies PrdctCodeNew, which the scratch table does
                        // not hold.
                        C1Products prdct = C1Products_Provider.GetC1ProductsByID(pid);
                        dtnew.Rows.Add(prdctname, count, tlamountstr, cntlamountstr, prdct.PrdctCode, prdct.PrdctCodeNew);
                    }
                }

                DataSet ds = new DataSet();
                ds.Tables.Add(dtnew);

                C1Sales newsale = new C1Sales();
                newsale.CustID = filteredcmbcustomerselectid;
                // Formatting the date as dd.MM.yyyy and parsing it back drops the time of day. The
                // parse relies on the current culture reading that pattern.
                newsale.SlsDate = Convert.ToDateTime(deDate.DateTime.ToString("dd.MM.yyyy"));
                string slsttl = txtAmount.Text.Trim();
                // Every amount box is parsed after replacing '.' with ','. The parse therefore
                // assumes a culture whose decimal separator is a comma, in which "12.5" is read as
                // 12,5.
                slsttl = slsttl.Replace('.', ',');
                newsale.SlsTTLAmount = Convert.ToDecimal(slsttl);
                string slsttlkdv = txtTotalKDV.Text.Trim();
                slsttlkdv = slsttlkdv.Replace('.', ',');
                newsale.SlsTTLKDV = Convert.ToDecimal(slsttlkdv);
                string slsttldisc = txtTotalDisc.Text.Trim();
                slsttldisc = slsttldisc.Replace('.', ',');
                newsale.SlsTTLDiscount = Convert.ToDecimal(slsttldisc);
                string slsttlgenel = txtTotalAmount.Text.Trim();
                slsttlgenel = slsttlgenel.Replace('.', ',');
                newsale.SlsTTLGeneralAmount = Convert.ToDecimal(slsttlgenel);

                if (txtManuelDisc.Text != "")
                {
                    string slsmanuel = txtManuelDisc.Text.Trim();
                    slsmanuel = slsmanuel.Replace('.', ',');
                    newsale.SlsManuelDiscount = Convert.ToDecimal(slsmanuel);
                }
                else
                {
                    newsale.SlsManuelDiscount = 0;
                }

                // The payment method is matched by substring. Methods containing "Hesap" carry a
                // cash down payment, while "Çek" and "Senet" carry the cheque or voucher number as
                // SlsChequebillID.
                if (cbePaymentMethod.Text.Contains("Hesap"))
                {
                    if (txtCash.Text != "")
                    {
                        string cash = txtCash.Text.Trim();
                        cash = cash.Replace('.', ',');
                        newsale.SlsCreditCashAmount = Convert.ToDecimal(cash);
                    }
                    else
                    {
                        newsale.SlsCreditCashAmount = 0;
                    }
                }
                else if (cbePaymentMethod.Text.Contains("Çek"))
                {
                    newsale.SlsChequebillID = Convert.ToInt32(txtchqno.Text);
                }
                else if (cbePaymentMethod.Text.Contains("Senet"))
                {
                    newsale.SlsChequebillID = Convert.ToInt32(this.txtvchno.Text);
                }

                newsale.SlsPayMethod = cbePaymentMethod.Text;
                newsale.SlsInvoiceNo = txtInvoiceNo.Text;
                newsale.SlsDetail = "Print butonuna basınca otomatik gelen mesajdır.Daha Kayıt Yapılmadı.";


                // Index 1 (no KDV) previews XRSalesVoucher. Any other index uses XRSalesPrint,
                // with the item table padded to a fixed row count.
                if (cmbKDV.SelectedIndex == 1)
                {
                    XRSalesVoucher xrsalesvoucher = new XRSalesVoucher(newsale);
                    xrsalesvoucher.DataSource = ds;
                    xrsalesvoucher.ShowPreview();
                }
                else
                {
                    // Blank rows are added until there are 32. Example: 5 product lines get 27
                    // empty rows. A table that already has 32 or more rows is left as it is.
                    while (dtnew.Rows.Count < 32)
                    {
                        dtnew.Rows.Add("", "", "", "","","");
                    }
                    XRSalesPrint xrsalesvoucher = new XRSalesPrint(newsale);
                    xrsalesvoucher.DataSource = ds;
                    xrsalesvoucher.ShowPreview();
                }
            }
        }

        /// <summary>
        /// Discards the whole sale after confirmation. The form and the scratch table are reset
        /// through ClearText, and then any cheque or voucher created for this sale is deleted from
        /// the database. The two numbers are captured first because ClearText empties their boxes.
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            accmsgboxdr = new AccountingMsgBoxDR("Girdiğiniz Tüm Veriler Silinecektir.", "Silmek İstediğinize Emin Misiniz?");
            if (accmsgboxdr.ShowDialog().Value)
            {
                string chqnostr = txtchqno.Text;
                string vchnostr = txtvchno.Text;
                ClearText();

                try
                {
                    // The stored cheque or voucher number is reset first. An empty number is
                    // skipped.
                    myInfile.WriteInteger("CV", "cvno", 0);
                    myInfile.WriteString("CV", "cvtype", "");
                    // An empty box means no instrument of that kind exists. A parse or delete
                    // failure jumps to the empty catch, so any deletion not yet reached is
                    // skipped.
                    if (chqnostr != "")
                    {
                        int cvno = Convert.ToInt32(chqnostr);
                        C1Cheque_Provider.DeleteC1Cheque(cvno);
                    }
                    if (vchnostr != "")
                    {
                        int vchno = Convert.ToInt32(vchnostr);
                        C1Voucher_Provider.DeleteC1Voucher(vchno);
                    }
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Lets the user pick an income type in a dialog. On OK, the list is cleared and reloaded,
        /// the chosen entry is selected and focused, and it is saved for resume.
        /// </summary>
        private void btnIncType_Click(object sender, RoutedEventArgs e)
        {
            SelectIncomeType slctiinctype = new SelectIncomeType();
            if (slctiinctype.ShowDialog().Value)
            {
                cbeIncType.ItemsSource = null;
                LoadIncType();
                cbeIncType.SelectedItem = slctiinctype.slctcat;
                cbeIncType.Focus();
                myInfile.WriteString("Sales", "slsinctype", slctiinctype.slctcat);
            }
        }

        #region datagridcombobox

        /// <summary>
        /// Each product combo box inside the grid fills itself when it loads. It gets all product
        /// names, with an empty first entry so that a row can show no product. The list is fetched
        /// again for every combo box that loads.
        /// </summary>
        private void gridcmbbox_Loaded(object sender, RoutedEventArgs e)
        {
            List<string> alldata = C1Products_Provider.GetAllC1ProductsList();
            alldata.Insert(0, "");

            ComboBox currencyCombo = sender as ComboBox;
            currencyCombo.ItemsSource = alldata;
        }

        /// <summary>
        /// Turns a product name picked in a grid combo box into a product code and feeds that code
        /// to TableView_CellValueChanged as if PRDCTCODE had been typed, with "" as the old value.
        /// Both guard flags must be false, so rebinding and deletions do not reach this point.
        /// </summary>
        private void gridcmbbox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!cmbselectchangeeventisdelete)
            {
                if (!isproductcodeenter)
                {
                    ComboBox currencyCombo = sender as ComboBox;
                    if (currencyCombo.SelectedItem != null)
                    {
                        // Any exception, including a name with no product record, is swallowed,
                        // and the selection then has no effect.
                        try
                        {
                            // The items are plain strings, so SelectedValue is the product name
                            // itself.
                            string slctval = currencyCombo.SelectedValue.ToString();
                            if (slctval != "")
                            {
                                string prdctcode = C1Products_Provider.GetC1ProductsByPrdctName(slctval).PrdctCode;
                                // The synthetic event targets the focused row of view, and its
                                // empty old value routes a product that is not yet listed to
                                // InsertDT.
                                CellValueChangedEventArgs newcellval = new CellValueChangedEventArgs(null, view, view.FocusedRowHandle, gcSales.Columns["PRDCTCODE"], prdctcode, "");
                                TableView_CellValueChanged(null, newcellval);
                            }
                            else
                            {
                                //slct seçmeden cıktıgı için value hatası mesaj gösterme
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Shows the inputs that suit the chosen payment method, matched by substring in this
        /// order. "Açık Hesap" and "Vadeli Hesap" show the credit panel, labelled for days or for
        /// an installment count. "Çek" shows the cheque button and "Senet" the voucher button, and
        /// anything else hides all three. The cash box is emptied on every change, and the index is
        /// saved for resume.
        /// </summary>
        private void cbePaymentMethod_SelectedIndexChanged(Object sender, RoutedEventArgs e)
        {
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
            txtCash.Text = "";
            txtCash.Clear();

            myInfile.WriteInteger("Sales", "slspaymethod", cbePaymentMethod.SelectedIndex);
        }

        private void cbeIncType_SelectionChanged(Object sender, SelectionChangedEventArgs e)
        {
            myInfile.WriteString("Sales", "slsinctype", cbeIncType.Text.Trim());
        }

        /// <summary>
        /// Saves the KDV choice as display text and reprices every grid line. ReadandLoadIniFile
        /// assigns the saved text back to cmbKDV.Text, so the strings written here must equal the
        /// item texts. Nothing happens while the combo text is empty.
        /// </summary>
        private void cmbKDV_SelectionChanged(Object sender, SelectionChangedEventArgs e)
        {
            if (cmbKDV.Text != "")
            {
                if (cmbKDV.SelectedIndex == 1)
                {
                    myInfile.WriteString("Sales", "slskdv", "Hesaplama");
                    UpdateDTKDV(true);
                }
                else
                {
                    myInfile.WriteString("Sales", "slskdv", "Hesapla");
                    UpdateDTKDV(false);
                }
            }
        }

        /// <summary>
        /// Tab with text present selects index 0 of the current income-type list.
        /// </summary>
        private void cbeIncType_KeyDown(object sender, KeyEventArgs e)
        {
            if (cbeIncType.Text != "")
            {
                if (e.Key == Key.Tab)
                {
                    cbeIncType.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Enter resolves the customer code at once, without waiting for focus to leave the box.
        /// </summary>
        private void txtCustCode_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key==Key.Return)
            {
                txtCustCode_LostFocus(null,null);
            }
        }

        /// <summary>
        /// Enter moves between the two editable cells: from code to count on the same row, and from
        /// count to code on the next row. Example: on row 2's count, Enter moves to row 3's code.
        /// The event is not marked handled, so the grid's own Enter handling runs as well.
        /// </summary>
        private void TableView_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Returns at once when the grid shows no rows.
                if (gcSales.VisibleRowCount == 0) return;
                int focusedrowhandle = view.FocusedRowHandle;

                if (gcSales.CurrentColumn == gcSales.Columns["PRDCTCODE"])
                {
                    gcSales.CurrentColumn = gcSales.Columns["PRDCTCOUNT"];
                    // The row handle is set again after changing the column, so focus stays on the
                    // same row.
                    view.FocusedRowHandle = focusedrowhandle;

                }
                else if (gcSales.CurrentColumn == gcSales.Columns["PRDCTCOUNT"])
                {
                    gcSales.CurrentColumn = gcSales.Columns["PRDCTCODE"];
                    view.FocusedRowHandle = focusedrowhandle + 1;
                }
            }
        }

        /// <summary>
        /// Saves the sale date as dd.MM.yyyy. If reading or formatting the editor's date throws,
        /// today's date is stored instead.
        /// </summary>
        private void deDate_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                myInfile.WriteString("Sales", "slsdate", deDate.DateTime.ToString("dd.MM.yyyy"));
            }
            catch (Exception)
            {
                myInfile.WriteString("Sales", "slsdate", DateTime.Now.ToString("dd.MM.yyyy"));
            }
        }

        /// <summary>
        /// Switching to cheque payment first deletes any voucher already created for this sale and
        /// clears its stored number, so a sale does not hold both kinds of instrument. The cheque
        /// dialog then opens with the current cheque number, or 0 when none is shown. On both OK
        /// and cancel, the number and amount the dialog reports are taken and stored under CV with
        /// type "çek".
        /// </summary>
        private void btnCheque_Click(object sender, RoutedEventArgs e)
        {
            #region 1.senet sil

            if (this.txtvchno.Text != "")
            {
                int cvno = Convert.ToInt32(txtvchno.Text);
                C1Voucher_Provider.DeleteC1Voucher(cvno);
                txtvchno.Text = "";
                //is ok null
                myInfile.WriteInteger("CV", "cvno", 0);
                myInfile.WriteString("CV", "cvtype", "");
            }

            #endregion

            #region 2.bu cekin bilgisini getir ve gonder
            int cheqid = 0;
            if (this.txtchqno.Text != "")
            {
                cheqid = Convert.ToInt32(txtchqno.Text);
            }
            #endregion

            ChequeInsert cheqins = new ChequeInsert(1, cheqid);
            if (cheqins.ShowDialog().Value)
            {
                int newcheqid = cheqins.cvno;
                // chqvchamnt later becomes the cash-entry, payment and statement amount for cheque
                // sales.
                chqvchamnt = cheqins.chqamnt;
                txtchqno.Text = newcheqid.ToString();
                myInfile.WriteInteger("CV", "cvno", newcheqid);
                myInfile.WriteString("CV", "cvtype", "çek");
            }
            else
            {
                int newcheqid = cheqins.cvno;
                chqvchamnt = cheqins.chqamnt;
                txtchqno.Text = newcheqid.ToString();
                myInfile.WriteInteger("CV", "cvno", newcheqid);
                myInfile.WriteString("CV", "cvtype", "çek");
            }
        }

        /// <summary>
        /// Mirror of btnCheque_Click for vouchers. Any cheque is deleted first, and then the
        /// voucher dialog's number and amount are stored with type "senet", whatever the dialog
        /// result.
        /// </summary>
        private void btnVoucher_Click(object sender, RoutedEventArgs e)
        {
            #region 1. cek sil,reset
            if (this.txtchqno.Text != "")
            {
                int cvno = Convert.ToInt32(txtchqno.Text);
                C1Cheque_Provider.DeleteC1Cheque(cvno);
                txtchqno.Text = "";
                //is ok null
                myInfile.WriteInteger("CV", "cvno", 0);
                myInfile.WriteString("CV", "cvtype", "");
            }
            #endregion

            #region 2.bu senedin bilgisini getir ve gonder
            int vchid = 0;
            if (this.txtvchno.Text != "")
            {
                vchid = Convert.ToInt32(txtvchno.Text);
            }
            #endregion

            VoucherInsert vchins = new VoucherInsert(1, vchid);
            if (vchins.ShowDialog().Value)
            {
                int newvchid = vchins.cvno;
                // For voucher sales this is the amount recorded by InsertCashEnter,
                // InsertAccPayment and InsertAccStatement.
                chqvchamnt = vchins.vchamnt;
                this.txtvchno.Text = newvchid.ToString();
                myInfile.WriteInteger("CV", "cvno", newvchid);
                myInfile.WriteString("CV", "cvtype", "senet");
            }
            else
            {
                int newvchid = vchins.cvno;
                chqvchamnt = vchins.vchamnt;
                this.txtvchno.Text = newvchid.ToString();
                myInfile.WriteInteger("CV", "cvno", newvchid);
                myInfile.WriteString("CV", "cvtype", "senet");
            }
        }

        /// <summary>
        /// Each of these focus and edit handlers saves one header field to the Sales section as
        /// soon as it changes. ReadandLoadIniFile reads the same keys back on resume.
        /// </summary>
        private void txtInvoiceNo_LostFocus(object sender, RoutedEventArgs e)
        {
            myInfile.WriteString("Sales", "slsinvoice", txtInvoiceNo.Text.Trim());
        }

        private void txtCreditDay_LostFocus(object sender, RoutedEventArgs e)
        {
            myInfile.WriteString("Sales", "slscreditday", txtCreditDay.Text.Trim());
        }

        private void txtCash_LostFocus(object sender, RoutedEventArgs e)
        {
            myInfile.WriteString("Sales", "slscash", txtCash.Text.Trim());
        }

        private void txtSlsDetail_LostFocus(object sender, RoutedEventArgs e)
        {
            myInfile.WriteString("Sales", "slsdetail", txtSlsDetail.Text.Trim());
        }

        private void cbePerson_LostFocus(object sender, RoutedEventArgs e)
        {
            myInfile.WriteString("Sales", "slsperson", cbePerson.Text.Trim());
        }

        /// <summary>
        /// The person is saved on edit as well as on focus loss, so a choice made without leaving
        /// the box is still kept.
        /// </summary>
        private void cbePerson_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            myInfile.WriteString("Sales", "slsperson", cbePerson.Text.Trim());
        }

        private void cbePaymentMethod_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // The index is also saved by the SelectedIndexChanged handler; resume reads it back
            // with GetInteger.
            myInfile.WriteInteger("Sales", "slspaymethod", cbePaymentMethod.SelectedIndex);
        }

        private void cbeIncType_LostFocus(object sender, RoutedEventArgs e)
        {
            myInfile.WriteString("Sales", "slsinctype", cbeIncType.Text.Trim());
        }

        /// <summary>
        /// Any focus change into or out of the grid re-enables gridcmbbox_SelectionChanged, which
        /// rebinds and loading had muted by raising isproductcodeenter.
        /// </summary>
        private void view_IsKeyboardFocusWithinChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            isproductcodeenter = false;
        }

        /// <summary>
        /// The manual discount is a fixed amount subtracted from the pre-discount total held in
        /// txtttlamnt. Example: txtttlamnt 1000 and a discount of "50.5" read as 50,5 show -50,5 in
        /// txtMDisc and a grand total of 949,5, and the amount is saved for resume. Non-numeric
        /// text makes Convert.ToDecimal throw.
        /// </summary>
        private void txtManuelDisc_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            if (txtManuelDisc.Text != "")
            {
                string manueldisc = txtManuelDisc.Text.Trim();
                manueldisc = manueldisc.Replace('.', ',');
                decimal manueldiscamount = Convert.ToDecimal(manueldisc);
                txtMDisc.Text = (0 - manueldiscamount).ToString();

                string ttlamunt = txtttlamnt.Text.Trim();
                ttlamunt = ttlamunt.Replace('.', ',');
                decimal ttlgenel = Convert.ToDecimal(ttlamunt);
                txtTotalAmount.Text = (ttlgenel - manueldiscamount).ToString();

                myInfile.WriteString("Sales", "slsmdisc", manueldiscamount.ToString());
            }
            else
            {
                // Clearing the box resets the display, the grand total and the saved discount.
                txtMDisc.Text = "0";
                txtTotalAmount.Text = txtttlamnt.Text;
                myInfile.WriteString("Sales", "slsmdisc", "0");
            }
        }

        #region function

        /// <summary>
        /// Restores the header of an unfinished sale from the Sales and CV sections of
        /// settings.ini. The manual discount comes first, then the customer by stored ID, then each
        /// box's saved text. The saved payment index decides which credit or instrument controls
        /// appear. Finally the attached cheque or voucher number and its amount are reloaded, so
        /// that InsertSales can record them.
        /// </summary>
        private void ReadandLoadIniFile()
        {
            int slsid = myInfile.GetInteger("Sales", "custid", 0);
            string slsinvoice = myInfile.GetString("Sales", "slsinvoice", "");
            string slsperson = myInfile.GetString("Sales", "slsperson", "");
            string slsinctype = myInfile.GetString("Sales", "slsinctype", "");
            string slsdate = myInfile.GetString("Sales", "slsdate", "");
            string slskdv = myInfile.GetString("Sales", "slskdv", "");
            int slspaymethod = myInfile.GetInteger("Sales", "slspaymethod", 0);
            string slscreditday = myInfile.GetString("Sales", "slscreditday", "");
            string slscash = myInfile.GetString("Sales", "slscash", "");
            string slsdetail = myInfile.GetString("Sales", "slsdetail", "");
            string slsmdisc = myInfile.GetString("Sales", "slsmdisc", "0");
            // Stored as text. A saved value of 0 clears the box and zeroes the display, and any
            // other value is written back into the box.
            decimal manueldisc = Convert.ToDecimal(slsmdisc);
            if (manueldisc != 0)
            {
                txtManuelDisc.Text = slsmdisc;
            }
            else
            {
                txtManuelDisc.Clear();
                txtMDisc.Text = "0";
            }

            // A stored ID of 0 means no customer was chosen. An ID with no matching customer
            // leaves the customer fields as they are.
            if (slsid != 0)
            {
                C1Customers customer = C1Customers_Provider.GetC1CustomersByID(slsid);
                if (customer != null)
                {
                    cbeCustomers.Text = customer.CustTitle + " [" + customer.ID.ToString() + "]";
                    txtCustCode.Text = customer.CustCode;
                    txtInvoiceAdress.Text = customer.CustAdress;
                    txtTaxNo.Text = customer.CustTaxNo;
                    txtTaxOffice.Text = customer.CustTaxOffice;
                    cststrdisc = customer.CustDiscount;
                }
            }

            txtInvoiceNo.Text = slsinvoice;
            cbePerson.Text = slsperson;
            cbeIncType.Text = slsinctype;
            deDate.Text = slsdate;
            cmbKDV.Text = slskdv;
            cbePaymentMethod.SelectedIndex = slspaymethod;
            // The indices follow the order of the list from LoadSalesPayment: 2 "Açık Hesap", 3
            // "Vadeli Hesap", 4 "Çek" and 5 "Senet", as the inline notes say. Only the two account
            // methods keep credit days and cash.
            if (slspaymethod == 2)
            {
                //payment method Açık Hesap
                txtCreditDay.Text = "";
                txtCreditDay.Text = slscreditday;
                txtblckCredit.Text = "Gün";
                txtCash.Text = slscash;
                spCredit.Visibility = Visibility.Visible;
            }
            else if (slspaymethod == 3)
            {
                //payment method Vadeli Hesap
                txtCreditDay.Text = "";
                txtCreditDay.Text = slscreditday;
                txtblckCredit.Text = "Vade Sayısı";
                txtCash.Text = slscash;
                spCredit.Visibility = Visibility.Visible;
            }
            else if (slspaymethod == 4)
            {
                //payment method Çek
                btnCheque.Visibility = Visibility.Visible;
                btnVoucher.Visibility = Visibility.Hidden;
                txtCreditDay.Text = "";
                txtCash.Text = "";
                txtCash.Clear();
                // For methods without a down payment, the emptied cash and credit-day values are
                // also written back, so a later resume does not bring them back.
                myInfile.WriteString("Sales", "slscash", txtCash.Text.Trim());

                myInfile.WriteString("Sales", "slscreditday", txtCreditDay.Text.Trim());
                spCredit.Visibility = Visibility.Hidden;
            }
            else if (slspaymethod == 5)
            {
                //payment method Senet
                btnCheque.Visibility = Visibility.Hidden;
                btnVoucher.Visibility = Visibility.Visible;
                txtCreditDay.Text = "";
                txtCash.Text = "";
                txtCash.Clear();
                myInfile.WriteString("Sales", "slscash", txtCash.Text.Trim());

                myInfile.WriteString("Sales", "slscreditday", txtCreditDay.Text.Trim());
                spCredit.Visibility = Visibility.Hidden;
            }
            else
            {
                txtCreditDay.Text = "";
                txtCash.Text = "";
                txtCash.Clear();
                myInfile.WriteString("Sales", "slscash", txtCash.Text.Trim());

                myInfile.WriteString("Sales", "slscreditday", txtCreditDay.Text.Trim());
                spCredit.Visibility = Visibility.Hidden;
            }

            txtSlsDetail.Text = slsdetail;


            try
            {
                // The CV section names the cheque or voucher attached to this sale, and its amount
                // is loaded into chqvchamnt. Any failure, such as a number with no matching
                // record, is swallowed and leaves chqvchamnt unchanged.
                int cvno = myInfile.GetInteger("CV", "cvno", 0);
                string cvtype = myInfile.GetString("CV", "cvtype", "");
                if (cvno != 0)
                {
                    if (cvtype == "çek")
                    {
                        txtchqno.Text = cvno.ToString();
                        C1Cheque cheq = C1Cheque_Provider.GetC1ChequeByID(cvno);
                        chqvchamnt = cheq.CVAmount;
                    }
                    else if (cvtype == "senet")
                    {
                        txtvchno.Text = cvno.ToString();
                        C1Voucher vhc = C1Voucher_Provider.GetC1VoucherByID(cvno);
                        chqvchamnt = vhc.CVAmount;
                    }
                }
            }
            catch
            {

            }
        }

        private void LoadPersonel()
        {
            // UserAuthentication selects the logged-in user in this combo by setting EditValue to
            // the user's ID.
            DataTable data = C1Users_Provider.AllC1Users();
            cbePerson.ItemsSource = data;
        }

        /// <summary>
        /// Fills the customer combo with "Title [ID]" strings. cbeCustomers_SelectionChanged parses
        /// the ID back as the text between the first '[' and the ']'.
        /// </summary>
        private void LoadCustomer()
        {
            // Editable, with built-in text search turned off, so typed text stays as typed instead
            // of jumping to a matching item.
            cbeCustomers.IsEditable = true;
            cbeCustomers.IsTextSearchEnabled = false;



            List<C1Customers> customerlist = C1Customers_Provider.GetAllC1CustomersList();
            List<string> customerlistforCmb = new List<string>();
            foreach (C1Customers cust in customerlist)
            {
                customerlistforCmb.Add(cust.CustTitle + " [" + cust.ID.ToString() + "]");
            }

            cbeCustomers.ItemsSource = customerlistforCmb;
        }

        private void LoadSalesPayment()
        {
            // Only payment methods registered for the "Satış" menu type are listed.
            DataTable data = C1SalesPayment_Provider.GetC1SalesPaymentByMenuType("Satış");
            cbePaymentMethod.ItemsSource = data;
        }

        private void LoadIncType()
        {
            // Editable with text search off, like the customer combo. CheckIncomeType expects
            // entries of the form "name-ID".
            cbeIncType.IsEditable = true;
            cbeIncType.IsTextSearchEnabled = false;

            List<string> data = C1IncomeType_Provider.GetAllC1IncomeTypeList();
            cbeIncType.ItemsSource = data;
        }

        /// <summary>
        /// Returns the screen to an empty sale. It zeroes the totals, sets today's date and KDV
        /// index 1, hides the credit panel, restores the base grid layout and clears the instrument
        /// numbers. It then overwrites every Sales and CV key in settings.ini with these blank
        /// values, so the next load starts fresh. CreateDT runs last and rebuilds the scratch
        /// table.
        /// </summary>
        private void ClearText()
        {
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
            cbePaymentMethod.SelectedIndex = 0;
            txtCustCode.Focus();
            deDate.Text = DateTime.Now.ToString("dd.MM.yyyy");
            // Index 1 is the no-KDV option, the same index cbeCustomers_SelectionChanged and
            // cmbKDV_SelectionChanged treat as zero KDV.
            cmbKDV.SelectedIndex = 1;
            txtAmount.Text = "0";
            txtTotalKDV.Text = "0";
            txtTotalDisc.Text = "0";
            txtTotalAmount.Text = "0";
            // Base layout for nine visible rows. UserControl_Loaded and InsertDT grow it from here
            // in steps of 22.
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

            myInfile.WriteInteger("CV", "cvno", 0);
            myInfile.WriteString("CV", "cvtype", "");
            txtchqno.Text = "";
            txtvchno.Text = "";

            //reset
            myInfile.WriteInteger("Sales", "custid", 0);
            // The values written are the just-cleared box contents. cbePerson is not cleared
            // above, so the person saved here stays the current one.
            myInfile.WriteString("Sales", "slsinvoice", txtInvoiceNo.Text.Trim());
            myInfile.WriteString("Sales", "slsperson", cbePerson.Text.Trim());
            myInfile.WriteString("Sales", "slsinctype", cbeIncType.Text.Trim());
            myInfile.WriteString("Sales", "slsdate", deDate.Text.Trim());
            myInfile.WriteString("Sales", "slskdv", cmbKDV.Text.Trim());
            myInfile.WriteInteger("Sales", "slspaymethod", 0);
            myInfile.WriteString("Sales", "slscreditday", txtCreditDay.Text.Trim());
            myInfile.WriteString("Sales", "slscash", txtCash.Text.Trim());
            myInfile.WriteString("Sales", "slsdetail", txtSlsDetail.Text.Trim());
            myInfile.WriteString("Sales", "slsmdisc", "0");

            // CreateDT removes every scratch row and inserts the single empty entry row.
            CreateDT();
        }

        /// <summary>
        /// Checks the header before saving and stops at the first problem, showing a warning and
        /// moving focus to that box. Customer code, customer combo, date and payment method must be
        /// non-empty. Credit days are required only when the method contains "Açık" or "Vade".
        /// Example: "Vadeli Hesap" with empty days gives a warning and false.
        /// </summary>
        private bool CheckUserInput()
        {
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

        /// <summary>
        /// For cheque or voucher methods, the matching number box must hold something other than ""
        /// or "0". Any other method passes. Every failing case sends focus to the customer code
        /// box.
        /// </summary>
        private bool CheckUserInputCekSenet()
        {
            if (cbePaymentMethod.Text.Contains("Çek"))
            {
                if (txtchqno.Text == "")
                {
                    accmsgbox = new AccountingMsgBox("", "Lütfen Çek Bilgirini Giriniz!", "warning");
                    accmsgbox.ShowDialog();
                    txtCustCode.Focus();
                    return false;
                }
                else if (txtchqno.Text == "0")
                {
                    accmsgbox = new AccountingMsgBox("", "Lütfen Çek Bilgirini Giriniz!", "warning");
                    accmsgbox.ShowDialog();
                    txtCustCode.Focus();
                    return false;
                }
                else
                {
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
                }
                else if (txtvchno.Text == "0")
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

        /// <summary>
        /// Reports whether the chosen income type has child types. The text is split on '-' and the
        /// second part is parsed, so "Name-12" asks for types whose upper ID is 12. Empty text, or
        /// an empty result list, returns false.
        /// </summary>
        private bool CheckIncomeType()
        {
            bool incex = false;
            if (cbeIncType.Text != "")
            {
                string txtcbeinc = cbeIncType.Text;
                string[] arrtxt = txtcbeinc.Split('-');
                int incid = Convert.ToInt32(arrtxt[1]);
                List<C1IncomeType> incantitem = C1IncomeType_Provider.GetC1IncomeTypeByIncUpperID(incid);
                if (incantitem != null)
                {
                    if (incantitem.Count > 0)
                    {
                        incex = true;
                    }
                    else
                    {
                        incex = false;
                    }
                }
            }
            return incex;
        }

        /// <summary>
        /// Amount of the cheque or voucher attached to this sale, set by the instrument dialogs or
        /// on resume. It is recorded as the cash, payment and statement amount for those methods.
        /// InsertAccPayment compares it with the grand total to decide whether the sale counts as
        /// paid.
        /// </summary>
        private decimal chqvchamnt = 0;
        /// <summary>
        /// Saves the sale in dependent steps, each gated by the one before. The order is: demo
        /// limit, header checks, instrument check, stock confirmation, the sales row, the cshpayins
        /// link, product links with stock decrements, the cash entry, payment, installment and
        /// statement rows, and finally settling the instrument. Later steps find the sale through
        /// GetC1SalesLastID, so no other sale may be inserted in between. If the product links or
        /// the cash entry fail, the sale is deleted and its stock restored.
        /// </summary>
        private void InsertSales()
        {
            if (ControlDemoLimit())
            {
                if (CheckUserInput())
                {
                    if (CheckUserInputCekSenet())
                    {
                        bool stockres = true;
                        // Returns the IDs of lines that need a stock confirmation. Each one is
                        // asked about separately, and a single refusal stops the save before
                        // anything is written.
                        List<int> checkproductstock = ControlProductStock();
                        if (checkproductstock.Count != 0)
                        {
                            foreach (int item in checkproductstock)
                            {
                                C1Products prdcts = C1Products_Provider.GetC1ProductsByID(item);
                                accmsgboxdr = new AccountingMsgBoxDR(prdcts.PrdctCode + " Kodlu Üründen " + prdcts.PrdctStock.ToString() + " Adet", "Kalmıştır. Satış İşlemi Yapılsın Mı?");
                                if (accmsgboxdr.ShowDialog().Value)
                                {
                                    stockres = true;
                                }
                                else
                                {
                                    stockres = false;
                                    break;
                                }
                            }
                        }

                        if (stockres)
                        {
                            #region insert sales
                            // Empty cash and manual-discount boxes become "0" so the parses below
                            // succeed. The change is visible on screen and is what later steps
                            // read.
                            if (txtCash.Text == "")
                            {
                                txtCash.Text = "0";
                            }
                            if (txtManuelDisc.Text == "")
                            {
                                txtManuelDisc.Text = "0";
                            }
                            C1Sales newsales = new C1Sales();
                            newsales.SlsRecDate = DateTime.Now;
                            newsales.CustID = filteredcmbcustomerselectid;
                            newsales.SlsDate = Convert.ToDateTime(deDate.DateTime.ToString("dd.MM.yyyy"));
                            newsales.SlsPayMethod = cbePaymentMethod.Text.Trim();

                            string slsttl = txtAmount.Text.Trim();
                            slsttl = slsttl.Replace('.', ',');
                            newsales.SlsTTLAmount = Convert.ToDecimal(slsttl);
                            string slsttlKDV = txtTotalKDV.Text.Trim();
                            slsttlKDV = slsttlKDV.Replace('.', ',');
                            newsales.SlsTTLKDV = Convert.ToDecimal(slsttlKDV);
                            string slsttlDiscnt = txtTotalDisc.Text.Trim();
                            slsttlDiscnt = slsttlDiscnt.Replace('.', ',');
                            newsales.SlsTTLDiscount = Convert.ToDecimal(slsttlDiscnt);
                            string slsttlGnrlamt = txtTotalAmount.Text.Trim();
                            slsttlGnrlamt = slsttlGnrlamt.Replace('.', ',');
                            newsales.SlsTTLGeneralAmount = Convert.ToDecimal(slsttlGnrlamt);

                            string slscash = txtCash.Text.Trim();
                            slscash = slscash.Replace('.', ',');
                            newsales.SlsCreditCashAmount = Convert.ToDecimal(slscash);

                            string slsmdisc = txtManuelDisc.Text.Trim();
                            slsmdisc = slsmdisc.Replace('.', ',');
                            newsales.SlsManuelDiscount = Convert.ToDecimal(slsmdisc);

                            // For cheque and voucher sales, the instrument number comes from
                            // settings.ini, where the dialogs stored it, rather than from the text
                            // boxes.
                            if (cbePaymentMethod.Text.Contains("Çek") || cbePaymentMethod.Text.Contains("Senet"))
                            {
                                int cvno = myInfile.GetInteger("CV", "cvno", 0);
                                newsales.SlsChequebillID = cvno;
                            }
                            else
                            {
                                newsales.SlsChequebillID = 0;
                            }

                            newsales.SlsInvoiceNo = txtInvoiceNo.Text;
                            newsales.SlsDetail = txtSlsDetail.Text.Trim();
                            newsales.SlsIncType = cbeIncType.Text.Trim();
                            newsales.SlsCashPaymentInstallment = "";
                            // Credit days set the due date counted from now and mark the sale
                            // unpaid ("0"). Example: 30 days give SlsCreditDate as now plus 30
                            // days. Without credit days the sale is marked paid ("1"), unless it
                            // is a cheque or voucher sale. Those stay "0" until InsertAccPayment
                            // finds that the instrument covers the total.
                            if (txtCreditDay.Text != "")
                            {
                                int creditday = Convert.ToInt32(txtCreditDay.Text.Trim());
                                newsales.SlsCreditDay = creditday;
                                newsales.SlsCreditDate = DateTime.Now.AddDays(creditday);
                                newsales.SlsCreditPayed = "0";
                            }
                            else
                            {
                                newsales.SlsCreditDay = 0;
                                newsales.SlsCreditDate = DateTime.Now;
                                newsales.SlsCreditPayed = "1";

                                if (cbePaymentMethod.Text.Contains("Çek") || cbePaymentMethod.Text.Contains("Senet"))
                                {
                                    newsales.SlsCreditPayed = "0";
                                }
                            }
                            newsales.SlsRecPerson = cbePerson.Text;

                            bool res = C1Sales_Provider.InsertC1Sales(newsales);

                            #endregion

                            if (res)
                            {
                                #region insert cashenter update cashpaymentinstallment

                                // The cash ID is read here, before InsertCashEnter adds its row.
                                int cashid = C1Cashiering_Provider.GetC1CashieringLastID();
                                int salesid = C1Sales_Provider.GetC1SalesLastID();
                                // Example: customer 17, sale 250 and cash ID 980 give
                                // "17-250-980", which is written back onto the sale.
                                cshpayins = filteredcmbcustomerselectid.ToString() + "-" + salesid.ToString() + "-" + cashid.ToString();
                                C1Sales_Provider.UpdateC1SalesSlsCashPaymentInstallment(salesid, cshpayins);
                                #endregion

                                #region sales/prdctrelation insert and update stock
                                // Fails when a link insert or a stock update fails, and also when
                                // the table holds no product rows.
                                bool slsprdctres = InsertSlsPrdctRelation();
                                if (slsprdctres)
                                {
                                    #region insert cashenter
                                    bool resc = InsertCashEnter();
                                    if (resc)
                                    {
                                        #region insert accpayment - insinstallment - accstatement
                                        // Run in this order, and each call reads the last sales ID
                                        // and cshpayins itself.
                                        InsertAccPayment();
                                        MakeAccInstallment();
                                        InsertAccStatement();

                                        #endregion

                                        #region set chq -vch
                                        int cvno = myInfile.GetInteger("CV", "cvno", 0);
                                        string cvtype = myInfile.GetString("CV", "cvtype", "");
                                        // The instrument is marked settled ("1") only after the
                                        // sale and its records are in place. A cvno of 0 skips
                                        // this step.
                                        if (cvno != 0)
                                        {
                                            if (cvtype == "çek")
                                            {
                                                C1Cheque cheq = C1Cheque_Provider.GetC1ChequeByID(cvno);
                                                cheq.ChqIsOk = "1";
                                                C1Cheque_Provider.UpdateC1Cheque(cheq);
                                            }
                                            else if (cvtype == "senet")
                                            {
                                                C1Voucher vch = C1Voucher_Provider.GetC1VoucherByID(cvno);
                                                vch.VchIsOk = "1";
                                                C1Voucher_Provider.UpdateC1Voucher(vch);
                                            }
                                        }
                                        #endregion

                                        AccountingMsgBoxPrint accmsgboxprint = new AccountingMsgBoxPrint("", "Satış Fişi Başarıyla Eklendi.",0);
                                        accmsgboxprint.ShowDialog();

                                        // Clearing also resets settings.ini, so the completed sale
                                        // is not resumed on the next load.
                                        ClearText();
                                    }
                                    else
                                    {
                                        // Rollback: the sale just inserted is found again as the
                                        // last ID and deleted. Its stock is restored before its
                                        // product links are removed, because
                                        // RollBackUpdateProductStock reads the quantities from
                                        // those links.
                                        int deleteslsid = C1Sales_Provider.GetC1SalesLastID();
                                        C1Sales_Provider.DelC1Sales(deleteslsid);
                                        RollBackUpdateProductStock(deleteslsid);
                                        C1SalesProductsRelation_Provider.DeleteC1SalesProductsRelationBySlsPrdctSID(deleteslsid);
                                        accmsgbox = new AccountingMsgBox("İşlem Yarım Kaldı.", "Satış Fişi Girilemedi.", "warning");
                                        accmsgbox.ShowDialog();
                                    }

                                    #endregion
                                }
                                else
                                {
                                    // Same rollback as above, taken when writing the product links
                                    // or updating stock failed.
                                    int deleteslsid = C1Sales_Provider.GetC1SalesLastID();
                                    C1Sales_Provider.DelC1Sales(deleteslsid);
                                    RollBackUpdateProductStock(deleteslsid);
                                    C1SalesProductsRelation_Provider.DeleteC1SalesProductsRelationBySlsPrdctSID(deleteslsid);
                                    accmsgbox = new AccountingMsgBox("İşlem Yarım Kaldı.", "Satış Fişi Girilemedi.", "warning");
                                    accmsgbox.ShowDialog();
                                }
                                #endregion
                            }
                            else
                            {
                                accmsgbox = new AccountingMsgBox("", "Satış Fişi Girilemedi!", "warning");
                                accmsgbox.ShowDialog();
                            }
                        }
                    }
                }
            }
            else
            {
                // Shown when ControlDemoLimit refuses; nothing is written.
                accmsgbox = new AccountingMsgBox("Demo Sürümü Limitine Ulaştınız!", "Artık Satış Fişi Giremezsiniz.", "warning");
                accmsgbox.ShowDialog();
            }
        }

        /// <summary>
        /// Empties the scratch table and inserts one row with every number 0 and an empty code and
        /// name. That row is the entry row, recognized elsewhere by PRDCTID 0. The grid is then
        /// bound to the fresh table.
        /// </summary>
        private void CreateDT()
        {
            C1dtGrid_Provider.DeleteAllC1dtGrid();
            C1dtGrid_Provider.InsertC1dtGrid(new C1dtGrid() { PRDCTAMONT = 0, PRDCTAMONT2 = 0, PRDCTCODE = "", PRDCTCOUNT = 0, PRDCTDISC = 0, PRDCTID = 0, PRDCTKDV = 0, PRDCTNAME = "", PRDCTTOTALAMONT = 0 });
            DataTable dt = C1dtGrid_Provider.GetAllC1dtGrid();
            gcSales.ItemsSource = dt;

            cmbselectchangeeventisdelete = false;
        }

        /// <summary>
        /// Every print column is a string, because values arrive preformatted for the report and
        /// padding rows hold empty strings.
        /// </summary>
        private DataTable CreatePrintDT()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("PRDCTDETAIL", typeof(string));
            dt.Columns.Add("PRDCTCOUNT", typeof(string));
            dt.Columns.Add("PRDCTAMONT", typeof(string));
            dt.Columns.Add("PRDCTTOTALAMONT", typeof(string));
            dt.Columns.Add("PRDCTCODE", typeof(string));
            dt.Columns.Add("PRDCTCODENEW", typeof(string));
            return dt;
        }

        /// <summary>
        /// Returns true in every case, so the grid-edit methods it gates always go ahead.
        /// </summary>
        private bool CheckUserInputDT()
        {
            return true;
        }

        /// <summary>
        /// Finds the first scratch row whose code equals prdctcode and whose PRDCTID is nonzero,
        /// and returns [DTID, PRDCTCOUNT]. [-1, -1] means none was found. The nonzero check stops
        /// the blank entry row from matching.
        /// </summary>
        private List<int> ControlDT(string prdctcode)
        {
            List<int> result = new List<int>();
            result.Add(-1);
            result.Add(-1);

            DataTable dt = C1dtGrid_Provider.GetAllC1dtGrid();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (dt.Rows[i]["PRDCTCODE"].ToString() == prdctcode)
                {
                    if ((int)dt.Rows[i]["PRDCTID"] != 0)
                    {
                        int dtid = (int)dt.Rows[i]["DTID"];
                        int count = (int)dt.Rows[i]["PRDCTCOUNT"];
                        result[0] = dtid;
                        result[1] = count;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Like ControlDT, but matches rows by product name. A row is found only if its code also
        /// equals the product's current code.
        /// </summary>
        private List<int> ControlDTPNAME(string prdctname)
        {
            List<int> result = new List<int>();
            result.Add(-1);
            result.Add(-1);

            C1Products prdct = C1Products_Provider.GetC1ProductsByPrdctName(prdctname);
            if (prdct != null)
            {
                string prdctcode = prdct.PrdctCode;
                DataTable dt = C1dtGrid_Provider.GetAllC1dtGrid();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    if (dt.Rows[i]["PRDCTNAME"].ToString() == prdctname)
                    {
                        if ((int)dt.Rows[i]["PRDCTID"] != 0)
                        {
                            if (dt.Rows[i]["PRDCTCODE"].ToString() == prdctcode)
                            {

                                int dtid = (int)dt.Rows[i]["DTID"];
                                int count = (int)dt.Rows[i]["PRDCTCOUNT"];
                                result[0] = dtid;
                                result[1] = count;
                                break;
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Caps a requested quantity at stock. It returns pcount when stock is strictly greater,
        /// and the stock itself otherwise. Example: stock 5 with request 5 gives 5, and stock 2
        /// with request 5 gives 2. A product ID of 0 or an unknown product gives 0.
        /// </summary>
        private int ControlProductStock(int pid, int pcount)
        {
            int countresult = 0;
            if (pid != 0)
            {
                C1Products pd = C1Products_Provider.GetC1ProductsByID(pid);
                if (pd != null)
                {
                    if (pd.PrdctStock > pcount)
                    {
                        countresult = pcount;
                    }
                    else
                    {
                        countresult = pd.PrdctStock;
                    }
                }
            }

            return countresult;
        }

        /// <summary>
        /// Collects the product IDs of scratch rows that InsertSales asks about before saving. The
        /// blank entry row, with product ID 0, is skipped.
        /// </summary>
        private List<int> ControlProductStock()
        {
            List<int> result = new List<int>();

            DataTable dt = C1dtGrid_Provider.GetAllC1dtGrid();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow drrow = dt.Rows[i];
                int pid = (int)drrow["PRDCTID"];
                if (pid != 0)
                {
                    int pcount = (int)dt.Rows[i]["PRDCTCOUNT"];
                    if (pcount == 1)
                    {
                        C1Products prdct = C1Products_Provider.GetC1ProductsByID(pid);
                        if (prdct.PrdctStock < pcount)
                        {
                            result.Add(prdct.ID);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Adds one unit of a product as a new scratch row. The discount is the customer percentage
        /// of PrdctGainAmount when isGainDisc is "1", and of PrdctAmount otherwise. With KDV index
        /// 0, KDV is charged on the discounted amount. Example: amount 100, base 100, customer 10%
        /// and rate 18 give disc 10, kdv 16,2 and total 106,2. Totals are then rebuilt from every
        /// row, and the grid grows once it holds more than nine rows.
        /// </summary>
        private void InsertDT(string prdctcode)
        {
            if (CheckUserInputDT())
            {
                // The two branches differ only in the base that the customer percentage applies
                // to.
                if (isGainDisc == "1")
                {
                    C1Products prdct = C1Products_Provider.GetC1ProductsByPrdctCode(prdctcode);
                    if (prdct != null)
                    {
                        decimal amount = prdct.PrdctAmount;
                        decimal kdv = 0;
                        int kdvrate = prdct.PrdctKdvRate;

                        decimal tdisc = prdct.PrdctGainAmount;
                        decimal cstdisc = Convert.ToDecimal(cststrdisc);
                        decimal disc = (tdisc * cstdisc) / 100;

                        decimal totalamount = 0;
                        if (cmbKDV.SelectedIndex == 0)
                        {
                            decimal computeamount = amount - disc;
                            kdv = (computeamount * kdvrate) / 100;
                            totalamount = (amount - disc) + kdv;
                        }
                        else
                        {
                            kdv = 0;
                            totalamount = (amount - disc);
                        }
                        // Discounts are stored as negative numbers, so amount + KDV + discount
                        // equals the line total and the summed discount column shows as a
                        // deduction.
                        disc = 0 - disc;
                        // Runs before the new line is inserted, and a fresh empty row is inserted
                        // after it, so the entry row ends up last.
                        C1dtGrid_Provider.DeleteC1dtGridByPIDandPCode();

                        C1dtGrid dtnew = new C1dtGrid();
                        dtnew.PRDCTAMONT = amount;
                        dtnew.PRDCTAMONT2 = amount;
                        dtnew.PRDCTCODE = prdct.PrdctCode;
                        dtnew.PRDCTCOUNT = 1;
                        dtnew.PRDCTDISC = disc;
                        dtnew.PRDCTID = prdct.ID;
                        dtnew.PRDCTKDV = kdv;
                        dtnew.PRDCTNAME = prdct.PrdctName;
                        dtnew.PRDCTTOTALAMONT = totalamount;

                        C1dtGrid_Provider.InsertC1dtGrid(dtnew);

                        cmbselectchangeeventisdelete = false;

                        C1dtGrid dtnew2 = new C1dtGrid();
                        dtnew2.PRDCTAMONT = 0;
                        dtnew2.PRDCTAMONT2 = 0;
                        dtnew2.PRDCTCODE = "";
                        dtnew2.PRDCTCOUNT = 0;
                        dtnew2.PRDCTDISC = 0;
                        dtnew2.PRDCTID = 0;
                        dtnew2.PRDCTKDV = 0;
                        dtnew2.PRDCTNAME = "";
                        dtnew2.PRDCTTOTALAMONT = 0;
                        C1dtGrid_Provider.InsertC1dtGrid(dtnew2);

                        // Totals are recomputed from every row here, not adjusted by a difference.
                        UpdateGeneralTotal();

                        cmbselectchangeeventisdelete = false;
                        //ekle

                        DataTable dt = C1dtGrid_Provider.GetAllC1dtGrid();
                        int count = dt.Rows.Count;
                        // Each insert past nine rows grows the grid and its container by one row
                        // height of 22 and moves the bottom panel.
                        if (count > 9)
                        {
                            gcSales.Height = gcSales.Height + 22;
                            grdprdcts.Height = grdprdcts.Height + 22;
                            double gridtop = grdprdcts.Margin.Top + grdprdcts.Height - 5;
                            grdBottom.Margin = new Thickness(0, gridtop, 0, -14);
                        }
                        gcSales.ItemsSource = dt;
                        isproductcodeenter = false;
                    }
                    else
                    {
                        // Unknown code: a message is shown and nothing in the table changes.
                        accmsgbox = new AccountingMsgBox("", "Ürün Kodu Hatalı!", "info");
                        accmsgbox.ShowDialog();
                    }
                }
                else
                {
                    C1Products prdct = C1Products_Provider.GetC1ProductsByPrdctCode(prdctcode);
                    if (prdct != null)
                    {
                        decimal amount = prdct.PrdctAmount;
                        decimal kdv = 0;
                        int kdvrate = prdct.PrdctKdvRate;

                        decimal tdisc = prdct.PrdctAmount;
                        decimal cstdisc = Convert.ToDecimal(cststrdisc);
                        decimal disc = (tdisc * cstdisc) / 100;

                        decimal totalamount = 0;
                        if (cmbKDV.SelectedIndex == 0)
                        {
                            decimal computeamount = amount - disc;
                            kdv = (computeamount * kdvrate) / 100;
                            totalamount = (amount - disc) + kdv;
                        }
                        else
                        {
                            kdv = 0;
                            totalamount = (amount - disc);
                        }
                        disc = 0 - disc;
                        C1dtGrid_Provider.DeleteC1dtGridByPIDandPCode();

                        C1dtGrid dtnew = new C1dtGrid();
                        dtnew.PRDCTAMONT = amount;
                        dtnew.PRDCTAMONT2 = amount;
                        dtnew.PRDCTCODE = prdct.PrdctCode;
                        dtnew.PRDCTCOUNT = 1;
                        dtnew.PRDCTDISC = disc;
                        dtnew.PRDCTID = prdct.ID;
                        dtnew.PRDCTKDV = kdv;
                        dtnew.PRDCTNAME = prdct.PrdctName;
                        dtnew.PRDCTTOTALAMONT = totalamount;

                        C1dtGrid_Provider.InsertC1dtGrid(dtnew);

                        cmbselectchangeeventisdelete = false;

                        C1dtGrid dtnew2 = new C1dtGrid();
                        dtnew2.PRDCTAMONT = 0;
                        dtnew2.PRDCTAMONT2 = 0;
                        dtnew2.PRDCTCODE = "";
                        dtnew2.PRDCTCOUNT = 0;
                        dtnew2.PRDCTDISC = 0;
                        dtnew2.PRDCTID = 0;
                        dtnew2.PRDCTKDV = 0;
                        dtnew2.PRDCTNAME = "";
                        dtnew2.PRDCTTOTALAMONT = 0;
                        C1dtGrid_Provider.InsertC1dtGrid(dtnew2);

                        UpdateGeneralTotal();

                        cmbselectchangeeventisdelete = false;
                        //ekle

                        DataTable dt = C1dtGrid_Provider.GetAllC1dtGrid();
                        int count = dt.Rows.Count;
                        if (count > 9)
                        {
                            gcSales.Height = gcSales.Height + 22;
                            grdprdcts.Height = grdprdcts.Height + 22;
                            double gridtop = grdprdcts.Margin.Top + grdprdcts.Height - 5;
                            grdBottom.Margin = new Thickness(0, gridtop, 0, -14);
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

        /// <summary>
        /// Switches the focused row to the product with this name and resets it to count 1, using
        /// the same discount and KDV rules as InsertDT. When the focused DTID is not found, the row
        /// is left alone, but the entry row is still refreshed and the totals rebuilt.
        /// </summary>
        private void UpdateDT(string pname)
        {
            if (CheckUserInputDT())
            {
                if (isGainDisc == "1")
                {
                    C1Products prdct = C1Products_Provider.GetC1ProductsByPrdctName(pname);
                    if (prdct != null)
                    {
                        decimal amount = prdct.PrdctAmount;
                        decimal kdv = 0;
                        int kdvrate = prdct.PrdctKdvRate;

                        decimal tdisc = prdct.PrdctGainAmount;
                        decimal cstdisc = Convert.ToDecimal(cststrdisc);
                        decimal disc = (tdisc * cstdisc) / 100;

                        decimal totalamount = 0;

                        if (cmbKDV.SelectedIndex == 0)
                        {
                            decimal computeamount = amount - disc;
                            kdv = (computeamount * kdvrate) / 100;
                            totalamount = (amount - disc) + kdv;
                        }
                        else
                        {
                            kdv = 0;
                            totalamount = (amount - disc);
                        }
                        disc = 0 - disc;

                        // The focused row is read before any rebind, so it is still the row being
                        // edited.
                        int focuseddtid = (int)gcSales.GetFocusedRowCellValue("DTID");
                        C1dtGrid dt = C1dtGrid_Provider.GetC1dtGridByDTID(focuseddtid);
                        if (dt != null)
                        {
                            dt.PRDCTAMONT = amount;
                            dt.PRDCTAMONT2 = amount;
                            dt.PRDCTCODE = prdct.PrdctCode;
                            dt.PRDCTCOUNT = 1;
                            dt.PRDCTDISC = disc;
                            dt.PRDCTID = prdct.ID;
                            dt.PRDCTKDV = kdv;
                            dt.PRDCTNAME = prdct.PrdctName;
                            dt.PRDCTTOTALAMONT = totalamount;

                            C1dtGrid_Provider.UpdateC1dtGrid(dt);
                        }


                        C1dtGrid_Provider.DeleteC1dtGridByPIDandPCode();

                        cmbselectchangeeventisdelete = false;

                        C1dtGrid dtnew2 = new C1dtGrid();
                        dtnew2.PRDCTAMONT = 0;
                        dtnew2.PRDCTAMONT2 = 0;
                        dtnew2.PRDCTCODE = "";
                        dtnew2.PRDCTCOUNT = 0;
                        dtnew2.PRDCTDISC = 0;
                        dtnew2.PRDCTID = 0;
                        dtnew2.PRDCTKDV = 0;
                        dtnew2.PRDCTNAME = "";
                        dtnew2.PRDCTTOTALAMONT = 0;
                        C1dtGrid_Provider.InsertC1dtGrid(dtnew2);

                        UpdateGeneralTotal();

                        cmbselectchangeeventisdelete = false;
                        DataTable dt2 = C1dtGrid_Provider.GetAllC1dtGrid();
                        gcSales.ItemsSource = dt2;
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
                    C1Products prdct = C1Products_Provider.GetC1ProductsByPrdctName(pname);
                    if (prdct != null)
                    {
                        decimal amount = prdct.PrdctAmount;
                        decimal kdv = 0;
                        int kdvrate = prdct.PrdctKdvRate;

                        decimal tdisc = prdct.PrdctAmount;
                        decimal cstdisc = Convert.ToDecimal(cststrdisc);
                        decimal disc = (tdisc * cstdisc) / 100;

                        decimal totalamount = 0;

                        if (cmbKDV.SelectedIndex == 0)
                        {
                            decimal computeamount = amount - disc;
                            kdv = (computeamount * kdvrate) / 100;
                            totalamount = (amount - disc) + kdv;
                        }
                        else
                        {
                            kdv = 0;
                            totalamount = (amount - disc);
                        }
                        disc = 0 - disc;

                        int focuseddtid = (int)gcSales.GetFocusedRowCellValue("DTID");
                        C1dtGrid dt = C1dtGrid_Provider.GetC1dtGridByDTID(focuseddtid);
                        if (dt != null)
                        {
                            dt.PRDCTAMONT = amount;
                            dt.PRDCTAMONT2 = amount;
                            dt.PRDCTCODE = prdct.PrdctCode;
                            dt.PRDCTCOUNT = 1;
                            dt.PRDCTDISC = disc;
                            dt.PRDCTID = prdct.ID;
                            dt.PRDCTKDV = kdv;
                            dt.PRDCTNAME = prdct.PrdctName;
                            dt.PRDCTTOTALAMONT = totalamount;

                            C1dtGrid_Provider.UpdateC1dtGrid(dt);
                        }


                        C1dtGrid_Provider.DeleteC1dtGridByPIDandPCode();

                        cmbselectchangeeventisdelete = false;

                        C1dtGrid dtnew2 = new C1dtGrid();
                        dtnew2.PRDCTAMONT = 0;
                        dtnew2.PRDCTAMONT2 = 0;
                        dtnew2.PRDCTCODE = "";
                        dtnew2.PRDCTCOUNT = 0;
                        dtnew2.PRDCTDISC = 0;
                        dtnew2.PRDCTID = 0;
                        dtnew2.PRDCTKDV = 0;
                        dtnew2.PRDCTNAME = "";
                        dtnew2.PRDCTTOTALAMONT = 0;
                        C1dtGrid_Provider.InsertC1dtGrid(dtnew2);

                        UpdateGeneralTotal();

                        cmbselectchangeeventisdelete = false;
                        DataTable dt2 = C1dtGrid_Provider.GetAllC1dtGrid();
                        gcSales.ItemsSource = dt2;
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

        /// <summary>
        /// Same as UpdateDT(string) but finds the product by code. TableView_CellValueChanged calls
        /// it when a filled row's code is changed to a product that is not yet listed.
        /// </summary>
        private void UpdateDTByPRDCTCODE(string prdctcode)
        {
            if (CheckUserInputDT())
            {
                if (isGainDisc == "1")
                {
                    C1Products prdct = C1Products_Provider.GetC1ProductsByPrdctCode(prdctcode);
                    if (prdct != null)
                    {
                        decimal amount = prdct.PrdctAmount;
                        decimal kdv = 0;
                        int kdvrate = prdct.PrdctKdvRate;

                        decimal tdisc = prdct.PrdctGainAmount;
                        decimal cstdisc = Convert.ToDecimal(cststrdisc);
                        decimal disc = (tdisc * cstdisc) / 100;

                        decimal totalamount = 0;

                        if (cmbKDV.SelectedIndex == 0)
                        {
                            decimal computeamount = amount - disc;
                            kdv = (computeamount * kdvrate) / 100;
                            totalamount = (amount - disc) + kdv;
                        }
                        else
                        {
                            kdv = 0;
                            totalamount = (amount - disc);
                        }
                        disc = 0 - disc;

                        // The row replaced is the one focused in the grid, whose code cell was
                        // just edited.
                        int focuseddtid = (int)gcSales.GetFocusedRowCellValue("DTID");
                        C1dtGrid dt = C1dtGrid_Provider.GetC1dtGridByDTID(focuseddtid);
                        if (dt != null)
                        {
                            dt.PRDCTAMONT = amount;
                            dt.PRDCTAMONT2 = amount;
                            dt.PRDCTCODE = prdct.PrdctCode;
                            dt.PRDCTCOUNT = 1;
                            dt.PRDCTDISC = disc;
                            dt.PRDCTID = prdct.ID;
                            dt.PRDCTKDV = kdv;
                            dt.PRDCTNAME = prdct.PrdctName;
                            dt.PRDCTTOTALAMONT = totalamount;

                            C1dtGrid_Provider.UpdateC1dtGrid(dt);
                        }


                        C1dtGrid_Provider.DeleteC1dtGridByPIDandPCode();

                        cmbselectchangeeventisdelete = false;

                        C1dtGrid dtnew2 = new C1dtGrid();
                        dtnew2.PRDCTAMONT = 0;
                        dtnew2.PRDCTAMONT2 = 0;
                        dtnew2.PRDCTCODE = "";
                        dtnew2.PRDCTCOUNT = 0;
                        dtnew2.PRDCTDISC = 0;
                        dtnew2.PRDCTID = 0;
                        dtnew2.PRDCTKDV = 0;
                        dtnew2.PRDCTNAME = "";
                        dtnew2.PRDCTTOTALAMONT = 0;
                        C1dtGrid_Provider.InsertC1dtGrid(dtnew2);

                        UpdateGeneralTotal();

                        cmbselectchangeeventisdelete = false;
                        DataTable dt2 = C1dtGrid_Provider.GetAllC1dtGrid();
                        gcSales.ItemsSource = dt2;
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
                    C1Products prdct = C1Products_Provider.GetC1ProductsByPrdctCode(prdctcode);
                    if (prdct != null)
                    {
                        decimal amount = prdct.PrdctAmount;
                        decimal kdv = 0;
                        int kdvrate = prdct.PrdctKdvRate;

                        decimal tdisc = prdct.PrdctAmount;
                        decimal cstdisc = Convert.ToDecimal(cststrdisc);
                        decimal disc = (tdisc * cstdisc) / 100;

                        decimal totalamount = 0;

                        if (cmbKDV.SelectedIndex == 0)
                        {
                            decimal computeamount = amount - disc;
                            kdv = (computeamount * kdvrate) / 100;
                            totalamount = (amount - disc) + kdv;
                        }
                        else
                        {
                            kdv = 0;
                            totalamount = (amount - disc);
                        }
                        disc = 0 - disc;

                        int focuseddtid = (int)gcSales.GetFocusedRowCellValue("DTID");
                        C1dtGrid dt = C1dtGrid_Provider.GetC1dtGridByDTID(focuseddtid);
                        if (dt != null)
                        {
                            dt.PRDCTAMONT = amount;
                            dt.PRDCTAMONT2 = amount;
                            dt.PRDCTCODE = prdct.PrdctCode;
                            dt.PRDCTCOUNT = 1;
                            dt.PRDCTDISC = disc;
                            dt.PRDCTID = prdct.ID;
                            dt.PRDCTKDV = kdv;
                            dt.PRDCTNAME = prdct.PrdctName;
                            dt.PRDCTTOTALAMONT = totalamount;

                            C1dtGrid_Provider.UpdateC1dtGrid(dt);
                        }


                        C1dtGrid_Provider.DeleteC1dtGridByPIDandPCode();

                        cmbselectchangeeventisdelete = false;

                        C1dtGrid dtnew2 = new C1dtGrid();
                        dtnew2.PRDCTAMONT = 0;
                        dtnew2.PRDCTAMONT2 = 0;
                        dtnew2.PRDCTCODE = "";
                        dtnew2.PRDCTCOUNT = 0;
                        dtnew2.PRDCTDISC = 0;
                        dtnew2.PRDCTID = 0;
                        dtnew2.PRDCTKDV = 0;
                        dtnew2.PRDCTNAME = "";
                        dtnew2.PRDCTTOTALAMONT = 0;
                        C1dtGrid_Provider.InsertC1dtGrid(dtnew2);

                        UpdateGeneralTotal();

                        cmbselectchangeeventisdelete = false;
                        DataTable dt2 = C1dtGrid_Provider.GetAllC1dtGrid();
                        gcSales.ItemsSource = dt2;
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

        /// <summary>
        /// Merge step for a duplicate product. Example: [DTID 7, count 2] becomes count 3, with its
        /// amounts scaled by 3/2 and the totals adjusted by the difference. The entry row is then
        /// refreshed through DeleteC1dtGridByPIDandPAmount and a new empty insert.
        /// </summary>
        private void UpdateDTCountCombobox(List<int> result)
        {
            if (CheckUserInputDT())
            {
                UpdateDT(result[0], result[1], result[1] + 1);
                C1dtGrid_Provider.DeleteC1dtGridByPIDandPAmount();
                C1dtGrid dtnew2 = new C1dtGrid();
                dtnew2.PRDCTAMONT = 0;
                dtnew2.PRDCTAMONT2 = 0;
                dtnew2.PRDCTCODE = "";
                dtnew2.PRDCTCOUNT = 0;
                dtnew2.PRDCTDISC = 0;
                dtnew2.PRDCTID = 0;
                dtnew2.PRDCTKDV = 0;
                dtnew2.PRDCTNAME = "";
                dtnew2.PRDCTTOTALAMONT = 0;
                C1dtGrid_Provider.InsertC1dtGrid(dtnew2);
            }
        }

        /// <summary>
        /// Removes one line. Its four amounts are first negated and passed to UpdateGeneralTotal as
        /// differences. The row is then deleted, a fresh empty row is inserted and the grid rebound
        /// with the delete guard raised. Returns the provider's delete result.
        /// </summary>
        private bool DeleteDT(int dtid)
        {
            //toplamlari güncelle-------------------------------------
            bool res = false;
            C1dtGrid dt = C1dtGrid_Provider.GetC1dtGridByDTID(dtid);
            decimal upamt = 0 - dt.PRDCTAMONT;
            decimal upkdv = 0 - dt.PRDCTKDV;
            decimal updisc = 0 - dt.PRDCTDISC;
            decimal uptotalamt = 0 - dt.PRDCTTOTALAMONT;

            UpdateGeneralTotal(upamt, upkdv, updisc, uptotalamt);
            //toplamlari güncelle-------------------------------------
            res = C1dtGrid_Provider.DeleteC1dtGrid(dtid);
            C1dtGrid_Provider.DeleteC1dtGridByPIDandPCode();
            C1dtGrid dtnew2 = new C1dtGrid();
            dtnew2.PRDCTAMONT = 0;
            dtnew2.PRDCTAMONT2 = 0;
            dtnew2.PRDCTCODE = "";
            dtnew2.PRDCTCOUNT = 0;
            dtnew2.PRDCTDISC = 0;
            dtnew2.PRDCTID = 0;
            dtnew2.PRDCTKDV = 0;
            dtnew2.PRDCTNAME = "";
            dtnew2.PRDCTTOTALAMONT = 0;
            C1dtGrid_Provider.InsertC1dtGrid(dtnew2);

            cmbselectchangeeventisdelete = true;

            DataTable resultdt = C1dtGrid_Provider.GetAllC1dtGrid();
            int count = resultdt.Rows.Count;
            // While more than nine rows remain, the grid shrinks by one row height per delete.
            if (count > 9)
            {
                gcSales.Height = gcSales.Height - 22;
                grdprdcts.Height = grdprdcts.Height - 22;
                double gridtop = grdprdcts.Margin.Top + grdprdcts.Height + 5;
                grdBottom.Margin = new Thickness(0, gridtop, 0, -14);
            }
            gcSales.ItemsSource = resultdt;

            cmbselectchangeeventisdelete = false;
            return res;
        }

        /// <summary>
        /// Like DeleteDT but quiet. It sets no flags and does not rebind, so the caller reloads the
        /// grid. A DTID with no row does nothing.
        /// </summary>
        private void DeleteDTCombobx(int dtid)
        {
            C1dtGrid dt = C1dtGrid_Provider.GetC1dtGridByDTID(dtid);
            if (dt != null)
            {
                decimal upamt = 0 - dt.PRDCTAMONT;
                decimal upkdv = 0 - dt.PRDCTKDV;
                decimal updisc = 0 - dt.PRDCTDISC;
                decimal uptotalamt = 0 - dt.PRDCTTOTALAMONT;

                UpdateGeneralTotal(upamt, upkdv, updisc, uptotalamt);

                C1dtGrid_Provider.DeleteC1dtGrid(dtid);
                C1dtGrid_Provider.DeleteC1dtGridByPIDandPCode();
                C1dtGrid dtnew2 = new C1dtGrid();
                dtnew2.PRDCTAMONT = 0;
                dtnew2.PRDCTAMONT2 = 0;
                dtnew2.PRDCTCODE = "";
                dtnew2.PRDCTCOUNT = 0;
                dtnew2.PRDCTDISC = 0;
                dtnew2.PRDCTID = 0;
                dtnew2.PRDCTKDV = 0;
                dtnew2.PRDCTNAME = "";
                dtnew2.PRDCTTOTALAMONT = 0;
                C1dtGrid_Provider.InsertC1dtGrid(dtnew2);
            }
        }

        /// <summary>
        /// Rescales a row to a new count by proportion, treating its stored amounts as belonging to
        /// oldcount units. Only the differences go to UpdateGeneralTotal. Example: count 2 with
        /// 200, kdv 36, disc -20, total 216 becomes, at count 3, 300, 54, -30, 324. The totals then
        /// rise by 100, 18, -10 and 108. oldcount must be nonzero.
        /// </summary>
        private void UpdateDT(int dtid, int oldcount, int newcount)
        {
            C1dtGrid dt = C1dtGrid_Provider.GetC1dtGridByDTID(dtid);
            if (dt != null)
            {
                decimal amount = dt.PRDCTAMONT;
                decimal kdv = dt.PRDCTKDV;
                decimal disc = dt.PRDCTDISC;
                decimal totalamount = dt.PRDCTTOTALAMONT;
                decimal newamount = amount * newcount / oldcount;
                decimal newkdv = kdv * newcount / oldcount;
                decimal newdisc = disc * newcount / oldcount;
                decimal newtotalamount = totalamount * newcount / oldcount;

                dt.PRDCTAMONT = newamount;
                dt.PRDCTAMONT2 = dt.PRDCTAMONT2;
                dt.PRDCTDISC = newdisc;
                dt.PRDCTKDV = newkdv;
                dt.PRDCTTOTALAMONT = newtotalamount;
                dt.PRDCTCOUNT = newcount;

                C1dtGrid_Provider.UpdateC1dtGrid(dt);

                decimal fnlamt = newamount - amount;
                decimal fnlkdv = newkdv - kdv;
                decimal fnldisc = newdisc - disc;
                decimal fnltotalamt = newtotalamount - totalamount;
                UpdateGeneralTotal(fnlamt, fnlkdv, fnldisc, fnltotalamt);
            }
        }

        /// <summary>
        /// Applies differences to the on-screen totals. The amount, KDV and discount boxes each get
        /// their difference added. The pre-manual total is rebuilt as old amount + old KDV + old
        /// discount plus the total difference. Example: boxes 200, 36, -20 with differences 100,
        /// 18, -10, 108 and a manual discount of 20 give 300, 54, -30, txtttlamnt 324 and a grand
        /// total of 304.
        /// </summary>
        private void UpdateGeneralTotal(decimal amount, decimal kdv, decimal disc, decimal totalamount)
        {
            //1
            string txttotalamount = txtAmount.Text.Trim();
            txttotalamount = txttotalamount.Replace('.', ',');
            decimal ttltotalamount = Convert.ToDecimal(txttotalamount);
            //2
            string txttotalKDV = txtTotalKDV.Text.Trim();
            txttotalKDV = txttotalKDV.Replace('.', ',');
            decimal ttltotalKDV = Convert.ToDecimal(txttotalKDV);
            //3
            string txttotalDisc = txtTotalDisc.Text.Trim();
            txttotalDisc = txttotalDisc.Replace('.', ',');
            decimal ttltotalDisc = Convert.ToDecimal(txttotalDisc);

            //Ara toplam hesaplama
            decimal ttlara = ttltotalamount + ttltotalKDV + ttltotalDisc;

            //Manuel ıskonto
            decimal ttlmnldisc = 0;
            if (txtManuelDisc.Text != "")
            {
                string txttotalmnldisc = txtManuelDisc.Text.Trim();
                txttotalmnldisc = txttotalmnldisc.Replace('.', ',');
                ttlmnldisc = Convert.ToDecimal(txttotalmnldisc);
            }

            //1
            decimal newamount = ttltotalamount + amount;
            txtAmount.Text = newamount.ToString();
            //2
            decimal newkdv = ttltotalKDV + kdv;
            txtTotalKDV.Text = newkdv.ToString();
            //3
            decimal newdisc = ttltotalDisc + disc;
            txtTotalDisc.Text = newdisc.ToString();

            // The three old boxes sum to the old net total because every line stores total =
            // amount + KDV + negative discount.
            decimal derkdvli = ttlara + totalamount;

            //ıskıntolu sonuc
            decimal newtotalamount = derkdvli - ttlmnldisc;
            txtTotalAmount.Text = newtotalamount.ToString();

            //topttl alanı
            txtttlamnt.Text = derkdvli.ToString();
            // With isGainDisc "1", the label shows the overall discount as a percent of the
            // amount. Example: -30 on 300 shows 10,00 or 10.00 depending on culture. An amount of
            // 0 makes the division throw, the empty catch absorbs it, and the label keeps its old
            // text.
            try
            {
                if (isGainDisc == "1")
                {
                    newdisc = 0 - newdisc;
                    decimal disccalculateres = newdisc * 100 / newamount;
                    string resultbefore = "";
                    if (disccalculateres != 0)
                    {
                        resultbefore = disccalculateres.ToString("#,#.00");
                    }
                    else
                    {
                        // The literal is needed because "#,#.00" formats zero as just the
                        // separator and two zeros, with no leading digit.
                        resultbefore = "0,00";
                    }
                    txtblckdisc.Text = "İskonto (% " + resultbefore + ")";
                }
                else
                {
                    //Boş kalsın.
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Rebuilds all totals from scratch by summing the four money columns over every scratch
        /// row; the empty entry row adds zeros. The grand total subtracts the manual discount, and
        /// txtttlamnt keeps the unreduced sum for txtManuelDisc_EditValueChanged.
        /// </summary>
        private void UpdateGeneralTotal()
        {
            decimal nwamount = 0;
            decimal nwkdv = 0;
            decimal nwdisc = 0;
            decimal nwtotalamount = 0;

            DataTable dt = C1dtGrid_Provider.GetAllC1dtGrid();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow datarow = dt.Rows[i];
                decimal amount = Convert.ToDecimal(datarow["PRDCTAMONT"]);
                decimal kdv = Convert.ToDecimal(datarow["PRDCTKDV"]);
                decimal disc = Convert.ToDecimal(datarow["PRDCTDISC"]);
                decimal totalamount = Convert.ToDecimal(datarow["PRDCTTOTALAMONT"]);

                nwamount = nwamount + amount;
                nwkdv = nwkdv + kdv;
                nwdisc = nwdisc + disc;
                nwtotalamount = nwtotalamount + totalamount;
            }

            decimal manueldisc = 0;
            if (txtManuelDisc.Text != "")
            {
                string txttotalmnldisc = txtManuelDisc.Text.Trim();
                txttotalmnldisc = txttotalmnldisc.Replace('.', ',');
                manueldisc = Convert.ToDecimal(txttotalmnldisc);
            }
            decimal finaltotalamount = nwtotalamount - manueldisc;

            txtAmount.Text = nwamount.ToString();
            txtTotalKDV.Text = nwkdv.ToString();
            txtTotalDisc.Text = nwdisc.ToString();
            txtTotalAmount.Text = finaltotalamount.ToString();
            txtttlamnt.Text = nwtotalamount.ToString();

            try
            {
                if (isGainDisc == "1")
                {
                    nwdisc = 0 - nwdisc;
                    // Example: summed discount -30 on amount 300 gives 10. A zero amount throws
                    // inside the try and leaves the label unchanged.
                    decimal disccalculateres = nwdisc * 100 / nwamount;
                    string resultbefore = "";
                    if (disccalculateres != 0)
                    {
                        resultbefore = disccalculateres.ToString("#,#.00");
                    }
                    else
                    {
                        resultbefore = "0,00";
                    }
                    txtblckdisc.Text = "İskonto (% " + resultbefore + ")";
                }
                else
                {
                    //Boş kalsın.
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// For each row with a nonzero PRDCTID, inserts a product link for the last sale and then
        /// lowers that product's stock by the row count. PRDCTAMONT2, the unit price, is stored as
        /// the link amount. The result reflects the last step performed. A failed link insert stops
        /// the loop, and a table with no product rows leaves res false, so InsertSales rolls the
        /// sale back.
        /// </summary>
        private bool InsertSlsPrdctRelation()
        {
            bool res = false;
            int salesid = C1Sales_Provider.GetC1SalesLastID();

            //dt
            DataTable dt = C1dtGrid_Provider.GetAllC1dtGrid();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                int pid = (int)dt.Rows[i]["PRDCTID"];
                int pcount = (int)dt.Rows[i]["PRDCTCOUNT"];
                if (pid != 0)
                {
                    res = C1SalesProductsRelation_Provider.InsertC1SalesProductsRelation(new C1SalesProductsRelation() { SlsPrdctSID = salesid, SlsPrdctPID = pid, SlsPrdctPCount = pcount, PRDCTAMONT = (decimal)dt.Rows[i]["PRDCTAMONT2"], PRDCTDISC = (decimal)dt.Rows[i]["PRDCTDISC"], PRDCTKDV = (decimal)dt.Rows[i]["PRDCTKDV"], PRDCTTOTALAMONT = (decimal)dt.Rows[i]["PRDCTTOTALAMONT"] });
                    if (res)
                    {
                        //update count
                        C1Products pr = C1Products_Provider.GetC1ProductsByID(pid);
                        if (pr != null)
                        {
                            pr.PrdctStock = pr.PrdctStock - pcount;
                            res = C1Products_Provider.UpdateC1Products(pr);
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Undoes the stock decrements of a sale by adding each linked quantity back to its
        /// product. Products that can no longer be found are skipped.
        /// </summary>
        private void RollBackUpdateProductStock(int delsalesid)
        {
            List<C1SalesProductsRelation> allslsprdctrelation = C1SalesProductsRelation_Provider.GetC1SalesProductsRelationBySlsPrdctSID(delsalesid);
            foreach (C1SalesProductsRelation slsprdctrelation in allslsprdctrelation)
            {
                int prdctid = slsprdctrelation.SlsPrdctPID;
                C1Products prdct = C1Products_Provider.GetC1ProductsByID(prdctid);
                if (prdct != null)
                {
                    prdct.PrdctStock = prdct.PrdctStock + slsprdctrelation.SlsPrdctPCount;
                    C1Products_Provider.UpdateC1Products(prdct);
                }
            }
        }

        /// <summary>
        /// Records money received at the time of sale. "Açık Hesap" and "Vadeli Hesap" record only
        /// a nonzero down payment from txtCash, and report success without inserting a row
        /// otherwise. Cheque and voucher sales record chqvchamnt. Any other method records the
        /// grand total under the pay type "Satış-" followed by the method text.
        /// </summary>
        private bool InsertCashEnter()
        {
            bool resc = false;
            //cash enter
            C1Cashiering newcash = new C1Cashiering();

            newcash.CashRecDate = DateTime.Now;
            newcash.CashCstCode = txtCustCode.Text;
            newcash.CashCstName = cbeCustomers.Text.Trim();
            newcash.CashInvoiceNo = txtInvoiceNo.Text;
            newcash.CashInvoiceDate = Convert.ToDateTime(deDate.DateTime.ToString("dd.MM.yyyy"));
            newcash.CashExpType = cbeIncType.Text;
            newcash.CashDetails = "Satış Fişinden Otomatik Girilmiştir.";
            newcash.CashPaymentInstallment = cshpayins;
            newcash.CashEnter = true;
            newcash.CashSalesBuy = true;
            if (cbePaymentMethod.Text.Contains("Açık Hesap"))
            {
                if (txtCash.Text != "")
                {
                    decimal cashamount = Convert.ToDecimal(txtCash.Text.Trim());
                    if (cashamount != 0)
                    {
                        newcash.CashPayType = "Satış-Peşinat";
                        string txtprrc = txtCash.Text.Trim();
                        txtprrc = txtprrc.Replace('.', ',');
                        newcash.CashAmount = Convert.ToDecimal(txtprrc);
                        resc = C1Cashiering_Provider.InsertC1Cashiering(newcash);
                    }
                    else
                    {
                        resc = true;
                    }
                }
                else
                {
                    resc = true;
                }
            }
            else if (cbePaymentMethod.Text.Contains("Vadeli Hesap"))
            {
                if (txtCash.Text != "")
                {
                    decimal cashamount = Convert.ToDecimal(txtCash.Text.Trim());
                    if (cashamount != 0)
                    {
                        newcash.CashPayType = "Satış-Peşinat";
                        string txtprrc = txtCash.Text.Trim();
                        txtprrc = txtprrc.Replace('.', ',');
                        newcash.CashAmount = Convert.ToDecimal(txtprrc);
                        resc = C1Cashiering_Provider.InsertC1Cashiering(newcash);
                    }
                    else
                    {
                        resc = true;
                    }
                }
                else
                {
                    resc = true;
                }
            }
            else if (cbePaymentMethod.Text.Contains("Çek"))
            {
                newcash.CashPayType = "Satış-Çek";
                newcash.CashAmount = chqvchamnt;
                resc = C1Cashiering_Provider.InsertC1Cashiering(newcash);
            }
            else if (cbePaymentMethod.Text.Contains("Senet"))
            {
                newcash.CashPayType = "Satış-Senet";
                newcash.CashAmount = chqvchamnt;
                resc = C1Cashiering_Provider.InsertC1Cashiering(newcash);
            }
            else
            {
                newcash.CashPayType = "Satış-" + cbePaymentMethod.Text;
                string spndheren = txtTotalAmount.Text.Trim();
                spndheren = spndheren.Replace('.', ',');
                newcash.CashAmount = Convert.ToDecimal(spndheren);
                resc = C1Cashiering_Provider.InsertC1Cashiering(newcash);
            }

            return resc;
        }

        /// <summary>
        /// Reprices every scratch row from the current product record, the customer discount and
        /// the KDV choice, keeping each row's count. Unit values are computed as in InsertDT and
        /// multiplied by the count, while PRDCTAMONT2 keeps the unit price. Example: count 3,
        /// amount 100, 10% and KDV 18 give 300, -30, 48,6 and 318,6. Rows with an empty code, such
        /// as the entry row, are skipped.
        /// </summary>
        private void UpdateDTKDV(bool kdv0)
        {
            if (isGainDisc == "1")
            {
                List<int> dtids = C1dtGrid_Provider.GetAllC1dtGridDTID();
                foreach (int dtid in dtids)
                {
                    int dtcid = dtid;
                    C1dtGrid dtgrid = C1dtGrid_Provider.GetC1dtGridByDTID(dtcid);
                    // PRDCTCODE
                    string prdctcode = dtgrid.PRDCTCODE;
                    if (prdctcode != "")
                    {
                        C1Products prdct = C1Products_Provider.GetC1ProductsByPrdctCode(prdctcode);
                        if (prdct != null)
                        {
                            int count = dtgrid.PRDCTCOUNT;
                            decimal amount = prdct.PrdctAmount;
                            decimal kdv = 0;
                            int kdvrate = prdct.PrdctKdvRate;

                            decimal tdisc = prdct.PrdctGainAmount;

                            // An empty customer discount is treated as "0" before parsing.
                            if (cststrdisc == "")
                            {
                                cststrdisc = "0";
                            }
                            decimal cstdisc = Convert.ToDecimal(cststrdisc);
                            decimal disc = (tdisc * cstdisc) / 100;
                            decimal totalamount = 0;

                            if (!kdv0)
                            {
                                decimal computeamount = amount - disc;
                                kdv = (computeamount * kdvrate) / 100;
                                totalamount = (amount - disc) + kdv;
                            }
                            else
                            {
                                kdv = 0;
                                totalamount = (amount - disc);
                            }
                            disc = 0 - disc;

                            decimal new_amount = amount * count;
                            decimal new_kdv = kdv * count;
                            decimal new_disc = disc * count;
                            decimal new_totalamount = totalamount * count;
                            dtgrid.PRDCTAMONT = new_amount;
                            dtgrid.PRDCTAMONT2 = amount;
                            dtgrid.PRDCTKDV = new_kdv;
                            dtgrid.PRDCTDISC = new_disc;
                            dtgrid.PRDCTTOTALAMONT = new_totalamount;
                            C1dtGrid_Provider.UpdateC1dtGrid(dtgrid);
                        }
                    }
                }

                // Totals are rebuilt after every row has been rewritten, and then the grid is
                // rebound with the combo handler muted.
                UpdateGeneralTotal();

                isproductcodeenter = true;
                DataTable dt = C1dtGrid_Provider.GetAllC1dtGrid();
                gcSales.ItemsSource = dt;
                isproductcodeenter = false;
            }
            else
            {
                List<int> dtids = C1dtGrid_Provider.GetAllC1dtGridDTID();
                foreach (int dtid in dtids)
                {
                    int dtcid = dtid;
                    C1dtGrid dtgrid = C1dtGrid_Provider.GetC1dtGridByDTID(dtcid);
                    // PRDCTCODE
                    string prdctcode = dtgrid.PRDCTCODE;
                    if (prdctcode != "")
                    {
                        C1Products prdct = C1Products_Provider.GetC1ProductsByPrdctCode(prdctcode);
                        if (prdct != null)
                        {
                            int count = dtgrid.PRDCTCOUNT;
                            decimal amount = prdct.PrdctAmount;
                            decimal kdv = 0;
                            int kdvrate = prdct.PrdctKdvRate;

                            decimal tdisc = prdct.PrdctAmount;

                            if (cststrdisc == "")
                            {
                                cststrdisc = "0";
                            }
                            decimal cstdisc = Convert.ToDecimal(cststrdisc);
                            decimal disc = (tdisc * cstdisc) / 100;
                            decimal totalamount = 0;
                            if (!kdv0)
                            {
                                decimal computeamount = amount - disc;
                                kdv = (computeamount * kdvrate) / 100;
                                totalamount = (amount - disc) + kdv;
                            }
                            else
                            {
                                kdv = 0;
                                totalamount = (amount - disc);
                            }
                            disc = 0 - disc;

                            decimal new_amount = amount * count;
                            decimal new_kdv = kdv * count;
                            decimal new_disc = disc * count;
                            decimal new_totalamount = totalamount * count;
                            dtgrid.PRDCTAMONT = new_amount;
                            dtgrid.PRDCTAMONT2 = amount;
                            dtgrid.PRDCTKDV = new_kdv;
                            dtgrid.PRDCTDISC = new_disc;
                            dtgrid.PRDCTTOTALAMONT = new_totalamount;
                            C1dtGrid_Provider.UpdateC1dtGrid(dtgrid);
                        }
                    }
                }

                UpdateGeneralTotal();

                isproductcodeenter = true;
                DataTable dt = C1dtGrid_Provider.GetAllC1dtGrid();
                gcSales.ItemsSource = dt;
                isproductcodeenter = false;
            }
        }

        /// <summary>
        /// Writes the sale's payment record with defaults of period "Peşinat", span 1 and a due
        /// date one month after the sale date. Account methods record the down payment and stay
        /// unpaid. Cheque and voucher sales record chqvchamnt with the instrument's due date. Any
        /// other method records the grand total. A fully covered sale then gets SlsCreditPayed "1".
        /// </summary>
        private void InsertAccPayment()
        {
            int salesid = C1Sales_Provider.GetC1SalesLastID();
            C1AccountingPayments accpayins = new C1AccountingPayments();

            accpayins.AccCustID = filteredcmbcustomerselectid;
            accpayins.AccInvoiceDate = Convert.ToDateTime(deDate.DateTime.ToString("dd.MM.yyyy"));
            accpayins.AccInvoiceNo = this.txtInvoiceNo.Text.Trim();
            string enterdatestr = deDate.DateTime.ToString("dd.MM.yyyy");
            // AddMonths clamps to the month's end, so a sale on 31.01 is due on the last day of
            // February.
            enterdatestr = Convert.ToDateTime(enterdatestr).AddMonths(1).ToString("dd.MM.yyyy");
            accpayins.AccPaymentDate = Convert.ToDateTime(enterdatestr);
            accpayins.AccPaymentDeleted = "0";
            accpayins.AccPaymentNote = "Satış fişinden otomatik girilmiştir.";
            accpayins.AccPaymentPeriod = "Peşinat";
            accpayins.AccPaymentSpan = 1;
            accpayins.AccRecDate = DateTime.Now;
            accpayins.AccSlsID = salesid;
            bool finalpayment = false;
            if (cbePaymentMethod.Text.Contains("Hesap"))
            {
                if (this.txtCash.Text != "")
                {
                    string cash = this.txtCash.Text.Trim();
                    cash = cash.Replace('.', ',');
                    accpayins.AccTotalAmount = Convert.ToDecimal(cash);
                }
                else
                {
                    accpayins.AccTotalAmount = 0;
                }

                if (cbePaymentMethod.Text.Contains("Açık"))
                {
                    // "Açık" sales are due after the credit days. Example: 15 days from 10.03
                    // gives 25.03.
                    int days = Convert.ToInt32(txtCreditDay.Text);
                    string datestr = deDate.DateTime.ToString("dd.MM.yyyy");
                    datestr = Convert.ToDateTime(datestr).AddDays(days).ToString("dd.MM.yyyy");
                    accpayins.AccPaymentDate = Convert.ToDateTime(datestr);
                }

                finalpayment = false;
            }
            else if (cbePaymentMethod.Text.Contains("Çek"))
            {
                accpayins.AccTotalAmount = chqvchamnt;

                int cvno = myInfile.GetInteger("CV", "cvno", 0);
                C1Cheque cheqtselecteditem = C1Cheque_Provider.GetC1ChequeByID(cvno);
                accpayins.AccPaymentDate = cheqtselecteditem.CVVadeTarih;
                string ttlamount = this.txtTotalAmount.Text.Trim();
                ttlamount = ttlamount.Replace('.', ',');
                decimal tlgenelamt = Convert.ToDecimal(ttlamount);
                // Example: a cheque of 500 against a total of 450 counts as paid, while 400
                // against 450 leaves the sale unpaid.
                if (chqvchamnt >= tlgenelamt)
                {
                    finalpayment = true;
                }
                else
                {
                    finalpayment = false;
                }
            }
            else if (cbePaymentMethod.Text.Contains("Senet"))
            {
                accpayins.AccTotalAmount = chqvchamnt;

                int cvno = myInfile.GetInteger("CV", "cvno", 0);
                C1Voucher vchselecteditem = C1Voucher_Provider.GetC1VoucherByID(cvno);
                accpayins.AccPaymentDate = vchselecteditem.CVVadeTarih;
                string ttlamount = this.txtTotalAmount.Text.Trim();
                ttlamount = ttlamount.Replace('.', ',');
                decimal tlgenelamt = Convert.ToDecimal(ttlamount);
                if (chqvchamnt >= tlgenelamt)
                {
                    finalpayment = true;
                }
                else
                {
                    finalpayment = false;
                }
            }
            else
            {
                string ttlamount = this.txtTotalAmount.Text.Trim();
                ttlamount = ttlamount.Replace('.', ',');
                accpayins.AccTotalAmount = Convert.ToDecimal(ttlamount);
                finalpayment = true;
            }

            accpayins.AccCashPaymentInstallment = cshpayins;
            bool res = C1AccountingPayments_Provider.InsertC1AccountingPayments(accpayins);
            if (res)
            {
                if (finalpayment)
                {
                    C1Sales_Provider.UpdateC1SalesSlsCreditPayed(salesid, "1");
                }
            }
        }

        /// <summary>
        /// Adds two rows to the customer's running statement. The first debits the grand total as a
        /// negative amount, and its balance is the customer's last balance minus that total. If it
        /// is inserted, a second row credits what was paid now and raises the balance by that
        /// amount. Example: last balance 100 and a cash sale of 450 give balances of -350 and then
        /// 100.
        /// </summary>
        private void InsertAccStatement()
        {
            int custid = filteredcmbcustomerselectid;
            decimal balaceamnt = C1AccountingStatement_Provider.GetC1AccountingStatementLastAccBalanceAmount(custid);
            C1AccountingStatement newitem = new C1AccountingStatement();
            if (newitem != null)
            {
                newitem.AccCustID = custid;
                DateTime now = DateTime.Now;
                newitem.AccRecDate = now;
                newitem.AccPaymentPeriod = "SATIŞ";
                string inpdate = deDate.DateTime.ToString("dd.MM.yyyy");
                // The statement date combines the sale's calendar day with the current time of
                // day, formatted as dd.MM.yyyy HH:mm:ss and parsed back.
                string inphour = now.Hour.ToString().PadLeft(2, '0');
                string inpmin = now.Minute.ToString().PadLeft(2, '0');
                string inpsc = now.Second.ToString().PadLeft(2, '0');
                inpdate += " " + inphour + ":" + inpmin + ":" + inpsc;
                newitem.AccPaymentDate = Convert.ToDateTime(inpdate);

                string totalamnt = this.txtTotalAmount.Text.Trim();
                totalamnt = totalamnt.Replace('.', ',');
                decimal txtttlamt = Convert.ToDecimal(totalamnt);
                newitem.AccAmount = 0 - txtttlamt;

                newitem.AccBalanceAmount = balaceamnt - txtttlamt;

                if (this.txtSlsDetail.Text.Trim() == "")
                {
                    // Without a detail text, the note is the amount formatted with "#,#.00 ₺"
                    // followed by a fixed suffix.
                    newitem.AccPaymentNote = txtttlamt.ToString("#,#.00 ₺") + " - SATIŞ";
                }
                else
                {
                    newitem.AccPaymentNote = this.txtSlsDetail.Text.Trim();
                }

                newitem.AccCashPaymentInstallment = cshpayins;
                newitem.AccSttExIncType = this.cbeIncType.Text;
                bool res = C1AccountingStatement_Provider.InsertC1AccountingStatement(newitem);
                if (res)
                {
                    #region if cbe nakit 
                    C1AccountingStatement newnakititem = new C1AccountingStatement();
                    newnakititem.AccCustID = custid;
                    newnakititem.AccRecDate = DateTime.Now;
                    newnakititem.AccPaymentPeriod = "NAKİT";
                    newnakititem.AccPaymentDate = Convert.ToDateTime(inpdate);
                    newnakititem.AccCashPaymentInstallment = cshpayins;
                    newnakititem.AccSttExIncType = this.cbeIncType.Text;
                    // Account methods credit the down payment, and a zero down payment adds no
                    // second row. txtCash is non-empty here because InsertSales replaced an empty
                    // box with "0".
                    if (cbePaymentMethod.Text.Contains("Hesap"))
                    {
                        newnakititem.AccPaymentPeriod = "PEŞİNAT";
                        string nakitamntstr = this.txtCash.Text.Trim();
                        nakitamntstr = nakitamntstr.Replace('.', ',');
                        decimal nakitamnt = Convert.ToDecimal(nakitamntstr);
                        if (nakitamnt != 0)
                        {
                            newnakititem.AccAmount = nakitamnt;
                            newnakititem.AccBalanceAmount = newitem.AccBalanceAmount + nakitamnt;
                            if (this.txtSlsDetail.Text.Trim() == "")
                            {
                                newnakititem.AccPaymentNote = nakitamnt.ToString("#,#.00 ₺") + " - NAKİT";
                            }
                            else
                            {
                                newnakititem.AccPaymentNote = this.txtSlsDetail.Text.Trim();
                            }
                            C1AccountingStatement_Provider.InsertC1AccountingStatement(newnakititem);
                        }
                    }
                    else if (cbePaymentMethod.Text.Contains("Çek"))
                    {
                        newnakititem.AccPaymentPeriod = "Çek";
                        newnakititem.AccAmount = chqvchamnt;
                        newnakititem.AccBalanceAmount = newitem.AccBalanceAmount + chqvchamnt;
                        if (this.txtSlsDetail.Text.Trim() == "")
                        {
                            // The cheque row credits chqvchamnt, but its default note shows the
                            // sale total.
                            newnakititem.AccPaymentNote = txtttlamt.ToString("#,#.00 ₺") + " - ÇEK(ÖDENMEDİ)";
                        }
                        else
                        {
                            newnakititem.AccPaymentNote = this.txtSlsDetail.Text.Trim();
                        }
                        C1AccountingStatement_Provider.InsertC1AccountingStatement(newnakititem);
                    }
                    else if (cbePaymentMethod.Text.Contains("Senet"))
                    {
                        newnakititem.AccPaymentPeriod = "Senet";
                        newnakititem.AccAmount = chqvchamnt;
                        newnakititem.AccBalanceAmount = newitem.AccBalanceAmount + chqvchamnt;
                        if (this.txtSlsDetail.Text.Trim() == "")
                        {
                            newnakititem.AccPaymentNote = txtttlamt.ToString("#,#.00 ₺") + " - SENET(ÖDENMEDİ)";
                        }
                        else
                        {
                            newnakititem.AccPaymentNote = this.txtSlsDetail.Text.Trim();
                        }
                        C1AccountingStatement_Provider.InsertC1AccountingStatement(newnakititem);
                    }
                    else
                    {
                        newnakititem.AccAmount = txtttlamt;
                        newnakititem.AccBalanceAmount = newitem.AccBalanceAmount + txtttlamt;
                        if (this.txtSlsDetail.Text.Trim() == "")
                        {
                            newnakititem.AccPaymentNote = txtttlamt.ToString("#,#.00 ₺") + " - NAKİT";
                        }
                        else
                        {
                            newnakititem.AccPaymentNote = this.txtSlsDetail.Text.Trim();
                        }
                        C1AccountingStatement_Provider.InsertC1AccountingStatement(newnakititem);
                    }
                    #endregion
                }
            }
        }

        /// <summary>
        /// Builds the installment plan for the last sale. "Vadeli" splits the unpaid remainder,
        /// grand total minus down payment, into txtCreditDay installments with rounded amounts and
        /// a balancing last one. "Açık", "Çek" and "Senet" store the remainder as a single
        /// installment. Any other method stores a record with every count and amount at zero.
        /// "Vadeli" is tested first.
        /// </summary>
        private void MakeAccInstallment()
        {
            #region vadeliode cahs odeme hesaplıyoruz.
            if (this.cbePaymentMethod.Text.Contains("Vadeli"))
            {
                string ttlamount = this.txtTotalAmount.Text.Trim();
                ttlamount = ttlamount.Replace('.', ',');
                decimal genelttl = Convert.ToDecimal(ttlamount);
                string nakitamntstr = this.txtCash.Text.Trim();
                nakitamntstr = nakitamntstr.Replace('.', ',');
                decimal nakitamnt = Convert.ToDecimal(nakitamntstr);
                int vadesayisi = Convert.ToInt32(this.txtCreditDay.Text);
                decimal vadesiz = genelttl - nakitamnt;

                // Example: a remainder of 1000 over 3 gives 333,333…, which the text steps below
                // cut to 333,33.
                decimal vadelilertutari = vadesiz / vadesayisi;
                string vadelitutari = vadelilertutari.ToString();
                // The split relies on ToString producing ',' as the decimal separator. A whole
                // number such as 500 becomes "500,00" and one decimal "500,5" becomes "500,50".
                // Longer decimals are truncated, not rounded.
                if (vadelitutari.Contains(","))
                {
                    string[] numcount = vadelitutari.Split(',');
                    if (numcount[1].Length == 1)
                    {
                        vadelitutari = vadelitutari + "0";
                    }
                    else if (numcount[1].Length > 2)
                    {
                        vadelitutari = numcount[0] + ",";
                        string resttxt = numcount[1].Remove(2, numcount[1].Length - 2);
                        vadelitutari = vadelitutari + resttxt;
                    }
                }
                else
                {
                    vadelitutari = vadelitutari + ",00";
                }

                vadelilertutari = Convert.ToDecimal(vadelitutari);

                // The last four characters hold the units digit and the decimals, so "333,33"
                // yields "3,33". Below 5 the amount is rounded down to a multiple of ten (333,33
                // gives 330), and from 5 up it is rounded up (337,50 gives 340).
                string fintru = vadelitutari.Remove(0, vadelitutari.Length - 4);

                decimal fintrcmpr = Convert.ToDecimal(fintru);
                decimal vde = 0;
                if (fintrcmpr < 5)
                {
                    vde = vadelilertutari - fintrcmpr;
                }
                else
                {
                    vde = vadelilertutari - fintrcmpr + 10;
                }
                List<decimal> accinslist = new List<decimal>();
                accinslist.Add(vde);
                // The last installment absorbs the rounding. Example: 1000 − 330 × 2 = 340.
                decimal lastone = vadesiz - (vde * (vadesayisi - 1));

                accinslist.Add(lastone);
                InsertAccIns(accinslist, vadesayisi);
            }
            else if (this.cbePaymentMethod.Text.Contains("Açık"))
            {
                string ttlamount = this.txtTotalAmount.Text.Trim();
                ttlamount = ttlamount.Replace('.', ',');
                decimal genelttl = Convert.ToDecimal(ttlamount);
                string nakitamntstr = this.txtCash.Text.Trim();
                nakitamntstr = nakitamntstr.Replace('.', ',');
                decimal nakitamnt = Convert.ToDecimal(nakitamntstr);
                decimal vadesiz = genelttl - nakitamnt;

                List<decimal> accinslist = new List<decimal>();
                accinslist.Add(vadesiz);
                // With a single installment, the regular and the last amount are both the whole
                // remainder.
                accinslist.Add(vadesiz);
                InsertAccIns(accinslist, 1);
            }
            else if (this.cbePaymentMethod.Text.Contains("Çek"))
            {
                string ttlamount = this.txtTotalAmount.Text.Trim();
                ttlamount = ttlamount.Replace('.', ',');
                decimal genelttl = Convert.ToDecimal(ttlamount);
                decimal nakitamnt = chqvchamnt;
                decimal vadesiz = genelttl - nakitamnt;

                List<decimal> accinslist = new List<decimal>();
                accinslist.Add(vadesiz);
                accinslist.Add(vadesiz);
                InsertAccIns(accinslist, 1);
            }
            else if (this.cbePaymentMethod.Text.Contains("Senet"))
            {
                string ttlamount = this.txtTotalAmount.Text.Trim();
                ttlamount = ttlamount.Replace('.', ',');
                decimal genelttl = Convert.ToDecimal(ttlamount);
                decimal nakitamnt = chqvchamnt;
                decimal vadesiz = genelttl - nakitamnt;

                List<decimal> accinslist = new List<decimal>();
                accinslist.Add(vadesiz);
                accinslist.Add(vadesiz);
                InsertAccIns(accinslist, 1);
            }
            else
            {
                int salesid = C1Sales_Provider.GetC1SalesLastID();
                // Non-credit sales still get an installment row, with zero counts and amounts.
                C1AccountingInstallment_Provider.InsertC1AccountingInstallment(new C1AccountingInstallment() { AccCustID = filteredcmbcustomerselectid, AccSlsID = salesid, AccInsCount = 0, AccInsAmount = 0, AccInsAmountLast = 0, AccInsNextCount = 0, AccInsAmountNext = 0, AccInsCashPaymentInstallment = cshpayins });
            }
            #endregion
        }

        /// <summary>
        /// Stores the plan for the last sale. accinslist[0] is the regular installment and is also
        /// stored as the next amount due, accinslist[1] is the last installment, and the
        /// next-installment counter starts at 1.
        /// </summary>
        private void InsertAccIns(List<decimal> accinslist, int inscount)
        {
            int salesid = C1Sales_Provider.GetC1SalesLastID();
            C1AccountingInstallment_Provider.InsertC1AccountingInstallment(new C1AccountingInstallment() { AccCustID = filteredcmbcustomerselectid, AccSlsID = salesid, AccInsCount = inscount, AccInsAmount = accinslist[0], AccInsAmountLast = accinslist[1], AccInsNextCount = 1, AccInsAmountNext = accinslist[0], AccInsCashPaymentInstallment = cshpayins });
        }

        /// <summary>
        /// Brings the decimal part of a comma-decimal string to exactly two digits by padding or
        /// truncating. Example: "12,5" becomes "12,50" and "12,345" becomes "12,34". The input must
        /// contain a comma.
        /// </summary>
        private string FixAmount(string amount)
        {
            #region fixing decimal format

            string[] numcount = amount.Split(',');
            string firststr = numcount[1];

            if (firststr.Length == 1)
            {
                firststr = firststr + "0";
            }
            else if (firststr.Length > 2)
            {
                firststr = firststr.Remove(2, firststr.Length - 2);
            }

            #endregion

            string newamount = numcount[0] + "," + firststr;
            return newamount;
        }

        /// <summary>
        /// Spells the grand total in Turkish words, for integer parts of one to six digits. Each
        /// digit becomes a word through NumberToStr according to its place, and then fixed phrases
        /// are rewritten. " Lira " follows, and the cents in words with " Kuruş " when they are not
        /// "00". Example: "1250,00" becomes "Bin İki Yüz Elli Sıfır", then "Bin İki Yüz Elli Lira
        /// ".
        /// </summary>
        private string ConvertAmountStr()
        {
            string convertamnt = "";

            string ttlamt = txtTotalAmount.Text;
            ttlamt = ttlamt.Replace('.', ',');
            ttlamt = FixAmount(ttlamt);
            if (!ttlamt.Contains(','))
            {
                ttlamt = ttlamt + ",00";
            }

            string[] tmpstr = ttlamt.Split(',');
            ttlamt = tmpstr[0];
            char[] amountarray = ttlamt.ToCharArray();

            #region when enter
            // Two digits use the tens word followed by the units word. Example: "40" gives "Kırk
            // Sıfır", which the replacement reduces to "Kırk".
            if (ttlamt.Length == 1)
            {
                convertamnt = NumberToStr(amountarray[0], 1);
            }
            else if (ttlamt.Length == 2)
            {
                convertamnt = NumberToStr(amountarray[0], 2) + " " + NumberToStr(amountarray[1], 1);
                if (convertamnt.Contains(" Sıfır"))
                {
                    convertamnt = convertamnt.Replace(" Sıfır", "");
                }
            }
            else if (ttlamt.Length == 3)
            {
                // A leading 1 in the hundreds is written "Yüz" alone rather than "Bir Yüz".
                if (amountarray[0] == '1')
                {
                    convertamnt = "Yüz " + NumberToStr(amountarray[1], 2) + " " + NumberToStr(amountarray[2], 1);
                }
                else
                {
                    convertamnt = NumberToStr(amountarray[0], 1) + " Yüz " + NumberToStr(amountarray[1], 2) + " " + NumberToStr(amountarray[2], 1);
                }
                if (convertamnt.Contains(" Sıfır"))
                {
                    convertamnt = convertamnt.Replace(" Sıfır", "");
                }
            }
            else if (ttlamt.Length == 4)
            {
                // A leading 1 in the thousands is written "Bin" alone. The replacements then
                // remove a zero hundreds group and turn "Bin Bir Yüz" into "Bin Yüz".
                if (amountarray[0] == '1')
                {
                    convertamnt = "Bin " + NumberToStr(amountarray[1], 1) + " Yüz " + NumberToStr(amountarray[2], 2) + " " + NumberToStr(amountarray[3], 1);
                }
                else
                {
                    convertamnt = NumberToStr(amountarray[0], 1) + " Bin " + NumberToStr(amountarray[1], 1) + " Yüz " + NumberToStr(amountarray[2], 2) + " " + NumberToStr(amountarray[3], 1);
                }

                if (convertamnt.Contains("Bin Sıfır Yüz"))
                {
                    convertamnt = convertamnt.Replace("Bin Sıfır Yüz", "Bin");
                }
                if (convertamnt.Contains("Bin Bir Yüz"))
                {
                    convertamnt = convertamnt.Replace("Bin Bir Yüz", "Bin Yüz");
                }
                if (convertamnt.Contains(" Sıfır"))
                {
                    convertamnt = convertamnt.Replace(" Sıfır", "");
                }
            }
            else if (ttlamt.Length == 5)
            {
                convertamnt = NumberToStr(amountarray[0], 2) + " " + NumberToStr(amountarray[1], 1) + " Bin " + NumberToStr(amountarray[2], 1) + " Yüz " + NumberToStr(amountarray[3], 2) + " " + NumberToStr(amountarray[4], 1);
                if (convertamnt.Contains("Bin Sıfır Yüz"))
                {
                    convertamnt = convertamnt.Replace("Bin Sıfır Yüz", "Bin");
                }
                if (convertamnt.Contains("Bin Bir Yüz"))
                {
                    convertamnt = convertamnt.Replace("Bin Bir Yüz", "Bin Yüz");
                }
                if (convertamnt.Contains(" Sıfır"))
                {
                    convertamnt = convertamnt.Replace(" Sıfır", "");
                }
            }
            else if (ttlamt.Length == 6)
            {
                // Six digits combine the three-digit pattern for the thousands with the four-digit
                // pattern for the rest, and the same replacements are applied.
                if (amountarray[0] == '1')
                {
                    convertamnt = "Yüz " + NumberToStr(amountarray[1], 2) + " " + NumberToStr(amountarray[2], 1) + " Bin " + NumberToStr(amountarray[3], 1) + " Yüz " + NumberToStr(amountarray[4], 2) + " " + NumberToStr(amountarray[5], 1);
                }
                else
                {
                    convertamnt = NumberToStr(amountarray[0], 1) + " Yüz " + NumberToStr(amountarray[1], 2) + " " + NumberToStr(amountarray[2], 1) + " Bin " + NumberToStr(amountarray[3], 1) + " Yüz " + NumberToStr(amountarray[4], 2) + " " + NumberToStr(amountarray[5], 1);
                }
                if (convertamnt.Contains("Bin Sıfır Yüz"))
                {
                    convertamnt = convertamnt.Replace("Bin Sıfır Yüz", "Bin");
                }
                if (convertamnt.Contains("Bin Bir Yüz"))
                {
                    convertamnt = convertamnt.Replace("Bin Bir Yüz", "Bin Yüz");
                }
                if (convertamnt.Contains(" Sıfır"))
                {
                    convertamnt = convertamnt.Replace(" Sıfır", "");
                }
            }
            convertamnt = convertamnt + " Lira ";

            string cents = tmpstr[1];
            string centsres = "";
            // The cents are spelled only when they are not "00". Example: "50" gives "Elli Sıfır",
            // then "Elli", then "Elli Kuruş ".
            if (cents != "00")
            {
                if (cents.Length == 1)
                {
                    cents = cents + "0";
                }

                char[] centarray = cents.ToCharArray();

                if (cents.Length == 1)
                {
                    centsres = NumberToStr(centarray[0], 1);
                }
                else if (cents.Length == 2)
                {
                    centsres = NumberToStr(centarray[0], 2) + " " + NumberToStr(centarray[1], 1);
                    if (centsres.Contains(" Sıfır"))
                    {
                        centsres = centsres.Replace(" Sıfır", "");
                    }
                }
                centsres = centsres + " Kuruş ";
            }

            //kuruş varsa KuruS ekle
            convertamnt = convertamnt + centsres;

            #endregion


            return convertamnt;
        }

        /// <summary>
        /// Maps one digit character to a word. Length 1 gives the units word, with '0' as "Sıfır".
        /// Length 2 gives the tens word, where '0' gives an empty string so that no tens word
        /// appears. Any other character or length gives an empty string.
        /// </summary>
        private string NumberToStr(char nmbr, int length)
        {
            string cnvrt = "";
            if (length == 1)
            {
                switch (nmbr)
                {
                    case '0':
                        cnvrt = "Sıfır";
                        break;
                    case '1':
                        cnvrt = "Bir";
                        break;
                    case '2':
                        cnvrt = "İki";
                        break;
                    case '3':
                        cnvrt = "Üç";
                        break;
                    case '4':
                        cnvrt = "Dört";
                        break;
                    case '5':
                        cnvrt = "Beş";
                        break;
                    case '6':
                        cnvrt = "Altı";
                        break;
                    case '7':
                        cnvrt = "Yedi";
                        break;
                    case '8':
                        cnvrt = "Sekiz";
                        break;
                    case '9':
                        cnvrt = "Dokuz";
                        break;
                    default:
                        break;
                }
            }
            else if (length == 2)
            {
                switch (nmbr)
                {
                    case '0':
                        cnvrt = "";
                        break;
                    case '1':
                        cnvrt = "On";
                        break;
                    case '2':
                        cnvrt = "Yirmi";
                        break;
                    case '3':
                        cnvrt = "Otuz";
                        break;
                    case '4':
                        cnvrt = "Kırk";
                        break;
                    case '5':
                        cnvrt = "Elli";
                        break;
                    case '6':
                        cnvrt = "Atmış";
                        break;
                    case '7':
                        cnvrt = "Yetmiş";
                        break;
                    case '8':
                        cnvrt = "Seksen";
                        break;
                    case '9':
                        cnvrt = "Doksan";
                        break;
                    default:
                        break;
                }
            }

            return cnvrt;
        }

        /// <summary>
        /// Barkod okutuluyormu enter basıyormu oraya bak
        /// </summary>
        /// <param name="pcode"></param>
        /// <returns></returns>
        private bool ControlPrdctCodeIsNumber(string pcode)
        {
            // True when the code parses as Int32. A code with letters returns false, and so does a
            // numeric code too large for Int32, such as a 13-digit barcode;
            // TableView_CellValueChanged pads neither.
            bool res = false;
            try
            {
                int code = Convert.ToInt32(pcode);
                res = true;
            }
            catch (Exception)
            {
                res = false;
            }

            return res;
        }

        //Demo sürüm yöntemi
        private bool ControlDemoLimit()
        {
            // In builds whose IsDemoProg resource is "1", saving is allowed only while fewer than
            // 20 sales exist. Other builds, or a null sales table, allow it.
            bool res = true;
            bool isdemo = Properties.Resources.IsDemoProg == "1";
            if (isdemo)
            {
                DataTable dtsls = C1Sales_Provider.GetAllC1SalesList();
                if (dtsls != null)
                {
                    int limitrand = dtsls.Rows.Count;
                    if (limitrand < 20)
                    {
                        res = true;
                    }
                    else
                    {
                        res = false;
                    }
                }
            }
            return res;
        }

        private void UserAuthentication()
        {
            #region login user

            // Looks up the user named under USER/login. When found, it caches the insert
            // permission in is_ins, selects the user in cbePerson by ID and saves their name as
            // the sale's person. An unknown user leaves is_ins and the person box as they were.
            IniFile inifile = new IniFile(System.Windows.Forms.Application.StartupPath + "\\settings.ini");
            string username = inifile.GetString("USER", "login", " ");
            C1Users user = C1Users_Provider.GetC1UsersByUserName(username);
            if (user != null)
            {
                is_ins = user.IsInsert;
                cbePerson.EditValue = user.ID;
                inifile.WriteString("Sales", "slsperson", user.NameSurname);
            }

            #endregion
        }

        #endregion
    }
}
