/*
 * Records cheques and vouchers through two forms on one control, each with its own validation,
 * optional attached file and insert path. On load, UserAuthentication looks up the user named in
 * settings.ini and copies that user's insert permission into is_ins. Both save buttons read is_ins
 * before calling InsertCheque or InsertVoucher. Each insert first checks a 20-record limit, then
 * validates the form, parses the amount, builds the entity, copies any attached file into
 * ChequeFolder under the startup path, stores it through the provider and clears the form on
 * success. accmsgbox and is_ins are shared by both forms.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using DevExpress.Xpf.Editors;
using System.Data;

using Microsoft.Win32;
using System.IO;
using AccountingProject.Entity;
using AccountingProject.Facade;
using System.Windows.Threading;
using AccountingProject.DataAccess;
using AccountingProject.View;
using DevExpress.Xpf.WindowsUI;
using DevExpress.Xpf.Core.Native;


namespace AccountingProject.View
{
    /// <summary>
    /// Interaction logic for AccountingCheque.xaml
    /// </summary>
    public partial class AccountingCheque : UserControl
    {
        /// <summary>
        /// Holds whichever message dialog was shown last; every warning, success or permission
        /// message replaces it with a new AccountingMsgBox.
        /// </summary>
        AccountingMsgBox accmsgbox = null;
        /// <summary>
        /// Starts false and stays false when the user lookup returns null, so a user who cannot be
        /// found gets the no-permission message on both save buttons.
        /// </summary>
        bool is_ins = false;

        public AccountingCheque()
        {
            InitializeComponent();
        }

        /// <summary>
        /// UserAuthentication runs first so is_ins is set before the user can reach either save
        /// button; the customer lists are loaded before focus moves to the cheque type box.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            UserAuthentication();

            Window win = Window.GetWindow(this);
            // The handler is attached to the whole window while this control is loaded.
            win.KeyDown += new KeyEventHandler(window_KeyDown);
            // Removes the same handler on Unloaded, pairing each Loaded attach with a detach so
            // the window stops routing keys to this control once it leaves the visual tree.
            Unloaded += delegate { win.KeyDown -= window_KeyDown; };

            paoc.Header = "Çek & Senet";
            // The bank picker stays hidden until cmbChequeType_SelectionChanged sees index 1.
            btnBank.Visibility = System.Windows.Visibility.Collapsed;
            // Both issue-date editors start at today's date in dd.MM.yyyy form, and each ClearText
            // or ClearTextVoucher call resets its date to today again.
            deVerilisTarih.Text = DateTime.Now.ToString("dd.MM.yyyy");
            deVoucherVerilisTarih.Text = DateTime.Now.ToString("dd.MM.yyyy");

            LoadCustomer();
            cmbChequeType.Focus();
        }
        /// <summary>
        /// Fires for every Back key press reaching the window while this control is loaded; it goes
        /// back only when the control sits inside a NavigationFrame and does nothing otherwise.
        /// </summary>
        void window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Back)
            {
                NavigationFrame navFrame = LayoutHelper.FindParentObject<NavigationFrame>(this);
                if (navFrame != null)
                {
                    navFrame.GoBack();  
                }
            }
        }

        /// <summary>
        /// Unlike the Back key handler, this sets BackNavigationMode to PreviousScreen before
        /// calling GoBack.
        /// </summary>
        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            NavigationFrame navFrame = LayoutHelper.FindParentObject<NavigationFrame>(this);
            if (navFrame != null)
            {
                navFrame.BackNavigationMode = DevExpress.Xpf.WindowsUI.BackNavigationMode.PreviousScreen;
                navFrame.GoBack();
            }
        }

        /// <summary>
        /// Loads customer IDs and titles once and binds the same DataTable instance to both the
        /// cheque and the voucher customer combos.
        /// </summary>
        private void LoadCustomer()
        {
            DataTable dtb = C1Customers_Provider.GetAllC1CustomersIDandTitle();
            
            /////// Carilerin boş satırı için
            DataRow dr = dtb.NewRow();
            dr["ID"] = 0;
            dr["CustTitle"] = "";
            // Inserting at position 0 puts the empty entry first in both lists, so a customer
            // selection can be cleared back to blank text.
            dtb.Rows.InsertAt(dr, 0);
            ///////

            cbeCustomers.ItemsSource = dtb;
            cbeCustomers2.ItemsSource = dtb;
        }

        /// <summary>
        /// Stores the selected file's short name in txtofd and its full path in txtofdlong;
        /// InsertCheque treats a non-empty txtofd as the signal to attach a file and copies from
        /// txtofdlong. Cancelling the dialog leaves both fields unchanged.
        /// </summary>
        private void btnAddFolder_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Title = "Dosya Ekle";

                bool? result = dlg.ShowDialog();
                if (result.Value == true)
                {
                    txtofd.Text = dlg.SafeFileName;
                    txtofdlong.Text = dlg.FileName;
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Permission gate: InsertCheque runs only when the loaded user has IsInsert set.
        /// </summary>
        private void btnCmpSave_Click(object sender, RoutedEventArgs e)
        {
            if (is_ins)
            {
                InsertCheque();
            }
            else
            {
                accmsgbox = new AccountingMsgBox("Ekleme Yetkiniz Yok!", "Lütfen Sistem Yöneticisine Haber Veriniz.", "info");
                accmsgbox.ShowDialog();
            }
        }

        /// <summary>
        /// When the SelectBank dialog is confirmed, its slctid is passed to LoadBank, which
        /// overwrites the bank, branch, account and IBAN fields.
        /// </summary>
        private void btnBank_Click(object sender, RoutedEventArgs e)
        {
            SelectBank sb = new SelectBank();
            bool? res = sb.ShowDialog();
            if (res.Value)
            {
                int id = sb.slctid;
                LoadBank(id);
            }
        }

        /// <summary>
        /// Only index 1 shows the bank picker; every other index, including -1 when nothing is
        /// selected, hides it.
        /// </summary>
        private void cmbChequeType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cmbChequeType.SelectedIndex == 1)
            {
                btnBank.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                btnBank.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Copies the chosen customer's title into the name-on-cheque field, or empties that field
        /// when the blank entry is chosen.
        /// </summary>
        private void cbeCustomers_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            if (cbeCustomers.Text != "")
            {
                txtCekUzerindeYazanIsim.Text = cbeCustomers.Text;
            }
            else
            {
                txtCekUzerindeYazanIsim.Text = "";
            }
        }

        /// <summary>
        /// Resets the cheque form after a successful insert. The issue date goes back to today
        /// instead of empty, and the attachment fields are cleared so the next cheque does not
        /// reuse the previous file.
        /// </summary>
        private void ClearText()
        {
            cmbChequeType.Text = "";
            txtAccountNo.Text = "";
            txtAmount.Clear();
            txtBankName.Text = "";
            txtBranchCode.Text = "";
            txtBranchName.Text = "";
            txtCekTeslimAlan.Text = "";
            txtCekUzerindeYazanIsim.Text = "";
            txtChequeNo.Text = "";
            txtCiro2.Text = "";
            txtCiro3.Text = "";
            txtCiro1.Text = "";
            txtDetail.Text = "";
            txtIban.Text = "";
            txtKesideci.Text = "";
            txtKesideYeri.Text = "";
            txtDurum.Text = "";

            deDate.Text = "";
            deVerilisTarih.Text = DateTime.Now.ToString("dd.MM.yyyy");

            txtofd.Text = "";
            txtofdlong.Text = "";

            cbeCustomers.Text = "";
        }

        /// <summary>
        /// Checks required fields in a fixed order and stops at the first failure, showing a
        /// warning, focusing that field and returning false. With both cheque number and bank name
        /// empty, only the cheque number warning appears. IBAN, endorsers, drawer, place, state and
        /// details are optional.
        /// </summary>
        private bool CheckUserInput()
        {
            if (cmbChequeType.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Çek Türü Seçiniz!", "warning");
                accmsgbox.ShowDialog();
                cmbChequeType.Focus();
                return false;
            }
            else if (txtChequeNo.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Çek No Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtChequeNo.Focus();
                return false;
            }
            else if (txtBankName.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Banka Adı Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtBankName.Focus();
                return false;
            }
            else if (txtBranchCode.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Şube Kodu Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtBranchCode.Focus();
                return false;
            }
            else if (txtBranchName.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Şube Adı Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtBranchName.Focus();
                return false;
            }
            else if (txtAccountNo.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Hesap No Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtAccountNo.Focus();
                return false;
            }
            else if (txtAmount.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Çek Tutarı Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtAmount.Focus();
                return false;
            }
            else if (txtAmount.Text == "0")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Çek Tutarı Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtAmount.Focus();
                return false;
            }
            else if (deDate.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Vade Tarihi Giriniz!", "warning");
                accmsgbox.ShowDialog();
                deDate.Focus();
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Fills the bank fields from the stored company bank record; when no record matches the
        /// id, the fields keep their current contents.
        /// </summary>
        private void LoadBank(int id)
        {
            C1CompanyBank cmpbank = C1CompanyBank_Provider.GetC1CompanyBankByID(id);
            if (cmpbank != null)
            {
                txtAccountNo.Text = cmpbank.CmpAccountNo;
                txtBankName.Text = cmpbank.CmpBankName;
                txtBranchCode.Text = cmpbank.CmpBranchCode;
                txtBranchName.Text = cmpbank.CmpBranchName;
                txtIban.Text = cmpbank.CmpIban;
            }
        }

        /// <summary>
        /// Steps run in this order: demo limit, field validation, amount parsing, entity building,
        /// file copy, database insert. Because the limit is checked first, the limit warning
        /// appears once 20 cheques exist, whatever the form holds.
        /// </summary>
        private void InsertCheque()
        {
            if (ControlDemoLimitCheque())
            {
                if (CheckUserInput())
                {
                    C1Cheque chq = new C1Cheque();

                    chq.ChqAccountNo = txtAccountNo.Text.Trim();

                    string amountstr = txtAmount.Text.Trim();
                    // Dots become commas before TryParse, which uses the current culture; under a
                    // culture with a comma decimal separator, "12.5" becomes "12,5" and parses as
                    // 12.5.
                    amountstr = amountstr.Replace('.', ',');
                    // Non-numeric text such as "abc" is refused here with a warning;
                    // CheckUserInput only rejects "" and the literal "0", so "0.00" or "00" pass
                    // validation and reach this line.
                    decimal amount;
                    if (!decimal.TryParse(amountstr, out amount))
                    {
                        accmsgbox = new AccountingMsgBox("", "Lütfen Çek Tutarı Giriniz!", "warning");
                        accmsgbox.ShowDialog();
                        txtAmount.Focus();
                        return;
                    }
                    chq.CVAmount = amount;

                    // Bank code and customer name are always stored empty; the customer combo only
                    // affects the data through the name-on-cheque text it fills.
                    chq.ChqBankCode = "";
                    chq.ChqBankName = txtBankName.Text.Trim();
                    chq.ChqBranchCode = txtBranchCode.Text.Trim();
                    chq.ChqBranchName = txtBranchName.Text.Trim();
                    chq.ChqCekUzYazanAd = txtCekUzerindeYazanIsim.Text.Trim();
                    chq.ChqCiro1 = txtCiro1.Text.Trim();
                    chq.ChqCiro2 = txtCiro2.Text.Trim();
                    chq.ChqCiro3 = txtCiro3.Text.Trim();
                    chq.ChqCustomerName = "";
                    chq.ChqDetail = txtDetail.Text.Trim();
                    chq.ChqIban = txtIban.Text.Trim();
                    chq.ChqKesideci = txtKesideci.Text.Trim();
                    chq.ChqKesideYeri = txtKesideYeri.Text.Trim();
                    chq.CVNo = txtChequeNo.Text.Trim();
                    // The record date keeps the full current timestamp, while the due and issue
                    // dates below are reduced to whole days.
                    chq.ChqRecDate = DateTime.Now;
                    chq.ChqState = txtDurum.Text.Trim();
                    chq.ChqTeslimAlan = txtCekTeslimAlan.Text.Trim();
                    chq.CVType = cmbChequeType.Text;
                    // Formatting to "dd.MM.yyyy" and converting back drops the time of day, so any
                    // time on the editor becomes midnight; Convert.ToDateTime reads the string
                    // with the current culture.
                    chq.CVVadeTarih = Convert.ToDateTime(deDate.DateTime.ToString("dd.MM.yyyy"));
                    chq.CVVerilisTarih = Convert.ToDateTime(deVerilisTarih.DateTime.ToString("dd.MM.yyyy"));
                    chq.ChqIsOk = "1";

                    string targetFileName = "";

                    if (txtofd.Text != "")
                    {
                        string sourceFilePath = txtofdlong.Text.Trim();
                        string file = txtofd.Text.Trim();
                        // Appending the current tick count gives each copy its own name, for
                        // example "scan.pdf" becomes "scan_<ticks>.pdf", so repeated attachments
                        // of the same file keep separate copies.
                        string ticks = DateTime.Now.Ticks.ToString();
                        targetFileName = System.IO.Path.GetFileNameWithoutExtension(file) + "_" + ticks + System.IO.Path.GetExtension(file);
                        // Combining with a folder name that ends in a backslash lets the file name
                        // be appended by plain concatenation to form the full target path.
                        string targetFilePath = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "ChequeFolder\\");
                        targetFilePath = targetFilePath + "" + targetFileName;

                        // The copy runs before the database insert, so the file stays in
                        // ChequeFolder even when InsertC1Cheque returns false.
                        System.IO.File.Copy(sourceFilePath, targetFilePath);

                        // Only the generated file name is stored, not the folder; readers of
                        // ChqPath must join it with ChequeFolder under the startup path.
                        chq.ChqPath = targetFileName;
                    }
                    else
                    {
                        chq.ChqPath = "";
                    }

                    bool kontrol = C1Cheque_Provider.InsertC1Cheque(chq);
                    // When the insert reports false, no message is shown and the form keeps its
                    // values, so the user can try again.
                    if (kontrol)
                    {
                        accmsgbox = new AccountingMsgBox("", "Çek Başarıyla Eklendi.", "ok");
                        accmsgbox.ShowDialog();
                        ClearText();
                    }
                }
            }
            else
            {
                accmsgbox = new AccountingMsgBox("Demo Sürümü Limitine Ulaştınız!", "Artık Çek Ekleme İşlemi Yapamazsınız.", "warning");
                accmsgbox.ShowDialog();
            }
        }

        /// <summary>
        /// Counts every stored cheque row: 19 rows allows another insert, 20 or more blocks it. A
        /// null table from the provider is treated as under the limit.
        /// </summary>
        private bool ControlDemoLimitCheque()
        {
            bool isok = true;
            DataTable dtb = C1Cheque_Provider.GetAllC1Cheque();
            if (dtb != null)
            {
                if (dtb.Rows.Count >= 20)
                {
                    isok = false;
                }
            }
            return isok;
        }

        /// <summary>
        /// Reads the "login" key of the USER section from settings.ini in the startup folder,
        /// defaulting to a single space when the key is absent, then copies that user's IsInsert
        /// flag into is_ins.
        /// </summary>
        private void UserAuthentication()
        {
            IniFile ini = new IniFile(System.Windows.Forms.Application.StartupPath + "\\settings.ini");
            string username = ini.GetString("USER", "login", " ");
            C1Users user = C1Users_Provider.GetC1UsersByUserName(username);
            if (user != null)
            {
                is_ins = user.IsInsert;
            }
        }

        #region VOUCHER

        /// <summary>
        /// Same picker as the cheque form, but writes to txtvofd and txtvofdlong, which
        /// InsertVoucher reads.
        /// </summary>
        private void btnVoucherAddFolder_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Title = "Dosya Ekle";

                bool? result = dlg.ShowDialog();
                if (result.Value == true)
                {
                    txtvofd.Text = dlg.SafeFileName;
                    txtvofdlong.Text = dlg.FileName;
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Same permission gate as the cheque save button, using the same is_ins value.
        /// </summary>
        private void btnVoucherSave_Click(object sender, RoutedEventArgs e)
        {
            if (is_ins)
            {
                InsertVoucher();
            }
            else
            {
                accmsgbox = new AccountingMsgBox("Ekleme Yetkiniz Yok!", "Lütfen Sistem Yöneticisine Haber Veriniz.", "info");
                accmsgbox.ShowDialog();
            }
        }

        /// <summary>
        /// Any non-blank selection is read as an int customer id and its address and title fill the
        /// payer fields; choosing the blank entry takes the else branch and clears them.
        /// </summary>
        private void cbeCustomers2_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            if (cbeCustomers2.Text != "")
            {
                int id = (int)cbeCustomers2.EditValue;
                C1Customers _customer = C1Customers_Provider.GetC1CustomersByID(id);
                if (_customer != null)
                {
                    txtOdeyecekAdres.Text = _customer.CustAdress;
                    txtOdeyecekAdSoyad.Text = _customer.CustTitle;

                    // An empty tax office means CustTaxNo is shown as the TC number with the tax
                    // office and tax number fields cleared; otherwise the tax office and tax
                    // number are shown and the TC number is cleared.
                    if (_customer.CustTaxOffice == "")
                    {
                        txtOdeyecekTCNo.Text = _customer.CustTaxNo;
                        txtOdeyecekVergiDaire.Text = "";
                        txtOdeyecekVergiNo.Text = "";
                    }
                    else
                    {
                        txtOdeyecekTCNo.Text = "";
                        txtOdeyecekVergiDaire.Text = _customer.CustTaxOffice;
                        txtOdeyecekVergiNo.Text = _customer.CustTaxNo;
                    }                    
                }
            }
            else
            {
                txtOdeyecekAdres.Text = "";
                txtOdeyecekAdSoyad.Text = "";
                txtOdeyecekTCNo.Text = "";
                txtOdeyecekVergiDaire.Text = "";
                txtOdeyecekVergiNo.Text = "";
            }
        }

        /// <summary>
        /// Resets the voucher form after a successful insert, including payer, guarantor (Kefil)
        /// and attachment fields; the issue date returns to today.
        /// </summary>
        private void ClearTextVoucher()
        {
            cmbVoucherType.Text = "";
            txtVoucherNo.Text = "";
            txtVoucherAmount.Clear();
            deVoucherDate.Text = "";
            deVoucherVerilisTarih.Text = DateTime.Now.ToString("dd.MM.yyyy");
            txtAhzolusTur.Text = "";
            txtSenetUzerindeYazanIsim.Text = "";
            txtSelahiyetli.Text = "";
            txtVoucherDetail.Text = "";

            txtOdeyecekAdres.Text = "";
            txtOdeyecekAdSoyad.Text = "";
            txtOdeyecekTCNo.Text = "";
            txtOdeyecekVergiDaire.Text = "";
            txtOdeyecekVergiNo.Text = "";

            txtKefilAdres.Text = "";
            txtKefilAdSoyad.Text = "";
            txtKefilTCNo.Text = "";
            txtKefilVergiDaire.Text = "";
            txtKefilVergiNo.Text = "";

            txtvofd.Text = "";
            txtvofdlong.Text = "";

            cbeCustomers2.Text = "";
        }

        /// <summary>
        /// Same first-failure-wins pattern as CheckUserInput, but only type, number, amount (empty
        /// or exactly "0") and due date are required; payer and guarantor details may stay empty.
        /// </summary>
        private bool CheckUserInputVoucher()
        {
            if (cmbVoucherType.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Senet Türü Seçiniz!", "warning");
                accmsgbox.ShowDialog();
                cmbVoucherType.Focus();
                return false;
            }
            else if (txtVoucherNo.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Senet No Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtVoucherNo.Focus();
                return false;
            }
            else if (txtVoucherAmount.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Senet Tutarı Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtVoucherAmount.Focus();
                return false;
            }
            else if (txtVoucherAmount.Text == "0")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Senet Tutarı Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtVoucherAmount.Focus();
                return false;
            }
            else if (deVoucherDate.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Vade Tarihi Giriniz!", "warning");
                accmsgbox.ShowDialog();
                deVoucherDate.Focus();
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Mirrors InsertCheque step for step, using the voucher limit, voucher validation and
        /// C1Voucher_Provider; the voucher type text is trimmed before it is stored.
        /// </summary>
        private void InsertVoucher()
        {
            if (ControlDemoLimitVoucher())
            {
                if (CheckUserInputVoucher())
                {
                    C1Voucher vch = new C1Voucher();

                    vch.VchAhzolusTur = txtAhzolusTur.Text.Trim();

                    string amountstr = txtVoucherAmount.Text.Trim();
                    // Same dot-to-comma replacement as the cheque amount, so both forms accept the
                    // same amount spellings.
                    amountstr = amountstr.Replace('.', ',');
                    decimal amount;
                    if (!decimal.TryParse(amountstr, out amount))
                    {
                        accmsgbox = new AccountingMsgBox("", "Lütfen Senet Tutarı Giriniz!", "warning");
                        accmsgbox.ShowDialog();
                        txtVoucherAmount.Focus();
                        return;
                    }
                    vch.CVAmount = amount;

                    vch.VchDetail = txtVoucherDetail.Text.Trim();
                    vch.VchKefilAdres = txtKefilAdres.Text.Trim();
                    vch.VchKefilAdSoyad = txtKefilAdSoyad.Text.Trim();
                    vch.VchKefilTCNo = txtKefilTCNo.Text.Trim();
                    vch.VchKefilVergiDairesi = txtKefilVergiDaire.Text.Trim();
                    vch.VchKefilVergiNo = txtKefilVergiNo.Text.Trim();
                    vch.CVNo = txtVoucherNo.Text.Trim();
                    vch.VchOdeyecekAdres = txtOdeyecekAdres.Text.Trim();
                    vch.VchOdeyecekAdSoyad = txtOdeyecekAdSoyad.Text.Trim();
                    vch.VchOdeyecekTCNo = txtOdeyecekTCNo.Text.Trim();
                    vch.VchOdeyecekVergiDairesi = txtOdeyecekVergiDaire.Text.Trim();
                    vch.VchOdeyecekVergiNo = txtOdeyecekVergiNo.Text.Trim();
                    vch.VchRecDate = DateTime.Now;
                    vch.VchSelahiyetliMahkeme = txtSelahiyetli.Text.Trim();
                    vch.VchSenetUzYazanAd = txtSenetUzerindeYazanIsim.Text.Trim();
                    vch.CVType = cmbVoucherType.Text.Trim();
                    // The round trip through "dd.MM.yyyy" again strips the time, leaving only the
                    // calendar day for the due and issue dates.
                    vch.CVVadeTarih = Convert.ToDateTime(deVoucherDate.DateTime.ToString("dd.MM.yyyy"));
                    vch.CVVerilisTarih = Convert.ToDateTime(deVoucherVerilisTarih.DateTime.ToString("dd.MM.yyyy"));
                    vch.VchIsOk = "1";

                    string targetFileName = "";

                    if (txtvofd.Text != "")
                    {
                        string sourceFilePath = txtvofdlong.Text.Trim();
                        string file = txtvofd.Text.Trim();
                        string ticks = DateTime.Now.Ticks.ToString();
                        targetFileName = System.IO.Path.GetFileNameWithoutExtension(file) + "_" + ticks + System.IO.Path.GetExtension(file);
                        // Voucher attachments go into the same ChequeFolder as cheque attachments;
                        // the tick suffix keeps their names apart.
                        string targetFilePath = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "ChequeFolder\\");
                        targetFilePath = targetFilePath + "" + targetFileName;

                        // As with cheques, the copy happens before the insert, so the file remains
                        // even when InsertC1Voucher returns false.
                        System.IO.File.Copy(sourceFilePath, targetFilePath);

                        vch.VchPath = targetFileName;
                    }
                    else
                    {
                        vch.VchPath = "";
                    }

                    bool kontrol = C1Voucher_Provider.InsertC1Voucher(vch);
                    // Only a successful insert shows the confirmation and clears the form; a false
                    // result leaves the entered values in place.
                    if (kontrol)
                    {
                        accmsgbox = new AccountingMsgBox("", "Senet Başarıyla Eklendi.", "ok");
                        accmsgbox.ShowDialog();
                        ClearTextVoucher();
                    }
                }
            }
            else
            {
                accmsgbox = new AccountingMsgBox("Demo Sürümü Limitine Ulaştınız!", "Artık Senet Ekleme İşlemi Yapamazsınız.", "warning");
                accmsgbox.ShowDialog();
            }
        }

        /// <summary>
        /// Counts voucher rows separately from cheques, so each kind has its own limit of 20, and a
        /// null table again counts as under the limit.
        /// </summary>
        private bool ControlDemoLimitVoucher()
        {
            bool isok = true;
            DataTable dtb = C1Voucher_Provider.GetAllC1Voucher();
            if (dtb != null)
            {
                if (dtb.Rows.Count >= 20)
                {
                    isok = false;
                }
            }
            return isok;
        }

        #endregion       
    }
}
