/*
 * A DevExpress dialog that creates a new cheque record or edits an existing one, and can attach a
 * file to it. The constructor only stores the caller's mode and record id; Window_Loaded then
 * reads the logged-in user's insert permission, sets up the cheque type combo, loads the record
 * when an id was given, and fills the customer list. Save and Edit both validate through
 * CheckUserInput, parse the amount, copy any newly picked attachment into ChequeFolder under the
 * startup path, and write through C1Cheque_Provider. On success they set the public chqamnt (and
 * cvno after an insert) and close with DialogResult true, so the caller reads those fields after
 * ShowDialog returns.
 */
using DevExpress.Xpf.Core;
using System;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using AccountingProject.Facade;
using AccountingProject.Entity;
using System.IO;
using AccountingProject.DataAccess;
using Microsoft.Win32;

namespace AccountingProject.View
{
    /// <summary>
    /// Interaction logic for ChequeInsert.xaml
    /// </summary>
    public partial class ChequeInsert : DXWindow
    {
        /// <summary>
        /// Every warning and info box in this window is created into this one field and shown
        /// modally.
        /// </summary>
        AccountingMsgBox accmsgbox = null;
        /// <summary>
        /// Insert permission; stays false unless UserAuthentication finds the logged-in user, and
        /// only btnCmpSave_Click checks it.
        /// </summary>
        bool is_ins = false;
        /// <summary>
        /// Id of the cheque being edited, 0 for a new one; after a successful insert it is replaced
        /// by the new record's id, and it is public so the opener can read it.
        /// </summary>
        public int cvno = 0;
        /// <summary>
        /// Mode passed by the caller: 1 and 2 lock the cheque type combo to a fixed index, 0 leaves
        /// it free (see Window_Loaded).
        /// </summary>
        int slsbuy = 0;
        /// <summary>
        /// Amount of the loaded or last saved cheque, read by the opener after the dialog closes.
        /// </summary>
        public decimal chqamnt=0;
        /// <summary>
        /// Only stores the arguments; all control setup waits for Window_Loaded, when the form's
        /// controls are ready.
        /// </summary>
        public ChequeInsert(int salesbuy,int id)
        {
            InitializeComponent();
            cvno = id;
            slsbuy = salesbuy;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs first so is_ins is known before the user can press Save.
            UserAuthentication();
            // Defaults to insert mode; LoadCheque below swaps these two buttons when an existing
            // record is opened.
            this.btnCmpSave.Visibility = Visibility.Visible;
            this.btnEdit.Visibility = Visibility.Collapsed;
            deVerilisTarih.Text = DateTime.Now.ToString("dd.MM.yyyy");
            // Mode 1 selects combo index 0 and mode 2 index 1, both locked; mode 0 lets the user
            // choose, and any other value leaves the combo as the XAML defines it. Changing the
            // index raises cmbChequeType_SelectionChanged, which shows or hides the bank button.
            if (slsbuy == 1)
            {
                cmbChequeType.IsEnabled = false;
                cmbChequeType.SelectedIndex =0;
               
            }
            else if(slsbuy==2)
            {
                cmbChequeType.IsEnabled = false;
                cmbChequeType.SelectedIndex = 1;
            }
            else if (slsbuy == 0)
            {
                cmbChequeType.IsEnabled = true;
            }
            // When editing, LoadCheque sets the combo text from the stored type after the index
            // chosen above, so the stored value is what the form shows.
            if (cvno != 0)
            {
                LoadCheque(cvno);
            }
            LoadCustomer();
            txtChequeNo.Focus();
        }

