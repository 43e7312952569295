/*
 * Records a purchase. The user picks a customer, builds product lines in a grid, chooses a payment
 * method and saves. The grid lines live in a staging table reached through C1dtGridBuy_Provider,
 * and nearly every form field is copied into the "Buying" section of settings.ini as it changes,
 * so the Loaded handler can restore an unfinished entry while the staging table still holds
 * product rows. Grid edits go through the lookup helpers ControlDT and ControlDTPNAME and then
 * through InsertDT, UpdateDT or UpdateDTCount; each rewrites staging rows, re-adds an all-zero
 * entry row and refreshes the totals. Saving runs InsertBuying, which writes the purchase header,
 * product relations with stock increases, a cashiering row and account statement rows in that
 * order, and undoes the header, stock and relations when a middle step fails. The flags
 * isproductcodeenter and cmbselectchangeeventisdelete are raised around grid reloads so the
 * in-grid product combo does not treat a rebind as a user choice.
 */
using AccountingProject.Entity;
using AccountingProject.Facade;
using DevExpress.Utils;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.WindowsUI;
using Microsoft.Win32;
using Smith.WPF.HtmlEditor;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AccountingProject.View
{
    /// <summary>
    /// Interaction logic for AccountingBuyingRecord.xaml
    /// </summary>
    public partial class AccountingBuyingRecord : UserControl
    {
        /// <summary>
        /// Opened in Loaded on settings.ini in the startup folder. Its "Buying" section holds the
        /// unfinished form values and the chosen cheque or voucher number, which ReadandLoadIniFile
        /// and InsertBuying read back. It must be assigned before ClearText or any handler that
        /// writes to it runs.
        /// </summary>
        AccountingProject.DataAccess.IniFile myInfile;
        AccountingMsgBox accmsgbox = null;
        /// <summary>
        /// Yes/no dialog shared by the handlers. Each handler goes ahead only when
        /// ShowDialog().Value is true.
        /// </summary>
        AccountingMsgBoxDR accmsgboxdr = null;
        /// <summary>
        /// Set to true just before the grid's ItemsSource is replaced and usually back to false
        /// after it, so gridcmbbox_SelectionChanged ignores selections raised by the rebind.
        /// view_IsKeyboardFocusWithinChanged also clears it. That releases it on paths that leave
        /// it set, such as Loaded or an unknown product code in InsertDT.
        /// </summary>
        bool isproductcodeenter = false;
        /// <summary>
        /// Filled from the logged-in user's IsInsert by UserAuthentication. It stays false when no
        /// user is found, and btnSave_Click then shows the no-permission message instead of saving.
        /// </summary>
        bool is_ins = false; //kullanıcı ekleme yetkisi
        /// <summary>
        /// Second guard for gridcmbbox_SelectionChanged. It is raised during row deletion, the grid
        /// reload that follows it and the dialog shown afterwards, so none of them starts a product
        /// add.
        /// </summary>
        bool cmbselectchangeeventisdelete = false;
        /// <summary>
        /// Link key in the form "customerId-buyingId-cashieringId", built in InsertBuying after the
        /// header insert. InsertCashExit and InsertAccStatement copy it onto their rows, so it must
        /// be set before they run.
        /// </summary>
        string cshpayins = "";
        /// <summary>
        /// Amount of the current cheque or voucher. It is taken from the ChequeInsert or
        /// VoucherInsert dialog, or reloaded from the stored number in ReadandLoadIniFile.
        /// InsertCashExit and InsertAccStatement use it as the paid amount for "Çek" and "Senet"
        /// payments.
        /// </summary>
        decimal chqvchamnt = 0;

        public AccountingBuyingRecord()
        {
            InitializeComponent();
        }
        #region Events
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            myInfile = new AccountingProject.DataAccess.IniFile(System.Windows.Forms.Application.StartupPath + "\\settings.ini");
            // The key handler is attached to the host window, which outlives this control, so it
            // is removed again on Unloaded. The lambda captures win so the same window is detached
            // even if the control has moved by then.
            Window win = Window.GetWindow(this);
            win.KeyDown += window_KeyDown;
            Unloaded += delegate { win.KeyDown -= window_KeyDown; };

            // A draft exists when the staging table has more than one row, or exactly one row with
            // a non-zero PRDCTID. A single row with PRDCTID 0 is only the empty entry row written
            // by CreateDT, so it counts as no draft, and so does a null table.
            bool isdtexist = false;
            System.Data.DataTable dtrows = C1dtGridBuy_Provider.GetAllC1dtGridBuy();

            if (dtrows != null)
            {
                if (dtrows.Rows.Count > 1)
                {
                    isdtexist = true;
                }
                else if (dtrows.Rows.Count == 1)
                {
                    int dtid = Convert.ToInt32(dtrows.Rows[0]["PRDCTID"]);
                    if (dtid != 0)
                        isdtexist = true;
                }
            }

            // Draft found: the customer, person, payment and expense lists are loaded before
            // ReadandLoadIniFile, so the restored customer ID and payment index point at items
            // that already exist.
            if (isdtexist)
            {
                UserAuthentication();
                LoadCustomer();
                LoadPersonel();
                LoadSalesPayment();
                LoadIncType();
                ReadandLoadIniFile();

                this.gcSales.ItemsSource = dtrows;

                // The second bind runs with isproductcodeenter raised, so the product combos in
                // the rows do not start adds while they take their values. The flag stays true
                // until keyboard focus moves into or out of the grid view.
                isproductcodeenter = true;
                this.gcSales.ItemsSource = dtrows;
                txtCustCode.Focus();

            }
            else
            {
                //Clear
                ClearText();

                //Load
                UserAuthentication();
                // In this branch ClearText runs before UserAuthentication, so the bygperson value
                // that ClearText wrote is replaced by the logged-in user's name.
                LoadCustomer();
                LoadPersonel();
                LoadSalesPayment();
                LoadIncType();
                // ClearText already set index 0 before the payment list existed, so it is set
                // again now that LoadSalesPayment has filled the list.
                cbePaymentMethod.SelectedIndex = 0;

                txtCustCode.Focus();
            }
        }
        /// <summary>
        /// Backspace anywhere in the window navigates back. This handler is attached to the window,
        /// not the control; text boxes handle Backspace themselves, so typing does not reach it.
        /// </summary>
        private void window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Back)
            {
                // The NavigationFrame is found by walking up from this control. When there is
                // none, the key press does nothing.
                var navigationFrame = LayoutHelper.FindParentObject<NavigationFrame>(this);
                if (navigationFrame != null)
                    navigationFrame.GoBack();
            }
        }
        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            var navigationFrame = LayoutHelper.FindParentObject<NavigationFrame>(this);
            if (navigationFrame != null)
            {
                // The home button forces PreviousScreen before going back, while window_KeyDown
                // goes back with whatever mode the frame already has.
                navigationFrame.BackNavigationMode = DevExpress.Xpf.WindowsUI.BackNavigationMode.PreviousScreen;
                navigationFrame.GoBack();
            }
        }
        private void txtCustCode_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtCustCode.Text != "")
            {
                // Non-empty codes are left-padded with zeros to six characters, so "42" becomes
                // "000042"; longer codes stay as typed.
                txtCustCode.Text = txtCustCode.Text.PadLeft(6, '0');
                AccountingProject.Entity.C1Customers cs = C1Customers_Provider.GetC1CustomersByCustCode(txtCustCode.Text.Trim());
                if (cs != null)
                {
                    // Setting EditValue raises cbeCustomers_EditValueChanged when the value
                    // changes. That handler fills the address and tax fields, stores custid and
                    // recalculates line KDV.
                    cbeCustomers.EditValue = cs.ID;
                }
                else
                {
                    // Unknown code: the customer name and the invoice fields are blanked, while
                    // the typed code stays in the box.
                    cbeCustomers.Text = "";
                    txtInvoiceAdress.Text = "";
                    txtTaxNo.Text = "";
                    txtTaxOffice.Text = "";
                }
            }
        }
        private void cbeCustomers_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            if (cbeCustomers.Text != "")
            {
                // EditValue is cast straight to int, so the customer list's value member must be
                // the integer ID. The handler does nothing while no customer name is shown.
                int id = (int)cbeCustomers.EditValue;

                AccountingProject.Entity.C1Customers cs = C1Customers_Provider.GetC1CustomersByID(id);
                if (cs != null)
                {
                    this.txtCustCode.Text = cs.CustCode;
                    txtInvoiceAdress.Text = cs.CustAdress;
                    txtTaxNo.Text = cs.CustTaxNo;
                    txtTaxOffice.Text = cs.CustTaxOffice;
                }

                // Stored so ReadandLoadIniFile can restore the customer. ClearText writes 0, which
                // means no customer to restore.
                myInfile.WriteInteger("Buying", "custid", id);

                // Line KDV is recalculated from current product prices whenever the customer
                // changes. cmbKDV index 1 means no KDV (UpdateDTKDV(true)); any other index adds
                // it.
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
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            accmsgboxdr = new AccountingMsgBoxDR("", "");
            if (accmsgboxdr.ShowDialog().Value)
            {
                // The row with grid focus is deleted; its DTID cell is cast to int.
                int dtid = (int)gcSales.GetFocusedRowCellValue("DTID");

                bool result = DeleteDT(dtid);

                if (result)
                {
                    // Raised while the info dialog is open, so a selection event fired during it
                    // is not taken as a product choice.
                    cmbselectchangeeventisdelete = true;
                    accmsgbox = new AccountingMsgBox("", "Eklenen Ürün Silindi.", "info");
                    accmsgbox.ShowDialog();
                    cmbselectchangeeventisdelete = false;
                }
            }
        }
        private void TableView_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            if (e.Column.FieldName == "PRDCTCODE")
            {
                var current = e.Value;
                string prdctcode = current.ToString();

                // Product-code cell: an empty new value does nothing. e.OldValue is turned into a
                // string for the comparisons below.
                if (prdctcode != "")
                {
                    string oldval = e.OldValue.ToString();
                    bool iscodenumber = ControlPrdctCodeIsNumber(prdctcode);
                    // Numeric codes are padded like customer codes, so "15" becomes "000015".
                    // Non-numeric codes are matched exactly as typed.
                    if (iscodenumber)
                    {
                        prdctcode = prdctcode.PadLeft(6, '0');
                    }

                    // ControlDT returns the DTID and count of the first product row with this
                    // code, or -1 and -1 when there is none.
                    List<int> result = ControlDT(prdctcode);

                    if (result[0] != -1)
                    {
                        // The same product is already on a row and the code actually changed. On
                        // confirm, that row's count rises by one and the row being edited is
                        // removed. In both branches the grid is rebound from the staging table,
                        // which shows the stored rows again without the typed code.
                        if (prdctcode != oldval)
                        {
                            accmsgboxdr = new AccountingMsgBoxDR("Bu Ürün Listeye Eklenmiş.", "Eklemek İstediğinize Emin Misiniz?");
                            if (accmsgboxdr.ShowDialog().Value)
                            {
                                UpdateDTCount(result);

                                //dt deki eklenen satırı sil
                                int dtid = (int)gcSales.GetFocusedRowCellValue("DTID");
                                DeleteDTCombobx(dtid);

                                isproductcodeenter = true;
                                System.Data.DataTable dt = AccountingProject.Facade.C1dtGridBuy_Provider.GetAllC1dtGridBuy();
                                this.gcSales.ItemsSource = dt;
                                isproductcodeenter = false;
                            }
                            else
                            {
                                isproductcodeenter = true;
                                System.Data.DataTable dt = AccountingProject.Facade.C1dtGridBuy_Provider.GetAllC1dtGridBuy();
                                this.gcSales.ItemsSource = dt;
                                isproductcodeenter = false;
                            }
                        }
                    }
                    else
                    {
                        // New product. If the old cell was empty, this was the blank entry row and
                        // a new line is inserted. Otherwise the focused row is replaced by the new
                        // product with count 1.
                        if (oldval == "")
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

            }
            if (e.Column.FieldName == "PRDCTCOUNT")
            {
                var current = e.Value;
                // Count cells are cast to int, so the column must hold int values. A new count of
                // 0 changes nothing.
                int prdctcount = (int)current;

                if (prdctcount != 0)
                {
                    int oldqty = (int)e.OldValue;
                    // Old count non-zero: the row is rescaled by UpdateDT. For example, amount 200
                    // at count 2 changed to 5 gives 200*5/2 = 500, and the 300 difference is added
                    // to the totals. The DTID is taken from ItemArray[0], so DTID has to be the
                    // first column of the row.
                    if (oldqty != 0)
                    {
                        var row = (System.Data.DataRowView)gcSales.GetRow(e.RowHandle);
                        var items = row.Row.ItemArray;
                        UpdateDT((int)items[0], (int)e.OldValue, (int)current);

                        isproductcodeenter = true;
                        System.Data.DataTable dt = AccountingProject.Facade.C1dtGridBuy_Provider.GetAllC1dtGridBuy();
                        this.gcSales.ItemsSource = dt;
                        isproductcodeenter = false;
                    }
                    else
                    {
                        //dt deki eklenen satırı sil
                        int dtid = (int)gcSales.GetFocusedRowCellValue("DTID");
                        // An old count of 0 only occurs on the blank entry row, since product rows
                        // start at 1 and a new count of 0 is ignored. That row holds no product,
                        // so it is removed and a fresh blank row is added.
                        DeleteDTCombobx(dtid);

                        isproductcodeenter = true;
                        System.Data.DataTable dt = AccountingProject.Facade.C1dtGridBuy_Provider.GetAllC1dtGridBuy();
                        this.gcSales.ItemsSource = dt;
                        isproductcodeenter = false;
                    }
                }
            }
        }
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Saving requires the insert permission loaded by UserAuthentication.
            if (is_ins)
            {
                InsertBuying();
            }
            else
            {
                accmsgbox = new AccountingMsgBox("Ekleme Yetkiniz Yok!", "Lütfen Sistem Yöneticisine Haber Veriniz.", "info");
                accmsgbox.ShowDialog();
            }
        }
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Picks a file to attach to the purchase. Only its short and full names are kept
                // here, in two text boxes and in the ini; InsertBuying copies the file when
                // saving.
                OpenFileDialog _NewFile = new OpenFileDialog();
                _NewFile.Title = "Dosya Ekle";
                
                if (_NewFile.ShowDialog().Value)
                {
                    txtofd.Text = _NewFile.SafeFileName;
                    txtofdlong.Text = _NewFile.FileName;

                    myInfile.WriteString("Buying", "byglongpath", txtofdlong.Text.Trim());
                    myInfile.WriteString("Buying", "bygpath", txtofd.Text.Trim());
                }
            }
            catch { }
        }
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            accmsgboxdr = new AccountingMsgBoxDR("Girdiğiniz Tüm Veriler Silinecektir.", "Silmek İstediğinize Emin Misiniz?");
            if (accmsgboxdr.ShowDialog().Value)
            {
                // The numbers are captured first because ClearText empties txtchqno and txtvchno.
                // They are then used to delete the cheque or voucher records created for this
                // unsaved entry.
                string chqtext = txtchqno.Text;
                string vchtext = txtvchno.Text;

                //Clear
                ClearText();
                // A non-numeric number makes Convert.ToInt32 throw. The empty catch then ends the
                // block without a message, so a bad cheque number also skips the voucher delete.
                try
                {
                    myInfile.WriteInteger("Buying", "cvno", 0);
                    myInfile.WriteString("Buying", "cvtype", "");

                    if (chqtext != "")
                    {
                        int chqno = Convert.ToInt32(chqtext);
                        C1Cheque_Provider.DeleteC1Cheque(chqno);
                    }

                    if (vchtext != "")
                    {
                        int vchno = Convert.ToInt32(vchtext);
                        C1Voucher_Provider.DeleteC1Voucher(vchno);
                    }
                }
                catch { }
            }
        }
        private void btnIncType_Click(object sender, RoutedEventArgs e)
        {
            SelectExpenseType secwin = new SelectExpenseType();
            if (secwin.ShowDialog().Value)
            {
                // The list is reset and reloaded, so a type added in the dialog is present before
                // slctcat is selected and stored as byginctype.
                cbeIncType.ItemsSource = null;

                LoadIncType();
                cbeIncType.SelectedItem = secwin.slctcat;
                cbeIncType.Focus();

                myInfile.WriteString("Buying", "byginctype", secwin.slctcat);
            }
        }

        private void gridcmbbox_Loaded(object sender, RoutedEventArgs e)
        {
            List<string> prcts = AccountingProject.Facade.C1Products_Provider.GetAllC1ProductsList();
            // An empty item at index 0 lets a row's combo show no product.
            // gridcmbbox_SelectionChanged ignores the empty string.
            prcts.Insert(0, "");
            var combo = sender as ComboBox;
            combo.ItemsSource = prcts;
        }
        private void gridcmbbox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selections raised while rows are rebound or deleted are ignored through the two
            // flags.
            if (!cmbselectchangeeventisdelete && !isproductcodeenter)
            {
                var combo = sender as ComboBox;

                if (combo.SelectedItem != null)
                {
                    if (combo.SelectedItem.ToString() != "")
                    {
                        string value = combo.SelectedItem.ToString();

                        // ControlDTPNAME matches a product row on both this name and the code of
                        // the product that has this name.
                        List<int> result = ControlDTPNAME(value);

                        // The product is already on a row. On confirm, that row's count rises by
                        // one and the focused row is removed. If the user declines, the grid is
                        // just rebound from the staging table.
                        if (result[0] != -1)
                        {
                            accmsgboxdr = new AccountingMsgBoxDR("Bu Ürün Listeye Eklenmiş.", "Eklemek İstediğinize Emin Misiniz?");
                            if (accmsgboxdr.ShowDialog().Value)
                            {
                                UpdateDTCount(result);

                                //dt deki eklenen satırı sil
                                int dtid = (int)gcSales.GetFocusedRowCellValue("DTID");
                                DeleteDTCombobx(dtid);

                                isproductcodeenter = true;
                                System.Data.DataTable dt = AccountingProject.Facade.C1dtGridBuy_Provider.GetAllC1dtGridBuy();
                                this.gcSales.ItemsSource = dt;
                                isproductcodeenter = false;
                            }
                            else
                            {
                                isproductcodeenter = true;
                                System.Data.DataTable dt = AccountingProject.Facade.C1dtGridBuy_Provider.GetAllC1dtGridBuy();
                                this.gcSales.ItemsSource = dt;
                                isproductcodeenter = false;
                            }
                        }
                        else if (result[0] == -1)
                        {
                            // Not on the grid yet: UpdateDT(string) replaces the focused row with
                            // this product at count 1.
                            UpdateDT(value);
                        }
                    }
                }
            }
        }
        private void cbePaymentMethod_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            // The checks use Contains on the displayed text, in this order. "Açık Hesap" and
            // "Vadeli Hesap" show the credit panel, labelled "Gün" or "Vade Sayısı". "Çek" shows
            // only the cheque button, "Senet" only the voucher button, and any other text hides
            // all three.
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
            // Every method change clears the cash box and blanks bygcreditday and bygcash in the
            // ini, so a down payment or credit value is not carried over to another method.
            txtCash.Clear();

            // The stored index is used by ReadandLoadIniFile, which maps indexes 2 to 5 to the
            // same panels as the text checks above. The order of items from LoadSalesPayment
            // therefore has to match.
            myInfile.WriteInteger("Buying", "bygpaymethod", cbePaymentMethod.SelectedIndex);
            myInfile.WriteString("Buying", "bygcreditday", "");
            myInfile.WriteString("Buying", "bygcash", "");

        }
        private void cbeIncType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            myInfile.WriteString("Buying", "byginctype", cbeIncType.Text.Trim());
        }
        private void cmbKDV_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Empty text is skipped. Index 1 stores "Hesaplama" and sets KDV to zero on every
            // line; any other index stores "Hesapla" and adds KDV. ReadandLoadIniFile puts the
            // stored text back into cmbKDV.Text.
            if (cmbKDV.Text != "")
            {
                if (cmbKDV.SelectedIndex == 1)
                {
                    myInfile.WriteString("Buying", "bygkdv", "Hesaplama");

                    UpdateDTKDV(true);
                }
                else
                {
                    myInfile.WriteString("Buying", "bygkdv", "Hesapla");

                    UpdateDTKDV(false);
                }
            }
        }
        private void cbeIncType_KeyDown(object sender, KeyEventArgs e)
        {
            if (cbeIncType.Text != "")
            {
                // Tab with text typed selects index 0, the first expense type in the list.
                if (e.Key == Key.Tab)
                {
                    cbeIncType.SelectedIndex = 0;
                }
            }
        }
        private void txtCustCode_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Enter runs the same customer lookup as leaving the field. That handler does not
                // use its arguments, so null is passed for both.
                txtCustCode_LostFocus(null, null);
            }
        }
        private void TableView_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // No visible rows: Enter falls through to the grid unchanged.
                if (gcSales.VisibleRowCount == 0) return;

                // Enter alternates between the two edit cells: from a code cell to the count cell
                // of the same row, and from a count cell to the code cell of the next row. For
                // example, the count on row handle 2 moves to the code on row 3. The row handle is
                // saved first and set again after the column change.
                int r = view.FocusedRowHandle;
                if (gcSales.CurrentColumn == gcSales.Columns["PRDCTCODE"])
                {
                    gcSales.CurrentColumn = gcSales.Columns["PRDCTCOUNT"];
                    view.FocusedRowHandle = r;
                }
                else
                    if (gcSales.CurrentColumn == gcSales.Columns["PRDCTCOUNT"])
                {
                    gcSales.CurrentColumn = gcSales.Columns["PRDCTCODE"];
                    view.FocusedRowHandle = r + 1;
                }
            }
        }

        private void deDate_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // If reading the date text or writing it fails, today's date in dd.MM.yyyy is
                // stored instead.
                myInfile.WriteString("Buying", "bygdate", deDate.Text.Trim());
            }
            catch (Exception)
            {
                myInfile.WriteString("Buying", "bygdate", DateTime.Now.ToString("dd.MM.yyyy"));
            }
        }

        private void btnCheque_Click(object sender, RoutedEventArgs e)
        {
            // Cheque and voucher exclude each other. An existing voucher record is deleted and its
            // number cleared before the cheque dialog opens.
            if (txtvchno.Text != "")
            {
                int no = Convert.ToInt32(txtvchno.Text);
                C1Voucher_Provider.DeleteC1Voucher(no);
                txtvchno.Text = "";
            }

            // 0 tells the dialog there is no cheque yet; an existing number is passed so that
            // cheque is opened again.
            int cvno = 0;
            if (txtchqno.Text != "")
            {
                cvno = Convert.ToInt32(txtchqno.Text);
            }

            // The first argument is 2; the existing comment names it the purchase cheque type.
            ChequeInsert chqinsert = new ChequeInsert(2, cvno); //2-->Alış Çeki
            // Both dialog outcomes take cvno and chqamnt from the dialog and store the number with
            // cvtype "çek". InsertBuying reads cvno from the ini, and ReadandLoadIniFile uses it
            // to reload the amount.
            if (chqinsert.ShowDialog().Value)
            {
                cvno = chqinsert.cvno;
                chqvchamnt = chqinsert.chqamnt;

                txtchqno.Text = cvno.ToString();

                myInfile.WriteInteger("Buying", "cvno", cvno);
                myInfile.WriteString("Buying", "cvtype", "çek");
            }
            else
            {
                cvno = chqinsert.cvno;
                chqvchamnt = chqinsert.chqamnt;

                txtchqno.Text = cvno.ToString();

                myInfile.WriteInteger("Buying", "cvno", cvno);
                myInfile.WriteString("Buying", "cvtype", "çek");
            }
        }
        private void btnVoucher_Click(object sender, RoutedEventArgs e)
        {
            // Mirror of btnCheque_Click: an existing cheque record is deleted and its number
            // cleared before the voucher dialog opens.
            if (txtchqno.Text != "")
            {
                int no = Convert.ToInt32(txtchqno.Text);
                C1Cheque_Provider.DeleteC1Cheque(no);
                txtchqno.Text = "";
            }

            // 0 means no voucher yet; an existing number is passed so it is opened again.
            int vchno = 0;
            if (txtvchno.Text != "")
            {
                vchno = Convert.ToInt32(txtvchno.Text);
            }

            VoucherInsert vchinsert = new VoucherInsert(2, vchno); //2--> Alış Senedi
            // Both outcomes take cvno and vchamnt from the dialog and store the number with cvtype
            // "senet". The cheque and voucher paths share the same cvno key and the chqvchamnt
            // field.
            if (vchinsert.ShowDialog().Value)
            {
                vchno = vchinsert.cvno;
                chqvchamnt = vchinsert.vchamnt;

                txtvchno.Text = vchno.ToString();

                myInfile.WriteInteger("Buying", "cvno", vchno);
                myInfile.WriteString("Buying", "cvtype", "senet");
            }
            else
            {
                vchno = vchinsert.cvno;
                chqvchamnt = vchinsert.vchamnt;

                txtvchno.Text = vchno.ToString();

                myInfile.WriteInteger("Buying", "cvno", vchno);
                myInfile.WriteString("Buying", "cvtype", "senet");
            }
        }
        /// <summary>
        /// This and the handlers below each write one field to its ini key as soon as it loses
        /// focus or changes, which keeps the draft restorable on the next load.
        /// </summary>
        private void txtInvoiceNo_LostFocus(object sender, RoutedEventArgs e)
        {
            myInfile.WriteString("Buying", "byginvoice", txtInvoiceNo.Text.Trim());
        }
        private void cbePaymentMethod_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // The index is also written by cbePaymentMethod_SelectedIndexChanged; both store the
            // same value.
            myInfile.WriteInteger("Buying", "bygpaymethod", cbePaymentMethod.SelectedIndex);
        }
        private void txtCash_LostFocus(object sender, RoutedEventArgs e)
        {
            myInfile.WriteString("Buying", "bygcash", txtCash.Text.Trim());
        }
        private void txtCreditDay_LostFocus(object sender, RoutedEventArgs e)
        {
            myInfile.WriteString("Buying", "bygcreditday", txtCreditDay.Text.Trim());
        }
        private void cbeIncType_LostFocus(object sender, RoutedEventArgs e)
        {
            myInfile.WriteString("Buying", "byginctype", cbeIncType.Text.Trim());
        }
        private void txtSlsDetail_LostFocus(object sender, RoutedEventArgs e)
        {
            myInfile.WriteString("Buying", "bygdetail", txtSlsDetail.Text.Trim());
        }

        private void cbePerson_LostFocus(object sender, RoutedEventArgs e)
        {
            myInfile.WriteString("Buying", "bygperson", cbePerson.Text.Trim());
        }
        /// <summary>
        /// The person is stored on value change as well as on lost focus, so a pick from the list
        /// is kept even if focus never leaves.
        /// </summary>
        private void cbePerson_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            myInfile.WriteString("Buying", "bygperson", cbePerson.Text.Trim());
        }

        private void view_IsKeyboardFocusWithinChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Any focus change into or out of the grid view clears isproductcodeenter, which
            // releases it on paths that left it raised.
            isproductcodeenter = false;
        }
        #endregion

        #region Loads
        private void ReadandLoadIniFile()
        {
            // All keys are read into locals before any control is set. Setting a control can run a
            // handler that writes back to the same keys; the payment-method handler, for one,
            // blanks bygcreditday and bygcash. The saved values are therefore held here and
            // applied afterwards.
            int custid = myInfile.GetInteger("Buying", "custid", 0);
            string invno = myInfile.GetString("Buying", "byginvoice", "");
            string person = myInfile.GetString("Buying", "bygperson", "");
            string inctype = myInfile.GetString("Buying", "byginctype", "");
            string date = myInfile.GetString("Buying", "bygdate", "");
            string kdv = myInfile.GetString("Buying", "bygkdv", "");
            int paymethod = myInfile.GetInteger("Buying", "bygpaymethod", 0);
            string crdday = myInfile.GetString("Buying", "bygcreditday", "");
            string cash = myInfile.GetString("Buying", "bygcash", "");
            string detail = myInfile.GetString("Buying", "bygdetail", "");

            //Customers
            if (custid != 0)
            {
                // The customer record's fields are filled directly here as well, so the form is
                // complete even when setting EditValue raises no change.
                this.cbeCustomers.EditValue = custid;

                AccountingProject.Entity.C1Customers cs = C1Customers_Provider.GetC1CustomersByID(custid);
                if (cs != null)
                {
                    this.cbeCustomers.Text = cs.CustTitle;
                    this.txtCustCode.Text = cs.CustCode;
                    txtInvoiceAdress.Text = cs.CustAdress;
                    txtTaxNo.Text = cs.CustTaxNo;
                    txtTaxOffice.Text = cs.CustTaxOffice;
                }

                // KDV is recalculated using cmbKDV as it stands at this point, before the stored
                // kdv text is put back into it below.
                if (cmbKDV.SelectedIndex == 1)
                {
                    UpdateDTKDV(true);
                }
                else
                {
                    UpdateDTKDV(false);
                }
            }
            txtInvoiceNo.Text = invno;
            cbePerson.Text = person;
            cbeIncType.Text = inctype;
            deDate.Text = date;
            cmbKDV.Text = kdv;

            // Indexes 2 to 5 get the same panels as the text checks in
            // cbePaymentMethod_SelectedIndexChanged. Any other index hides only the credit panel,
            // and the cheque and voucher buttons are changed only for 4 and 5.
            cbePaymentMethod.SelectedIndex = paymethod;
            if (paymethod == 2)
            {
                txtCreditDay.Text = "";
                txtblckCredit.Text = "Gün";
                spCredit.Visibility = Visibility.Visible;
            }
            else if (paymethod == 3)
            {
                txtCreditDay.Text = "";
                txtblckCredit.Text = "Vade Sayısı";
                spCredit.Visibility = Visibility.Visible;
            }
            else if (paymethod == 4)
            {
                btnCheque.Visibility = Visibility.Visible;
                btnVoucher.Visibility = Visibility.Hidden;

                txtCreditDay.Text = "";
                spCredit.Visibility = Visibility.Hidden;
            }
            else if (paymethod == 5)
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
            }
            txtCash.Clear();
            // Credit days and cash are put back after the payment index is set, since setting the
            // index may clear them.
            txtCreditDay.Text = crdday;
            txtCash.Text = cash;
            txtSlsDetail.Text = detail;

            //cvno and cvtype
            int cvno = myInfile.GetInteger("Buying", "cvno", 0);
            string cvtype = myInfile.GetString("Buying", "cvtype", "");

            // cvtype decides which number box is filled. The record is fetched to restore
            // chqvchamnt, which the cash and statement entries need when the purchase is saved
            // with a cheque or voucher payment.
            if (cvtype == "çek")
            {
                txtchqno.Text = cvno.ToString();

                var chq = C1Cheque_Provider.GetC1ChequeByID(cvno);
                chqvchamnt = chq.CVAmount;
            }
            else if (cvtype == "senet")
            {
                txtvchno.Text = cvno.ToString();

                var vch = C1Voucher_Provider.GetC1VoucherByID(cvno);
                chqvchamnt = vch.CVAmount;
            }
        }

        private void LoadPersonel()
        {
            // The users table feeds cbePerson. UserAuthentication sets its EditValue to a user ID,
            // so the value member is the user ID.
            System.Data.DataTable persontable = AccountingProject.Facade.C1Users_Provider.AllC1Users();

            this.cbePerson.ItemsSource = persontable;
        }
        private void LoadCustomer()
        {
            System.Data.DataTable custtable = AccountingProject.Facade.C1Customers_Provider.GetAllC1Customers();

            this.cbeCustomers.ItemsSource = custtable;
        }
        private void LoadSalesPayment()
        {
            // Only payment methods with menu type "Alış" are listed. Their order defines the
            // indexes stored as bygpaymethod.
            System.Data.DataTable spayment = AccountingProject.Facade.C1SalesPayment_Provider.GetC1SalesPaymentByMenuType("Alış");

            this.cbePaymentMethod.ItemsSource = spayment;
        }
        private void LoadIncType()
        {
            // Editable with text search off, so typed text is kept as entered and saved by the
            // LostFocus and SelectionChanged handlers.
            cbeIncType.IsEditable = true;
            cbeIncType.IsTextSearchEnabled = false;
            List<string> result = AccountingProject.Facade.C1ExpenseType_Provider.GetAllC1ExpenseTypeList();
            this.cbeIncType.ItemsSource = result;
        }
        #endregion

        #region Facade
        /// <summary>
        /// Resets every input to its default: today's date, cmbKDV index 1 and the first payment
        /// method. It writes those values to the ini so no draft survives, then rebuilds the
        /// staging table with CreateDT. The three totals must hold "0" afterwards, because the
        /// incremental UpdateGeneralTotal parses them.
        /// </summary>
        private void ClearText()
        {
            txtAmount.Text = "0";
            txtCustCode.Text = "";
            txtInvoiceNo.Text = "";
            cbeIncType.Text = "";
            txtSlsDetail.Text = "";
            txtTotalAmount.Text = "0";
            txtTotalKDV.Text = "0";
            cbeCustomers.Text = "";
            cbePaymentMethod.SelectedIndex = 0;
            txtCustCode.Focus();
            deDate.Text = DateTime.Now.ToString("dd.MM.yyyy");

            // Index 1 is the no-KDV choice, as in cmbKDV_SelectionChanged.
            cmbKDV.SelectedIndex = 1;

            txtAmount.Text = "0";
            txtTotalKDV.Text = "0";
            txtTotalAmount.Text = "0";

            spCredit.Visibility = Visibility.Hidden;

            txtInvoiceAdress.Text = "";
            txtTaxNo.Text = "";
            txtTaxOffice.Text = "";

            txtofd.Text = "";

            txtCash.Clear();

            // Only the stored link is cleared here and no records are deleted. btnClear_Click
            // deletes them for an unsaved entry; after a save they remain attached to the
            // purchase.
            myInfile.WriteInteger("Buying", "cvno", 0);
            myInfile.WriteString("Buying", "cvtype", "");

            this.txtchqno.Text = "";
            this.txtvchno.Text = "";

            // custid 0 tells ReadandLoadIniFile there is no customer to restore.
            myInfile.WriteInteger("Buying", "custid", 0);
            myInfile.WriteString("Buying", "byginvoice", txtInvoiceNo.Text.Trim());
            myInfile.WriteString("Buying", "bygperson", cbePerson.Text.Trim());
            myInfile.WriteString("Buying", "byginctype", cbeIncType.Text.Trim());
            myInfile.WriteString("Buying", "bygdate", deDate.Text.Trim());
            myInfile.WriteString("Buying", "bygkdv", cmbKDV.Text.Trim());
            myInfile.WriteInteger("Buying", "bygpaymethod", 0);
            myInfile.WriteString("Buying", "bygcreditday", txtCreditDay.Text.Trim());
            myInfile.WriteString("Buying", "bygcash", txtCash.Text.Trim());
            myInfile.WriteString("Buying", "bygdetail", txtSlsDetail.Text.Trim());

            // CreateDT comes last, leaving a staging table with only the blank entry row, which
            // Loaded treats as no draft.
            CreateDT();
        }
        /// <summary>
        /// The checks run in a fixed order. The first failure shows a warning, focuses the field
        /// and returns false. Credit days are required only when the payment text contains "Açık"
        /// or "Vade"; an empty credit box passes for any other method.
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
                accmsgbox = new AccountingMsgBox("", "Lütfen Alış Tarihi Giriniz!", "warning");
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
                    return true;
            }
            else
            {
                return true;
            }
        }
        private void InsertBuying()
        {
            //Lisans
            if (ControlDemoLimit())
            {
                if (CheckUserInput())
                {
                    // Empty cash becomes "0", so the Convert.ToDecimal calls here and in
                    // InsertCashExit and InsertAccStatement always get a number.
                    if (txtCash.Text == "")
                    {
                        txtCash.Text = "0";
                    }

                    AccountingProject.Entity.C1Buying bg = new AccountingProject.Entity.C1Buying();
                    bg.BygRecDate = DateTime.Now;
                    // The cast needs a selected customer with an integer ID; CheckUserInput
                    // checked only that the name text is not empty.
                    bg.CustID = (int)cbeCustomers.EditValue;
                    // Formatting to dd.MM.yyyy and parsing back keeps only the date part, so the
                    // time is dropped. The parse uses the current culture.
                    bg.BygDate = Convert.ToDateTime(deDate.DateTime.ToString("dd.MM.yyyy"));
                    bg.BygPayMethod = cbePaymentMethod.Text.Trim();

                    // The totals are read from the text boxes, not recomputed. Convert.ToDecimal
                    // uses the current culture, so each '.' is first turned into ','; under a
                    // comma-decimal culture "118.50" then reads as 118.50.
                    string result = txtAmount.Text.Trim();
                    result = result.Replace('.', ',');
                    bg.BygTTLAmount = Convert.ToDecimal(result);

                    string result2 = txtTotalKDV.Text.Trim();
                    result2 = result2.Replace('.', ',');
                    bg.BygTTLKDV = Convert.ToDecimal(result2);

                    string result3 = txtTotalAmount.Text.Trim();
                    result3 = result3.Replace('.', ',');
                    bg.BygTTLGeneralAmount = Convert.ToDecimal(result3);

                    string result4 = txtCash.Text.Trim();
                    result4 = result4.Replace('.', ',');
                    bg.BygCreditCashAmount = Convert.ToDecimal(result4);

                    // Only the Çek and Senet methods link the cheque or voucher number stored in
                    // the ini. Other methods store 0 even when a number is stored.
                    if (cbePaymentMethod.Text.Contains("Çek") || cbePaymentMethod.Text.Contains("Senet"))
                    {
                        int cvno = myInfile.GetInteger("Buying", "cvno", 0);
                        bg.BygChequebillID = cvno;
                    }
                    else
                    {
                        bg.BygChequebillID = 0;
                    }

                    bg.BygInvoiceNo = txtInvoiceNo.Text;
                    bg.BygDetails = txtSlsDetail.Text.Trim();
                    bg.BygExType = cbeIncType.Text.Trim();
                    bg.BygRecPerson = cbePerson.Text;

                    // Credit days set a due date: 30 gives now plus 30 days with BygCreditPayed
                    // "0". An empty box gives 0 days, a due date of now and BygCreditPayed "1".
                    if (txtCreditDay.Text != "")
                    {
                        int cday = Convert.ToInt32(txtCreditDay.Text.Trim());
                        bg.BygCreditDay = cday;
                        bg.BygCreditDate = DateTime.Now.AddDays(cday);
                        bg.BygCreditPayed = "0";
                    }
                    else
                    {
                        bg.BygCreditDay = 0;
                        bg.BygCreditDate = DateTime.Now;
                        bg.BygCreditPayed = "1";
                    }

                    string newfilename = "";
                    if (txtofd.Text != "")
                    {
                        string filelongpath = txtofdlong.Text.Trim();
                        string filepath = txtofd.Text.Trim();

                        // The attachment is copied into BuyingFolder under the startup path, with
                        // the current tick count added to its name; "scan.pdf" becomes
                        // "scan_<ticks>.pdf". Only the text before the first dot and the part
                        // after it are used. An exception from File.Copy leaves this method before
                        // the header is inserted.
                        long ticks = DateTime.Now.Ticks;
                        string[] splt = filepath.Split('.');
                        newfilename = splt[0] + "_" + ticks + (splt.Length > 1 ? "." + splt[1] : "");

                        string dt = Path.Combine(System.Windows.Forms.Application.StartupPath, "BuyingFolder\\");
                        dt += newfilename;
                        File.Copy(filelongpath, dt);

                        bg.BygFileName = newfilename;
                    }
                    else
                    {
                        bg.BygFileName = "";
                    }

                    // Each later step finds this header through GetC1BuyingLastID, so it relies on
                    // the new header being the last one.
                    bool result5 = C1Buying_Provider.InsertC1Buying(bg);

                    if (result5)
                    {
                        // The cashiering ID is read before InsertCashExit adds its row. For
                        // customer 7, buying 120 and cashiering ID 45 the key is "7-120-45". It is
                        // stored on the header and, through cshpayins, on the cash and statement
                        // rows.
                        int cashlastid = C1Cashiering_Provider.GetC1CashieringLastID();
                        int buylastid = C1Buying_Provider.GetC1BuyingLastID();
                        cshpayins = cbeCustomers.EditValue.ToString() + "-" + buylastid.ToString() + "-" + cashlastid.ToString();
                        C1Buying_Provider.UpdateC1SalesBygCashPaymentInstallment(buylastid, cshpayins);

                        //Kategori Relation
                        bool result6 = InsertBygPrdctRelation();
                        // InsertBygPrdctRelation returns false when there are no product rows or
                        // an insert fails, and then the header is undone.
                        if (result6)
                        {
                            //Kasadan Para Çıkışı
                            bool result7 = InsertCashExit();
                            // The statement rows are written only after the cash row succeeds, and
                            // their own result is not checked.
                            if (result7)
                            {
                                //AccStatement
                                InsertAccStatement();

                                //Voucher and Cheque ISOK = true;
                                int cvno = myInfile.GetInteger("Buying", "cvno", 0);
                                string cvtype = myInfile.GetString("Buying", "cvtype", "");

                                //çek ok
                                if (cvno != 0 && bg.BygChequebillID != 0)
                                {
                                    // After a successful save, the linked cheque or voucher is
                                    // flagged as ok ("1"). This happens only when the header
                                    // carries a number, that is, the method was Çek or Senet.
                                    if (cvtype == "çek")
                                    {
                                        var cc = C1Cheque_Provider.GetC1ChequeByID(cvno);
                                        cc.ChqIsOk = "1";
                                        C1Cheque_Provider.UpdateC1Cheque(cc);
                                    }
                                    else if (cvtype == "senet")
                                    {
                                        var cv = C1Voucher_Provider.GetC1VoucherByID(cvno);
                                        cv.VchIsOk = "1";
                                        C1Voucher_Provider.UpdateC1Voucher(cv);
                                    }
                                }

                                accmsgbox = new AccountingMsgBox("", "Alış Fişi Başarıyla Eklendi.", "ok");
                                accmsgbox.ShowDialog();
                                // ClearText then resets the form, the ini and the staging table,
                                // so the saved entry is not restored on the next load.
                                ClearText();
                            }
                            else
                            {
                                // The cash exit failed after the relations and stock increases
                                // were written, so the same undo runs as when a relation fails. No
                                // statement rows exist yet at this point.
                                int dtlid = C1Buying_Provider.GetC1BuyingLastID();
                                C1Buying_Provider.DeleteC1Buying(dtlid);

                                RollBackUpdateProductStock(dtlid);
                                C1BuyingProductsRelation_Provider.DeleteC1BuyingProductsRelationByBygPrdctSID(dtlid);

                                accmsgbox = new AccountingMsgBox("İşlem Yarım Kaldı.", "Alış Fişi Girilemedi.", "warning");
                                accmsgbox.ShowDialog();
                            }
                        }
                        else
                        {
                            // Line or stock insert failed. The header is removed, stock
                            // increases are reversed from the relation rows, and then the
                            // relations are removed.
                            int dtlid = C1Buying_Provider.GetC1BuyingLastID();
                            C1Buying_Provider.DeleteC1Buying(dtlid);
                            RollBackUpdateProductStock(dtlid);
                            C1BuyingProductsRelation_Provider.DeleteC1BuyingProductsRelationByBygPrdctSID(dtlid);

                            accmsgbox = new AccountingMsgBox("İşlem Yarım Kaldı.", "Alış Fişi Girilemedi.", "warning");
                            accmsgbox.ShowDialog();
                        }
                    }
                }
            }
            else
            {
                accmsgbox = new AccountingMsgBox("Demo Sürümü Limitine Ulaştınız!", "Artık Alış Fişi Giremezsiniz.", "warning");
                accmsgbox.ShowDialog();
            }
        }

        /// <summary>
        /// Empties the staging table and inserts one all-zero row with an empty code as the entry
        /// row, then binds the grid to it.
        /// </summary>
        private void CreateDT()
        {
            C1dtGridBuy_Provider.DeleteAllC1dtGridBuy();
            C1dtGridBuy_Provider.InsertC1dtGridBuy(new C1dtGridBuy()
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
            System.Data.DataTable dt = C1dtGridBuy_Provider.GetAllC1dtGridBuy();
            this.gcSales.ItemsSource = dt;
            cmbselectchangeeventisdelete = false;
        }
        /// <summary>
        /// Always returns true, so the grid-row methods that check it always go ahead.
        /// </summary>
        private bool CheckUserInputDT()
        {
            return true;
        }
        /// <summary>
        /// Returns a two-item list: the DTID and count of the first row whose code matches, or -1
        /// and -1. Rows with PRDCTID 0 are skipped, so the blank entry row never matches.
        /// </summary>
        private List<int> ControlDT(string prdctcode)
        {
            List<int> result = new List<int>();
            result.Add(-1); //dtid
            result.Add(-1); //count

            System.Data.DataTable dt = C1dtGridBuy_Provider.GetAllC1dtGridBuy();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (dt.Rows[i]["PRDCTCODE"].ToString() == prdctcode && (int)dt.Rows[i]["PRDCTID"] != 0)
                {
                    int dtid = (int)dt.Rows[i]["DTID"];
                    int count = (int)dt.Rows[i]["PRDCTCOUNT"];

                    result[0] = dtid;
                    result[1] = count;

                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// Like ControlDT, but a row must match both the name and the code of the product found by
        /// that name, and must have a non-zero PRDCTID.
        /// </summary>
        private List<int> ControlDTPNAME(string prdctname)
        {
            List<int> result = new List<int>();
            result.Add(-1); //dtid
            result.Add(-1); //count

            AccountingProject.Entity.C1Products prd = AccountingProject.Facade.C1Products_Provider.GetC1ProductsByPrdctName(prdctname);
            string prdctcode = prd.PrdctCode;

            System.Data.DataTable dt = C1dtGridBuy_Provider.GetAllC1dtGridBuy();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (dt.Rows[i]["PRDCTNAME"].ToString() == prdctname && (int)dt.Rows[i]["PRDCTID"] != 0 && dt.Rows[i]["PRDCTCODE"].ToString() == prdctcode)
                {
                    int dtid = (int)dt.Rows[i]["DTID"];
                    int count = (int)dt.Rows[i]["PRDCTCOUNT"];

                    result[0] = dtid;
                    result[1] = count;

                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// Adds a line for the product with this code at count 1, priced from its buy amount. An
        /// unknown code shows a message and leaves the staging table unchanged.
        /// </summary>
        private void InsertDT(string prdctcode)
        {
            if (CheckUserInputDT())
            {
                AccountingProject.Entity.C1Products cp = AccountingProject.Facade.C1Products_Provider.GetC1ProductsByPrdctCode(prdctcode);
                if (cp != null)
                {
                    decimal kdvsiz = cp.PrdctBuyAmount;
                    decimal kdv = 0;
                    int kdvrate = cp.PrdctKdvRate;
                    decimal kdvlunamount = 0;
                    // cmbKDV index 0 adds KDV: buy amount 100 at rate 18 gives KDV 100*18/100 = 18
                    // and a total of 118. Any other index gives KDV 0 and a total of 100.
                    if (cmbKDV.SelectedIndex == 0)
                    {
                        kdv = kdvsiz * kdvrate / 100;
                        kdvlunamount = kdvsiz + kdv;
                    }
                    else
                    {
                        kdv = 0;
                        kdvlunamount = kdvsiz;
                    }

                    // The sequence delete by PID and code, insert the product row, then insert an
                    // all-zero row is how the blank entry row stays after the new line.
                    C1dtGridBuy_Provider.DeleteC1dtGridBuyByPIDandPCode();

                    C1dtGridBuy_Provider.InsertC1dtGridBuy(new C1dtGridBuy()
                    {
                        PRDCTAMONT = kdvsiz,
                        PRDCTAMONT2 = kdvsiz,
                        PRDCTCODE = cp.PrdctCode,
                        PRDCTCOUNT = 1,
                        PRDCTDISC = 0,
                        PRDCTID = cp.ID,
                        PRDCTKDV = kdv,
                        PRDCTNAME = cp.PrdctName,
                        PRDCTTOTALAMONT = kdvlunamount
                    });

                    cmbselectchangeeventisdelete = false;

                    C1dtGridBuy_Provider.InsertC1dtGridBuy(new C1dtGridBuy()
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

                    // Totals are summed again from every staging row rather than adjusted by this
                    // line's amounts.
                    UpdateGeneralTotal();
                    cmbselectchangeeventisdelete = false;
                    System.Data.DataTable dt = C1dtGridBuy_Provider.GetAllC1dtGridBuy();

                    this.gcSales.ItemsSource = dt;
                    isproductcodeenter = false;
                }
                else
                {
                    accmsgbox = new AccountingMsgBox("", "Ürün Kodu Hatalı!", "info");
                    accmsgbox.ShowDialog();
                }
            }
        }
        /// <summary>
        /// Replaces the focused row with the product of this name at count 1, with the same KDV
        /// rule as InsertDT. It is the path used when a product is picked in the row's combo.
        /// </summary>
        private void UpdateDT(string pname)
        {
            if (CheckUserInputDT())
            {
                AccountingProject.Entity.C1Products cp = AccountingProject.Facade.C1Products_Provider.GetC1ProductsByPrdctName(pname);
                if (cp != null)
                {
                    decimal kdvsiz = cp.PrdctBuyAmount;
                    decimal kdv = 0;
                    int kdvrate = cp.PrdctKdvRate;
                    decimal kdvlunamount = 0;
                    if (cmbKDV.SelectedIndex == 0)
                    {
                        kdv = kdvsiz * kdvrate / 100;
                        kdvlunamount = kdvsiz + kdv;
                    }
                    else
                    {
                        kdv = 0;
                        kdvlunamount = kdvsiz;
                    }

                    // The focused row's DTID selects the row to overwrite. If no such row exists,
                    // only the blank-row upkeep and the totals run.
                    int dtid = (int)gcSales.GetFocusedRowCellValue("DTID");

                    AccountingProject.Entity.C1dtGridBuy dttoedit = C1dtGridBuy_Provider.GetC1dtGridBuyByDTID(dtid);
                    if (dttoedit != null)
                    {
                        dttoedit.PRDCTAMONT = kdvsiz;
                        dttoedit.PRDCTAMONT2 = kdvsiz;
                        dttoedit.PRDCTCODE = cp.PrdctCode;
                        dttoedit.PRDCTCOUNT = 1;
                        dttoedit.PRDCTDISC = 0;
                        dttoedit.PRDCTID = cp.ID;
                        dttoedit.PRDCTKDV = kdv;
                        dttoedit.PRDCTNAME = cp.PrdctName;
                        dttoedit.PRDCTTOTALAMONT = kdvlunamount;

                        C1dtGridBuy_Provider.UpdateC1dtGridBuy(dttoedit);
                    }

                    C1dtGridBuy_Provider.DeleteC1dtGridBuyByPIDandPCode();
                    cmbselectchangeeventisdelete = false;

                    C1dtGridBuy_Provider.InsertC1dtGridBuy(new C1dtGridBuy()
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

                    System.Data.DataTable dt = C1dtGridBuy_Provider.GetAllC1dtGridBuy();
                    this.gcSales.ItemsSource = dt;

                }
                else
                {
                    accmsgbox = new AccountingMsgBox("", "Ürün Kodu Hatalı!", "info");
                    accmsgbox.ShowDialog();
                }
            }
        }
        /// <summary>
        /// Same as UpdateDT(string), but the product is looked up by code. It is used when the code
        /// cell of a filled row gets a code not yet on the grid.
        /// </summary>
        private void UpdateDTByPRDCTCODE(string prdctcode)
        {
            if (CheckUserInputDT())
            {
                AccountingProject.Entity.C1Products cp = AccountingProject.Facade.C1Products_Provider.GetC1ProductsByPrdctCode(prdctcode);
                if (cp != null)
                {
                    decimal kdvsiz = cp.PrdctBuyAmount;
                    decimal kdv = 0;
                    int kdvrate = cp.PrdctKdvRate;
                    decimal kdvlunamount = 0;
                    if (cmbKDV.SelectedIndex == 0)
                    {
                        kdv = kdvsiz * kdvrate / 100;
                        kdvlunamount = kdvsiz + kdv;
                    }
                    else
                    {
                        kdv = 0;
                        kdvlunamount = kdvsiz;
                    }

                    int dtid = (int)gcSales.GetFocusedRowCellValue("DTID");

                    AccountingProject.Entity.C1dtGridBuy dttoedit = C1dtGridBuy_Provider.GetC1dtGridBuyByDTID(dtid);
                    if (dttoedit != null)
                    {
                        dttoedit.PRDCTAMONT = kdvsiz;
                        dttoedit.PRDCTAMONT2 = kdvsiz;
                        dttoedit.PRDCTCODE = cp.PrdctCode;
                        dttoedit.PRDCTCOUNT = 1;
                        dttoedit.PRDCTDISC = 0;
                        dttoedit.PRDCTID = cp.ID;
                        dttoedit.PRDCTKDV = kdv;
                        dttoedit.PRDCTNAME = cp.PrdctName;
                        dttoedit.PRDCTTOTALAMONT = kdvlunamount;

                        C1dtGridBuy_Provider.UpdateC1dtGridBuy(dttoedit);
                    }

                    C1dtGridBuy_Provider.DeleteC1dtGridBuyByPIDandPCode();
                    cmbselectchangeeventisdelete = false;

                    C1dtGridBuy_Provider.InsertC1dtGridBuy(new C1dtGridBuy()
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

                    System.Data.DataTable dt = C1dtGridBuy_Provider.GetAllC1dtGridBuy();
                    this.gcSales.ItemsSource = dt;
                    isproductcodeenter = false;
                }
                else
                {
                    accmsgbox = new AccountingMsgBox("", "Ürün Kodu Hatalı!", "info");
                    accmsgbox.ShowDialog();
                }
            }
        }
        /// <summary>
        /// Adds one to an existing line: a count of 3 becomes 4, scaling its amounts by 4/3, so 300
        /// becomes 400. It clears rows through DeleteC1dtGridBuyByPIDandPAmount before adding the
        /// all-zero row.
        /// </summary>
        private void UpdateDTCount(List<int> result)
        {
            if (CheckUserInputDT())
            {
                UpdateDT(result[0], result[1], (result[1] + 1));

                AccountingProject.Facade.C1dtGridBuy_Provider.DeleteC1dtGridBuyByPIDandPAmount();

                AccountingProject.Facade.C1dtGridBuy_Provider.InsertC1dtGridBuy(new C1dtGridBuy()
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
        /// <summary>
        /// Removes one line and subtracts its values from the totals; a line total of 118 lowers
        /// the general total by 118. It returns the result of the delete call and rebinds the grid
        /// with the delete flag raised.
        /// </summary>
        private bool DeleteDT(int dtid)
        {
            bool result = false;
            AccountingProject.Entity.C1dtGridBuy cr = C1dtGridBuy_Provider.GetC1dtGridBuyByDTID(dtid);
            decimal amount = 0 - cr.PRDCTAMONT;
            decimal kdv = 0 - cr.PRDCTKDV;
            decimal disc = 0 - cr.PRDCTDISC;
            decimal totamount = 0 - cr.PRDCTTOTALAMONT;
            UpdateGeneralTotal(amount, kdv, disc, totamount);
            result = C1dtGridBuy_Provider.DeleteC1dtGridBuy(dtid);
            C1dtGridBuy_Provider.DeleteC1dtGridBuyByPIDandPCode();
            C1dtGridBuy_Provider.InsertC1dtGridBuy(new C1dtGridBuy()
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
            System.Data.DataTable dt = C1dtGridBuy_Provider.GetAllC1dtGridBuy();
            this.gcSales.ItemsSource = dt;
            cmbselectchangeeventisdelete = false;

            return result;
        }
        /// <summary>
        /// Same removal and blank-row upkeep as DeleteDT, without rebinding the grid. A missing row
        /// is skipped, and callers rebind afterwards.
        /// </summary>
        private void DeleteDTCombobx(int dtid)
        {
            AccountingProject.Entity.C1dtGridBuy cr = C1dtGridBuy_Provider.GetC1dtGridBuyByDTID(dtid);
            if (cr != null)
            {
                decimal amount = 0 - cr.PRDCTAMONT;
                decimal kdv = 0 - cr.PRDCTKDV;
                decimal disc = 0 - cr.PRDCTDISC;
                decimal totamount = 0 - cr.PRDCTTOTALAMONT;
                UpdateGeneralTotal(amount, kdv, disc, totamount);
                C1dtGridBuy_Provider.DeleteC1dtGridBuy(dtid);

                C1dtGridBuy_Provider.DeleteC1dtGridBuyByPIDandPCode();
                C1dtGridBuy_Provider.InsertC1dtGridBuy(new C1dtGridBuy()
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
        /// <summary>
        /// Rescales a line's amount, KDV, discount and total by newcount/oldcount and adds only the
        /// differences to the totals. PRDCTAMONT2 keeps the unit price. oldcount is a divisor and
        /// must not be 0; the count-cell handler only calls this for a non-zero old count.
        /// </summary>
        private void UpdateDT(int dtid, int oldcount, int newcount)
        {
            AccountingProject.Entity.C1dtGridBuy cr = C1dtGridBuy_Provider.GetC1dtGridBuyByDTID(dtid);
            if (cr != null)
            {
                decimal amount = cr.PRDCTAMONT;
                decimal kdv = cr.PRDCTKDV;
                decimal disc = cr.PRDCTDISC;
                decimal totalamount = cr.PRDCTTOTALAMONT;

                decimal namount = (amount * newcount) / oldcount;
                decimal nkdv = (kdv * newcount) / oldcount;
                decimal ndisc = (disc * newcount) / oldcount;
                decimal ntotalamount = (totalamount * newcount) / oldcount;

                cr.PRDCTAMONT = namount;
                cr.PRDCTAMONT2 = cr.PRDCTAMONT2;
                cr.PRDCTDISC = ndisc;
                cr.PRDCTKDV = nkdv;
                cr.PRDCTTOTALAMONT = ntotalamount;
                cr.PRDCTCOUNT = newcount;
                C1dtGridBuy_Provider.UpdateC1dtGridBuy(cr);

                decimal ramount = namount - amount;
                decimal rkdv = nkdv - kdv;
                decimal rdisc = ndisc - disc;
                decimal rtotalamount = ntotalamount - totalamount;
                UpdateGeneralTotal(ramount, rkdv, rdisc, rtotalamount);
            }
        }
        /// <summary>
        /// Adds the given deltas to the totals shown in the text boxes. For example, txtAmount
        /// "300" with amount -100 becomes "200". The boxes must hold numbers; after the '.' to ','
        /// swap they are parsed in the current culture.
        /// </summary>
        private void UpdateGeneralTotal(decimal amount, decimal kdv, decimal disc, decimal totalamount)
        {
            string resultof = txtAmount.Text.Trim();
            resultof = resultof.Replace('.', ',');
            decimal amountgen = Convert.ToDecimal(resultof);

            string resultof2 = txtTotalKDV.Text.Trim();
            resultof2 = resultof2.Replace('.', ',');
            decimal kdvgen = Convert.ToDecimal(resultof2);

            string resultof4 = txtTotalAmount.Text.Trim();
            resultof4 = resultof4.Replace('.', ',');
            decimal totalamountgen = Convert.ToDecimal(resultof4);

            //General Total
            decimal namountgen = amountgen + amount;
            txtAmount.Text = namountgen.ToString();

            decimal nkdvgen = kdvgen + kdv;
            txtTotalKDV.Text = nkdvgen.ToString();

            decimal ntotalamountgen = totalamountgen + totalamount;
            txtTotalAmount.Text = ntotalamountgen.ToString();
        }
        /// <summary>
        /// Recomputes the totals from scratch by summing every staging row. The blank entry row
        /// adds zeros.
        /// </summary>
        private void UpdateGeneralTotal()
        {
            decimal damount = 0;
            decimal dkdv = 0;
            decimal ddisc = 0;
            decimal dtotalamount = 0;

            //Hesapla
            System.Data.DataTable dt = C1dtGridBuy_Provider.GetAllC1dtGridBuy();

            // Sums in row order; discount is summed too, but only amount, KDV and total are shown.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                System.Data.DataRow r = dt.Rows[i];
                decimal amount = Convert.ToDecimal(r["PRDCTAMONT"]);
                decimal kdv = Convert.ToDecimal(r["PRDCTKDV"]);
                decimal disc = Convert.ToDecimal(r["PRDCTDISC"]);
                decimal totalamount = Convert.ToDecimal(r["PRDCTTOTALAMONT"]);

                damount = damount + amount;
                dkdv = dkdv + kdv;
                ddisc = ddisc + disc;
                dtotalamount = dtotalamount + totalamount;
            }

            //Update
            txtAmount.Text = damount.ToString();
            txtTotalKDV.Text = dkdv.ToString();
            txtTotalAmount.Text = dtotalamount.ToString();
        }

        /// <summary>
        /// For each staging row with a product, inserts a relation row under the last purchase ID
        /// and raises the product's stock by its count; stock 10 with count 3 becomes 13.
        /// PRDCTAMONT takes the unit price from PRDCTAMONT2. The loop stops at the first failed
        /// relation insert. With no product rows, result stays false.
        /// </summary>
        private bool InsertBygPrdctRelation()
        {
            bool result = false;
            int cid = C1Buying_Provider.GetC1BuyingLastID();
            System.Data.DataTable dt = C1dtGridBuy_Provider.GetAllC1dtGridBuy();

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                int pid = (int)dt.Rows[i]["PRDCTID"];
                int count = (int)dt.Rows[i]["PRDCTCOUNT"];

                // Rows with PRDCTID 0, such as the entry row, are skipped.
                if (pid != 0)
                {

                    //Add PrdctID to ccPrdctSID
                    result = C1BuyingProductsRelation_Provider.InsertC1BuyingProductsRelation(new AccountingProject.Entity.C1BuyingProductsRelation()
                        {
                            BygPrdctSID = cid,
                            BygPrdctPID = pid,
                            BygPrdctPCount = count,
                            PRDCTAMONT = (decimal)dt.Rows[i]["PRDCTAMONT2"],
                            PRDCTDISC = 0,
                            PRDCTKDV = (decimal)dt.Rows[i]["PRDCTKDV"],
                            PRDCTTOTALAMONT = (decimal)dt.Rows[i]["PRDCTTOTALAMONT"]
                        });


                    //Update Product Stock
                    if (result)
                    {
                        AccountingProject.Entity.C1Products pr = AccountingProject.Facade.C1Products_Provider.GetC1ProductsByID(pid);
                        if (pr != null)
                        {
                            pr.PrdctStock = pr.PrdctStock + count;
                            result = AccountingProject.Facade.C1Products_Provider.UpdateC1Products(pr);
                        }
                    }
                    else
                        break;
                }
            }
            return result;
        }
        /// <summary>
        /// Undoes the stock increase of a purchase from its relation rows; stock 13 with count 3
        /// goes back to 10. It must run before the relation rows are deleted, because it reads
        /// them.
        /// </summary>
        private void RollBackUpdateProductStock(int delsalesid)
        {
            var result = AccountingProject.Facade.C1BuyingProductsRelation_Provider.GetC1BuyingProductsRelationByBygPrdctSID(delsalesid);

            if (result != null)
            {
                foreach (var rs in result)
                {
                    int pid = rs.BygPrdctPID;
                    AccountingProject.Entity.C1Products pr = AccountingProject.Facade.C1Products_Provider.GetC1ProductsByID(pid);
                    if (pr != null)
                    {
                        pr.PrdctStock = pr.PrdctStock - rs.BygPrdctPCount;
                        AccountingProject.Facade.C1Products_Provider.UpdateC1Products(pr);
                    }

                }
            }
        }

        /// <summary>
        /// Writes one cashiering row for the purchase, marked as a buy (CashEnter false,
        /// CashSalesBuy true). The amount depends on the payment method.
        /// </summary>
        private bool InsertCashExit()
        {
            bool result = false;
            AccountingProject.Entity.C1Cashiering cc = new AccountingProject.Entity.C1Cashiering();
            cc.CashRecDate = DateTime.Now;
            cc.CashCstCode = txtCustCode.Text;
            cc.CashCstName = cbeCustomers.Text.Trim();
            cc.CashInvoiceNo = txtInvoiceNo.Text;
            cc.CashInvoiceDate = Convert.ToDateTime(deDate.DateTime.ToString("dd.MM.yyyy"));
            cc.CashExpType = cbeIncType.Text;
            cc.CashDetails = "Alış Fişinden Otomatik Girilmiştir.";
            cc.CashPaymentInstallment = cshpayins;
            cc.CashEnter = false; cc.CashSalesBuy = true;
            // "Hesap" methods record only the down payment, as "Alış-Peşinat". An empty or zero
            // cash amount writes nothing and still returns true.
            if (cbePaymentMethod.Text.Contains("Hesap"))
            {
                if (txtCash.Text != "")
                {
                    decimal cash = Convert.ToDecimal(txtCash.Text.Trim());
                    if (cash != 0)
                    {
                        cc.CashPayType = "Alış-Peşinat";

                        string result2 = txtCash.Text.Trim();
                        result2 = result2.Replace('.', ',');
                        cc.CashAmount = Convert.ToDecimal(result2);

                        result = C1Cashiering_Provider.InsertC1Cashiering(cc);
                    }
                    else
                        result = true;
                }
                else
                    result = true;
            }
            else if (cbePaymentMethod.Text.Contains("Çek"))
            {
                // Cheque and voucher payments record the cheque or voucher amount held in
                // chqvchamnt, not the invoice total.
                cc.CashPayType = "Alış-Çek";
                cc.CashAmount = chqvchamnt;

                result = C1Cashiering_Provider.InsertC1Cashiering(cc);
            }
            else if (cbePaymentMethod.Text.Contains("Senet"))
            {
                cc.CashPayType = "Alış-Senet";
                cc.CashAmount = chqvchamnt;

                result = C1Cashiering_Provider.InsertC1Cashiering(cc);
            }
            else
            {
                // Any other method records the full general total, with the method text added to
                // the pay type.
                cc.CashPayType = "Alış-" + cbePaymentMethod.Text;

                string result2 = txtTotalAmount.Text.Trim();
                result2 = result2.Replace('.', ',');
                cc.CashAmount = Convert.ToDecimal(result2);

                result = C1Cashiering_Provider.InsertC1Cashiering(cc);
            }

            return result;
        }
        /// <summary>
        /// Recomputes every product line from the product's current buy price and KDV rate times
        /// the line's count, and resets the discount to 0. Count 3, price 100 and rate 18 without
        /// kdv0 give amount 300, KDV 54 and total 354. Rows with an empty code, such as the entry
        /// row, are left alone.
        /// </summary>
        private void UpdateDTKDV(bool kdv0)
        {
            List<int> dtids = AccountingProject.Facade.C1dtGridBuy_Provider.GetAllC1dtGridBuyDTID();
            foreach (int dtid in dtids)
            {
                AccountingProject.Entity.C1dtGridBuy dtg = AccountingProject.Facade.C1dtGridBuy_Provider.GetC1dtGridBuyByDTID(dtid);
                string prdctcode = dtg.PRDCTCODE;
                if (prdctcode != "")
                {
                    AccountingProject.Entity.C1Products cp = AccountingProject.Facade.C1Products_Provider.GetC1ProductsByPrdctCode(prdctcode);
                    if (cp != null)
                    {
                        int prdctcount = dtg.PRDCTCOUNT;
                        decimal kdvsiz = cp.PrdctBuyAmount;
                        decimal kdv = 0;
                        int kdvrate = cp.PrdctKdvRate;
                        decimal kdvlunamount = 0;
                        if (!kdv0)
                        {
                            kdv = kdvsiz * kdvrate / 100;
                            kdvlunamount = kdvsiz + kdv;
                        }
                        else
                        {
                            kdv = 0;
                            kdvlunamount = kdvsiz;
                        }

                        decimal amount = kdvsiz * prdctcount;
                        decimal kdvam = kdv * prdctcount;
                        decimal disca = 0;
                        decimal totalam = kdvlunamount * prdctcount;

                        dtg.PRDCTAMONT = amount;
                        dtg.PRDCTAMONT2 = kdvsiz;
                        dtg.PRDCTKDV = kdvam;
                        dtg.PRDCTDISC = disca;
                        dtg.PRDCTTOTALAMONT = totalam;

                        AccountingProject.Facade.C1dtGridBuy_Provider.UpdateC1dtGridBuy(dtg);
                    }
                }
            }
            UpdateGeneralTotal();

            //refresh grid
            isproductcodeenter = true;
            // Rebound with isproductcodeenter raised, so the row combos do not treat the refresh
            // as a selection.
            System.Data.DataTable dt = AccountingProject.Facade.C1dtGridBuy_Provider.GetAllC1dtGridBuy();
            this.gcSales.ItemsSource = dt;
            isproductcodeenter = false;
        }

        /// <summary>
        /// Writes the statement rows for the customer. The first row adds the general total to the
        /// last balance: a balance of 500 plus 118 gives 618. It runs only after the cash row
        /// succeeds.
        /// </summary>
        private void InsertAccStatement()
        {
            int custid = (int)cbeCustomers.EditValue;

            //ACCSTT BALANCE
            decimal belance = AccountingProject.Facade.C1AccountingStatement_Provider.GetC1AccountingStatementLastAccBalanceAmount(custid);

            //INSERT SALES AMOUNT
            AccountingProject.Entity.C1AccountingStatement acc = new AccountingProject.Entity.C1AccountingStatement();
            // The payment date is the purchase date combined with the current time of day, as
            // "dd.MM.yyyy HH:mm:ss", parsed in the current culture.
            acc.AccCustID = custid;
            DateTime dtnow = DateTime.Now;
            acc.AccRecDate = dtnow;
            acc.AccPaymentPeriod = "ALIŞ";
            string dt = this.deDate.DateTime.ToString("dd.MM.yyyy");
            string hr = dtnow.Hour.ToString().PadLeft(2, '0');
            string mn = dtnow.Minute.ToString().PadLeft(2, '0');
            string sc = dtnow.Second.ToString().PadLeft(2, '0');
            dt = dt + " " + hr + ":" + mn + ":" + sc;
            acc.AccPaymentDate = Convert.ToDateTime(dt);

            string resultof2 = txtTotalAmount.Text.Trim();
            resultof2 = resultof2.Replace('.', ',');
            decimal amount2 = Convert.ToDecimal(resultof2);

            acc.AccAmount = amount2;
            acc.AccBalanceAmount = belance + amount2;
            if (txtSlsDetail.Text.Trim() == "")
                acc.AccPaymentNote = amount2.ToString("#,#.00 ₺") + " - ALIŞ";
            else
                acc.AccPaymentNote = txtSlsDetail.Text.Trim();
            acc.AccCashPaymentInstallment = cshpayins;
            acc.AccSttExIncType = cbeIncType.Text;

            bool insertcust = AccountingProject.Facade.C1AccountingStatement_Provider.InsertC1AccountingStatement(acc);

            //INSERT PEŞİN AMOUNT
            if (insertcust)
            {
                // The payment row is written only when the purchase row was inserted, and it
                // starts from that row's balance. Its period defaults to "NAKİT".
                AccountingProject.Entity.C1AccountingStatement acc2 = new AccountingProject.Entity.C1AccountingStatement();
                acc2.AccCustID = custid;
                acc2.AccRecDate = DateTime.Now;
                acc2.AccPaymentPeriod = "NAKİT";
                acc2.AccPaymentDate = Convert.ToDateTime(dt);
                acc2.AccCashPaymentInstallment = cshpayins;
                acc2.AccSttExIncType = cbeIncType.Text;
                // "Hesap" methods book only a non-zero down payment: cash 50 gives an amount of
                // -50 and a balance of 618 - 50 = 568.
                if (cbePaymentMethod.Text.Contains("Hesap"))
                {
                    acc2.AccPaymentPeriod = "PEŞİNAT";

                    string resultof = txtCash.Text.Trim();
                    resultof = resultof.Replace('.', ',');
                    decimal amount = Convert.ToDecimal(resultof);

                    if (amount != 0)
                    {
                        acc2.AccAmount = 0 - amount;
                        acc2.AccBalanceAmount = acc.AccBalanceAmount - amount;
                        if (txtSlsDetail.Text.Trim() == "")
                            acc2.AccPaymentNote = amount.ToString("#,#.00 ₺") + " - NAKİT";
                        else
                            acc2.AccPaymentNote = txtSlsDetail.Text.Trim();
                        AccountingProject.Facade.C1AccountingStatement_Provider.InsertC1AccountingStatement(acc2);
                    }
                }
                else if (cbePaymentMethod.Text.Contains("Çek"))
                {
                    // Cheque and voucher rows subtract the cheque or voucher amount; the default
                    // note still shows the general total.
                    acc2.AccAmount = 0 - chqvchamnt;
                    acc2.AccBalanceAmount = acc.AccBalanceAmount - chqvchamnt;
                    if (txtSlsDetail.Text.Trim() == "")
                        acc2.AccPaymentNote = amount2.ToString("#,#.00 ₺") + " - ÇEK";
                    else
                        acc2.AccPaymentNote = txtSlsDetail.Text.Trim();
                    AccountingProject.Facade.C1AccountingStatement_Provider.InsertC1AccountingStatement(acc2);
                }
                else if (cbePaymentMethod.Text.Contains("Senet"))
                {
                    acc2.AccAmount = 0 - chqvchamnt;
                    acc2.AccBalanceAmount = acc.AccBalanceAmount - chqvchamnt;
                    if (txtSlsDetail.Text.Trim() == "")
                        acc2.AccPaymentNote = amount2.ToString("#,#.00 ₺") + " - SENET";
                    else
                        acc2.AccPaymentNote = txtSlsDetail.Text.Trim();
                    AccountingProject.Facade.C1AccountingStatement_Provider.InsertC1AccountingStatement(acc2);
                }
                else
                {
                    // Other methods pay in full: the total is subtracted again, so the balance
                    // returns to its previous value.
                    acc2.AccAmount = 0 - amount2;
                    acc2.AccBalanceAmount = acc.AccBalanceAmount - amount2;
                    if (txtSlsDetail.Text.Trim() == "")
                        acc2.AccPaymentNote = amount2.ToString("#,#.00 ₺") + " - NAKİT";
                    else
                        acc2.AccPaymentNote = txtSlsDetail.Text.Trim();
                    AccountingProject.Facade.C1AccountingStatement_Provider.InsertC1AccountingStatement(acc2);
                }
            }
        }

        /// <summary>
        /// True when the code parses as an Int32: "000015" passes, while "00A1" and a value too
        /// large for Int32 both fail through the catch.
        /// </summary>
        private bool ControlPrdctCodeIsNumber(string pcode)
        {
            bool result = false;
            try
            {
                int val = Convert.ToInt32(pcode);
                result = true;
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// The demo limit applies only when the IsDemoProg resource is "1". Then 20 or more stored
        /// purchases block a new one: with 19 saved, the 20th is still allowed. A null purchase
        /// list allows saving.
        /// </summary>
        private bool ControlDemoLimit()
        {
            bool demoisopen = AccountingProject.Properties.Resources.IsDemoProg == "1" ? true : false;
            bool result = true;

            if (demoisopen)
            {
                System.Data.DataTable salestable = AccountingProject.Facade.C1Buying_Provider.GetAllC1BuyingList();
                if (salestable != null)
                {
                    if (salestable.Rows.Count >= 20)
                        result = false;
                }
            }
            return result;
        }

        private void UserAuthentication()
        {
            // A local IniFile on the same path shadows the field, so this method also works before
            // the field is assigned. The login name defaults to a single space when the key is
            // missing.
            AccountingProject.DataAccess.IniFile myInfile = new AccountingProject.DataAccess.IniFile(System.Windows.Forms.Application.StartupPath + "\\settings.ini");
            string username = myInfile.GetString("USER", "login", " ");
            Entity.C1Users user = C1Users_Provider.GetC1UsersByUserName(username);
            // A known user sets the insert permission, selects themselves in cbePerson by ID and
            // is stored as bygperson. An unknown user leaves is_ins false.
            if (user != null)
            {
                is_ins = user.IsInsert;
                this.cbePerson.EditValue = user.ID;
                myInfile.WriteString("Buying", "bygperson", user.NameSurname);
            }
        }
        #endregion


    }
}