        /// <summary>
        /// Lets the user pick an attachment; nothing is copied until the cheque is saved.
        /// </summary>
        private void btnAddFolder_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OpenFileDialog OpenFDialog1 = new OpenFileDialog();
                OpenFDialog1.Title = "Dosya Ekle";
                if (OpenFDialog1.ShowDialog().Value)
                {
                    // The short name is shown and later becomes the base of the stored name; the
                    // full path in txtofdlong is the copy source, and a non-empty txtofdlong tells
                    // EditCheque that a new file was picked. Any exception from the dialog is
                    // swallowed, leaving both fields unchanged.
                    txtofd.Text = OpenFDialog1.SafeFileName;
                    txtofdlong.Text = OpenFDialog1.FileName;
                }
            }
            catch (Exception)
            {
            }

           
        }

        /// <summary>
        /// Only the insert path is gated by is_ins; editing through btnEdit has no permission check
        /// here.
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
        /// Opens the bank picker and, when the user confirms, fills the bank fields from the
        /// selected id.
        /// </summary>
        private void btnBank_Click(object sender, RoutedEventArgs e)
        {
            SelectBank SelBank = new SelectBank();
            if (SelBank.ShowDialog().Value)
            {
                int slciD = SelBank.slctid;
                LoadBank(slciD);

            }
        }

        private void cmbChequeType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A null selection becomes an empty string, which hides the bank button.
            string selectedType = cmbChequeType.SelectedItem != null ? cmbChequeType.SelectedItem.ToString() : "";
            if (selectedType.Contains("Alınan"))
            {
                btnBank.Visibility = Visibility.Visible;
            }
            else
            {
                btnBank.Visibility = Visibility.Collapsed;
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            EditCheque();
        }

        /// <summary>
        /// Mirrors the picked customer's title into the name-on-cheque field, so a manual edit
        /// there is overwritten whenever the customer changes, and clearing the customer clears it.
        /// </summary>
        private void cbeCustomers_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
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

        private void btnShowFolder_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The folder path ends with a separator, so appending the stored file name gives
                // the full path.
                string p = Path.Combine(System.Windows.Forms.Application.StartupPath, "ChequeFolder\\");
                string path = p + txtofd.Text.Trim();
                // With an empty file name the path equals the folder path, and nothing is opened.
                if(path!=p){
                    // Opens the file with whatever the system associates with its type; any
                    // failure is reported in a message box.
                    Process.Start(path);
                }
              
            }
            catch (Exception ex)
            {
                MessageBox.Show("Dosya Gösterme Hata : " + ex.Message);
            }
        }

        #region "Functions"

        /// <summary>
        /// Fills the customer combo from the ID and CustTitle columns of the provider's table.
        /// </summary>
        private void LoadCustomer()
        {
            DataTable dt = C1Customers_Provider.GetAllC1CustomersIDandTitle();
            // A blank row with ID 0 is put at the top so the user can leave the customer empty.
            DataRow dr = dt.NewRow();
            dr["ID"] = 0;
            dr["CustTitle"] = "";
            dt.Rows.InsertAt(dr, 0);

            cbeCustomers.ItemsSource = dt;
        }

        /// <summary>
        /// Kullanıcının eklediklerini temizler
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
            // The issue date goes back to today rather than to blank, the same as on load.
            deVerilisTarih.Text = DateTime.Now.ToString("dd.MM.yyyy");
            txtofd.Text = "";
            txtofdlong.Text = "";
            cbeCustomers.Text = "";
        }

        /// <summary>
        /// Giriş Denetiminin yapıldığı fonksiyon
        /// </summary>
        /// <returns></returns>
        private bool CheckUserInput()
        {
            // Checks run in form order and stop at the first empty required field: it shows a
            // warning, moves focus there and returns false. IBAN, endorsements, drawer and the
            // other text fields are optional.
            if (cmbChequeType.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Çek Türü Seçiniz!", "warning");
                accmsgbox.ShowDialog();
                cmbChequeType.Focus();
                return false;
            }

            if (txtChequeNo.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Çek No Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtChequeNo.Focus();
                return false;
            }

            if (txtBankName.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Banka Adı Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtBankName.Focus();
                return false;
            }
            if (txtBranchCode.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Şube Kodu Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtBranchCode.Focus();
                return false;
            }

            if (txtBranchName.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Şube Adı Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtBranchName.Focus();
                return false;
            }

            if (txtAccountNo.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Hesap No Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtAccountNo.Focus();
                return false;
            }
            if (txtAmount.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Çek Tutarı Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtAmount.Focus();
                return false;
            }
            // Only the exact text "0" is rejected here; whether the amount is really a number is
            // checked later by TryParse in InsertCheque and EditCheque.
            if (txtAmount.Text == "0")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Çek Tutarı Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtAmount.Focus();
                return false;
            }
            if (deDate.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Vade Tarihi Giriniz!", "warning");
                accmsgbox.ShowDialog();
                deDate.Focus();
                return false;
            }


            

            return true;
        }

        /// <summary>
        /// Banka kutucuklarını doldurur
        /// </summary>
        /// <param name="id"></param>
        private void LoadBank(int id)
        {
            // If no bank row is found the bank fields keep their current text.
            C1CompanyBank Entity = C1CompanyBank_Provider.GetC1CompanyBankByID(id);
            if (Entity != null)
            {
                txtAccountNo.Text = Entity.CmpAccountNo;
                txtBankName.Text = Entity.CmpBankName;
                txtBranchCode.Text = Entity.CmpBranchCode;
                txtBranchName.Text = Entity.CmpBranchName ;
                txtIban.Text  = Entity.CmpIban;


            }
        }

        /// <summary>
        /// Çek Ekler
        /// </summary>
        private void InsertCheque()
        {
            // Builds a fresh entity from the form and inserts it; nothing is saved when validation
            // or amount parsing fails.
            if (CheckUserInput())
            {
                C1Cheque Entity = new C1Cheque();
                Entity.ChqAccountNo = txtAccountNo.Text.Trim();
                
                string amnt = txtAmount.Text.Trim();
                // Dots become commas before parsing with the current culture, so under a
                // comma-decimal culture "1250.50" becomes "1250,50" and parses as 1250.50.
                amnt = amnt.Replace('.', ',');
                decimal parsedAmount;
                if (!decimal.TryParse(amnt, out parsedAmount))
                {
                    accmsgbox = new AccountingMsgBox("", "Lütfen Çek Tutarı Giriniz!", "warning");
                    accmsgbox.ShowDialog();
                    txtAmount.Focus();
                    return;
                }
                Entity.CVAmount = parsedAmount;
                // Bank code and customer name are always stored empty; the chosen customer reaches
                // the record only through the name-on-cheque field.
                Entity.ChqBankCode = "";
                Entity.ChqBankName = txtBankName.Text.Trim();
                Entity.ChqBranchCode = txtBranchCode.Text.Trim();
                Entity.ChqBranchName = txtBranchName.Text.Trim();
                Entity.ChqCekUzYazanAd = txtCekUzerindeYazanIsim.Text .Trim();
                Entity.ChqCiro1 = txtCiro1.Text.Trim();
                Entity.ChqCiro2 = txtCiro2.Text.Trim(); 
                Entity.ChqCiro3 = txtCiro3.Text .Trim();
                Entity.ChqCustomerName = "";
                Entity.ChqDetail = txtDetail.Text.Trim();
                Entity.ChqIban = txtIban.Text.Trim();
                Entity.ChqKesideci = txtKesideci.Text .Trim();
                Entity.ChqKesideYeri = txtKesideYeri.Text .Trim();
                Entity.CVNo =  txtChequeNo.Text .Trim();
                // The record date is the moment of saving, not a value from the form.
                Entity.ChqRecDate = System.DateTime.Now ;
                Entity.ChqState = txtDurum.Text.Trim();
                Entity.ChqTeslimAlan = txtCekTeslimAlan.Text.Trim();
                Entity.CVType = cmbChequeType.Text;
                // Formatting to "dd.MM.yyyy" and converting back with the current culture drops
                // the time of day from the picker value.
                Entity.CVVadeTarih = Convert.ToDateTime(deDate.DateTime.ToString("dd.MM.yyyy"));
                Entity.CVVerilisTarih = Convert.ToDateTime(deVerilisTarih.DateTime.ToString("dd.MM.yyyy"));
                // New cheques always start with ChqIsOk "0"; EditCheque never changes this field.
                Entity.ChqIsOk = "0";
                string nametobase = "";

                if (txtofd.Text != "")
                {
                    var Source = txtofdlong.Text.Trim();
                    var Target = txtofd.Text.Trim();
                    //kaydederken dosya adına datetimeticks ekliyor.
                    var tks = DateTime.Now.Ticks.ToString();
                    
                    // The tick count makes each stored name unique, so "scan.pdf" becomes "scan_"
                    // + ticks + ".pdf". This keeps File.Copy, which does not overwrite by default,
                    // from meeting an existing file with the same name.
                    nametobase = Path.GetFileNameWithoutExtension(Target) + "_" + tks + Path.GetExtension(Target);

                    string f1 = Path.Combine(System.Windows.Forms.Application.StartupPath, "ChequeFolder\\");
                    f1 = f1 + nametobase;
                    // The copy is made before the database insert.
                    File.Copy(Source, f1);
                    // Only the file name is stored; btnShowFolder_Click rebuilds the full path
                    // from the startup folder.
                    Entity.ChqPath = nametobase;
                }
                else
                {
                    Entity.ChqPath = "";
                }
                bool res=C1Cheque_Provider.InsertC1Cheque(Entity);
                // On a false result the dialog stays open and no message is shown.
                if (res)
                {
                    chqamnt = Entity.CVAmount;
                    // Reads the newest cheque id from the provider so the opener gets the id of
                    // the record just inserted.
                    cvno = C1Cheque_Provider.GetLastC1ChequeID();
                    this.DialogResult  = true;
                }
            }
        }

        /// <summary>
        /// Çek bilgilerini doldurur
        /// </summary>
        /// <param name="id"></param>
        private void LoadCheque(int id)
        {
            if (id != 0)
            {
                // Switches to edit mode, so the visible button now runs EditCheque instead of
                // InsertCheque.
                this.btnCmpSave.Visibility = Visibility.Collapsed;
                this.btnEdit.Visibility = Visibility.Visible;

                C1Cheque Entity = C1Cheque_Provider.GetC1ChequeByID(id);
                if (Entity != null)
                {
                    txtAccountNo.Text = Entity.ChqAccountNo;
                    // The amount is written with the current culture's format, which the
                    // dot-to-comma step in EditCheque parses back.
                    txtAmount.Text = Entity.CVAmount.ToString();
                    chqamnt = Entity.CVAmount;
                    txtBankName.Text= Entity.ChqBankName ;
                    txtBranchCode.Text= Entity.ChqBranchCode;
                    txtBranchName.Text = Entity.ChqBranchName;
                    txtCekUzerindeYazanIsim.Text = Entity.ChqCekUzYazanAd;
                    txtCiro1.Text = Entity.ChqCiro1;
                    txtCiro2.Text = Entity.ChqCiro2;
                    txtCiro3.Text = Entity.ChqCiro3;
                    txtDetail.Text = Entity.ChqDetail;
                    txtIban.Text = Entity.ChqIban;
                    txtKesideci.Text = Entity.ChqKesideci;
                    txtKesideYeri.Text = Entity.ChqKesideYeri;
                    txtChequeNo.Text = Entity.CVNo;
                    txtDurum.Text = Entity.ChqState;
                    txtCekTeslimAlan.Text = Entity.ChqTeslimAlan;
                    cmbChequeType.Text = Entity.CVType;
                    deDate.Text = Entity.CVVadeTarih.ToString("dd.MM.yyyy");
                    deVerilisTarih.Text = Entity.CVVerilisTarih.ToString("dd.MM.yyyy");
                    // Only the stored short name is loaded and txtofdlong stays empty, so saving
                    // without picking a new file keeps the existing attachment.
                    txtofd.Text = Entity.ChqPath;

                }
            }

        }

        /// <summary>
        /// Çek Düzenleme
        /// </summary>
        private void EditCheque()
        {
            // Reloads the record by cvno and overwrites its fields from the form, so fields the
            // form does not show, such as ChqIsOk, keep their stored values.
            if (CheckUserInput())
            {
                C1Cheque Entity = C1Cheque_Provider.GetC1ChequeByID(cvno);
                if (Entity != null)
                {
                    Entity.ChqAccountNo = txtAccountNo.Text.Trim();
                    
                    string amnt = txtAmount.Text.Trim();
                    amnt = amnt.Replace('.', ',');
                    decimal parsedAmount;
                    if (!decimal.TryParse(amnt, out parsedAmount))
                    {
                        accmsgbox = new AccountingMsgBox("", "Lütfen Çek Tutarı Giriniz!", "warning");
                        accmsgbox.ShowDialog();
                        txtAmount.Focus();
                        return;
                    }
                    Entity.CVAmount = parsedAmount;
                    Entity.ChqBankCode = "";
                    Entity.ChqBankName = txtBankName.Text.Trim();
                    Entity.ChqBranchCode = txtBranchCode.Text.Trim();
                    Entity.ChqBranchName = txtBranchName.Text.Trim();
                    Entity.ChqCekUzYazanAd = txtCekUzerindeYazanIsim.Text.Trim();
                    Entity.ChqCiro1 = txtCiro1.Text.Trim();
                    Entity.ChqCiro2 = txtCiro2.Text.Trim();
                    Entity.ChqCiro3 = txtCiro3.Text.Trim();
                    Entity.ChqCustomerName = "";
                    Entity.ChqDetail = txtDetail.Text.Trim();
                    Entity.ChqIban = txtIban.Text.Trim();
                    Entity.ChqKesideci = txtKesideci.Text.Trim();
                    Entity.ChqKesideYeri = txtKesideYeri.Text.Trim();
                    Entity.CVNo = txtChequeNo.Text.Trim();
                    // Editing resets the record date to the time of this save.
                    Entity.ChqRecDate = System.DateTime.Now;
                    Entity.ChqState = txtDurum.Text.Trim();
                    Entity.ChqTeslimAlan = txtCekTeslimAlan.Text.Trim();
                    Entity.CVType = cmbChequeType.Text;
                    Entity.CVVadeTarih = Convert.ToDateTime(deDate.DateTime.ToString("dd.MM.yyyy"));
                    Entity.CVVerilisTarih = Convert.ToDateTime(deVerilisTarih.DateTime.ToString("dd.MM.yyyy"));

                    string nametobase = "";

                    // A file is copied only when both the short name and the full source path are
                    // set, which means a new file was picked in this session. Otherwise ChqPath
                    // keeps its stored value, even when the name field was cleared.
                    if (txtofd.Text != "")
                    {
                        var Source = txtofdlong.Text.Trim();
                        if (Source != "")
                        {
                            var Target = txtofd.Text.Trim();
                            //kaydederken dosya adına datetimeticks ekliyor.
                            var tks = DateTime.Now.Ticks.ToString();
                            
                            nametobase = Path.GetFileNameWithoutExtension(Target) + "_" + tks + Path.GetExtension(Target);

                            string f1 = Path.Combine(System.Windows.Forms.Application.StartupPath, "ChequeFolder\\");
                            f1 = f1 + nametobase;
                            File.Copy(Source, f1);
                            Entity.ChqPath = nametobase;
                        }
                    }
                    // On success only chqamnt is refreshed; cvno already holds the edited record's
                    // id.
                    bool res = C1Cheque_Provider.UpdateC1Cheque(Entity);
                    if (res)
                    {
                        chqamnt = Entity.CVAmount;
                        this.DialogResult = true;
                    }
                }
            }

        }

        #endregion


        #region " User Authentication "
        /// <summary>
        /// Eğer giriş yapan kullanıcı insert yetkisine sahip değilse burayı devre dışı bırak
        /// </summary>
        private void UserAuthentication()
        {
            // The login name comes from the USER section of settings.ini in the startup folder,
            // falling back to a single space when the key is missing.
            IniFile xIni = new IniFile(System.Windows.Forms.Application.StartupPath + "\\settings.ini");
            string user = xIni.GetString("USER", "login", " ");

            C1Users userentity = C1Users_Provider.GetC1UsersByUserName(user);
            // When no matching user exists, is_ins stays false and the Save button shows the
            // no-permission message.
            if (userentity != null)
            {
                is_ins = userentity.IsInsert;
            }
        }
        #endregion
    }
}
