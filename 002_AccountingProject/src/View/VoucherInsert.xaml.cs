/*
 * A WPF dialog for entering a new promissory-note voucher or editing an existing one, with its
 * fields stored through C1Voucher_Provider. On load it reads the logged-in user's insert right,
 * locks or frees the voucher-type combo depending on the caller's mode, and fills the fields when
 * a voucher ID is given. Picking a customer copies that customer's title, address and tax data
 * into the payer fields. Save inserts and Edit updates; both validate first and copy any attached
 * file into the ChequeFolder under the startup path. On success the window closes with
 * DialogResult true, and the caller reads back cvno and vchamnt.
 */
using AccountingProject.DataAccess;
using AccountingProject.Entity;
using AccountingProject.Facade;
using DevExpress.Mvvm;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.WindowsUI;
using ExtendedButton;
using Microsoft.Win32;
using System;
using System.Resources;
using System.IO;
using System.Windows;
using System.Windows.Controls;


namespace AccountingProject.View
{
    /// <summary>
    /// Interaction logic for VoucherInsert.xaml
    /// </summary>
    public partial class VoucherInsert : DXWindow
    {
        /// <summary>
        /// Reused by the validation and permission paths; each message replaces the previous
        /// instance before being shown modally.
        /// </summary>
        AccountingMsgBox accmsgbox = null;
        /// <summary>
        /// Stays false until UserAuthentication finds the logged-in user and copies its IsInsert
        /// flag, so Save shows the no-permission message when no user matches.
        /// </summary>
        Boolean is_ins = false;
        /// <summary>
        /// Zero means a new voucher, and anything else is the ID to load and edit. After a
        /// successful insert it is set to the newest voucher ID so the caller can read it.
        /// </summary>
        public int cvno = 0;
        /// <summary>
        /// Mode from the caller: 1 locks the type combo on its first item, 2 locks it on its
        /// second, and 0 leaves it free. Any other value leaves the combo enabled with no selection
        /// forced.
        /// </summary>
        int slsbuy = 0;
        /// <summary>
        /// Amount of the loaded or just-saved voucher, for the caller to read after the dialog
        /// closes.
        /// </summary>
        public decimal vchamnt = 0;
        public VoucherInsert(int salesbuy, int id)
        {
            InitializeComponent();
            this.cvno = id;
            this.slsbuy = salesbuy;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // This runs first so is_ins is known before Save can be clicked. The buttons start in
            // insert mode, and LoadVoucher switches them when cvno is non-zero.
            UserAuthentication();
            btnVoucherSave.Visibility = Visibility.Visible;
            btnEdit.Visibility = Visibility.Hidden;
            deVoucherVerilisTarih.Text = DateTime.Now.ToString("dd.MM.yyyy");

            if (slsbuy == 1)
            {
                cmbVoucherType.IsEnabled = false;
                cmbVoucherType.SelectedIndex = 0;
            }
            else if (slsbuy == 2)
            {
                cmbVoucherType.IsEnabled = false;
                cmbVoucherType.SelectedIndex = 1;
            }
            else if (slsbuy == 0)
            {
                cmbVoucherType.IsEnabled = true;
            }
            if (cvno != 0)
            {
                LoadVoucher(cvno);
            }
            LoadCustomer();
            txtVoucherNo.Focus();
        }

        private void btnVoucherAddFolder_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // SafeFileName keeps only the name for display and for building the stored name.
                // FileName keeps the full source path that Insert and Edit copy from. Any
                // exception is discarded and both boxes stay unchanged.
                OpenFileDialog choose_file = new OpenFileDialog();
                choose_file.Title = "Dosya Ekle";
                if (choose_file.ShowDialog() == true)
                {
                    txtvofd.Text = choose_file.SafeFileName;
                    txtvofdlong.Text = choose_file.FileName;
                }
            }
            catch (Exception)
            {
            }
        }

        private void btnVoucherSave_Click(object sender, RoutedEventArgs e)
        {
            if (is_ins == true)
            {
                InsertVoucher();
            }
            else
            {
                accmsgbox = new AccountingMsgBox("Ekleme Yetkiniz Yok!", "Lütfen Sistem Yöneticisine Haber Veriniz.", "info");
                accmsgbox.ShowDialog();
            }
        }

        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            EditVoucher();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void cbeCustomers_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // The blank row that LoadCustomer adds has empty text, so choosing it takes the else
            // branch and clears the payer fields.
            if (cbeCustomers.Text != "")
            {
                int id_customer = (int)cbeCustomers.EditValue;
                C1Customers cus_ent = C1Customers_Provider.GetC1CustomersByID(id_customer);
                if (cus_ent != null)
                {
                    txtOdeyecekAdres.Text = cus_ent.CustAdress;
                    txtOdeyecekAdSoyad.Text = cus_ent.CustTitle;
                    // With an empty tax office, CustTaxNo goes into the TC number box and the tax
                    // boxes are blanked. Otherwise the tax office and number are filled and the TC
                    // box is blanked.
                    if (cus_ent.CustTaxOffice == "")
                    {
                        txtOdeyecekTCNo.Text = cus_ent.CustTaxNo;
                        txtOdeyecekVergiDaire.Text = "";
                        txtOdeyecekVergiNo.Text = "";
                    }
                    else
                    {
                        txtOdeyecekTCNo.Text = "";
                        txtOdeyecekVergiDaire.Text = cus_ent.CustTaxOffice;
                        txtOdeyecekVergiNo.Text = cus_ent.CustTaxNo;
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
        private void btnShowFolder_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The path is StartupPath\ChequeFolder\ plus the stored name. When the name trims
                // to empty, file_path equals app_path and nothing is opened. Otherwise
                // Process.Start opens the file with its associated program, and errors are shown
                // in a message box.
                String app_path = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "ChequeFolder" + "\\");
                String file_path = app_path + txtvofd.Text.Trim();
                if (file_path != app_path)
                {

                    System.Diagnostics.Process.Start(file_path);

                }
            }
            catch (Exception ec)
            {
                MessageBox.Show("Dosya Gösterme Hata : " + ec.Message);
            }
        }
        void LoadCustomer()
        {
            // The table must have ID and CustTitle columns. A row with ID 0 and an empty title is
            // put at index 0 so the combo offers a blank choice above the real customers.
            System.Data.DataTable dt = C1Customers_Provider.GetAllC1CustomersIDandTitle();
            System.Data.DataRow newrow = dt.NewRow();
            newrow["ID"] = 0;
            newrow["CustTitle"] = "";
            dt.Rows.InsertAt(newrow, 0);
            cbeCustomers.ItemsSource = dt;
        }
        private void ClearTextVoucher()
        {
            // Resets every field to empty, except the issue date, which is set back to today.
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
            cbeCustomers.Text = "";
        }
        private bool CheckUserInputVoucher()
        {
            // Checks run in order and stop at the first failure, which shows a warning, focuses
            // the field and returns false. Only the exact text "0" is rejected as zero, so "0,00"
            // parses and passes.
            decimal parsedAmount;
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
            else if (!decimal.TryParse(txtVoucherAmount.Text.Trim().Replace('.', ','), out parsedAmount))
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
            return true;
        }

        private void InsertVoucher()
        {
            // Every field is trimmed into a new entity. VchRecDate is set to now and VchIsOk
            // starts at "0".
            if (CheckUserInputVoucher())
            {
                C1Voucher voucher_ent = new C1Voucher();
                voucher_ent.VchAhzolusTur = txtAhzolusTur.Text.Trim();
                String amount = txtVoucherAmount.Text.Trim();
                amount = amount.Replace('.', ',');
                voucher_ent.CVAmount = Convert.ToDecimal(amount);
                voucher_ent.VchDetail = txtVoucherDetail.Text.Trim();
                voucher_ent.VchKefilAdres = txtKefilAdres.Text.Trim();
                voucher_ent.VchKefilAdSoyad = txtKefilAdSoyad.Text.Trim();
                voucher_ent.VchKefilTCNo = txtKefilTCNo.Text.Trim();
                voucher_ent.VchKefilVergiDairesi = txtKefilVergiDaire.Text.Trim();
                voucher_ent.VchKefilVergiNo = txtKefilVergiNo.Text.Trim();
                voucher_ent.CVNo = txtVoucherNo.Text.Trim();
                voucher_ent.VchOdeyecekAdres = txtOdeyecekAdres.Text.Trim();
                voucher_ent.VchOdeyecekAdSoyad = txtOdeyecekAdSoyad.Text.Trim();
                voucher_ent.VchOdeyecekTCNo = txtOdeyecekTCNo.Text.Trim();
                voucher_ent.VchOdeyecekVergiDairesi = txtOdeyecekVergiDaire.Text.Trim();
                voucher_ent.VchOdeyecekVergiNo = txtOdeyecekVergiNo.Text.Trim();
                voucher_ent.VchRecDate = DateTime.Now;
                voucher_ent.VchSelahiyetliMahkeme = txtSelahiyetli.Text.Trim();
                voucher_ent.VchSenetUzYazanAd = txtSenetUzerindeYazanIsim.Text.Trim();
                voucher_ent.CVType = cmbVoucherType.Text.Trim();
                // Each date is formatted as dd.MM.yyyy and parsed back with Convert.ToDateTime
                // under the current culture, which keeps only the day and drops the time of day.
                voucher_ent.CVVadeTarih = Convert.ToDateTime(deVoucherDate.DateTime.ToString("dd.MM.yyyy"));
                voucher_ent.CVVerilisTarih = Convert.ToDateTime(deVoucherVerilisTarih.DateTime.ToString("dd.MM.yyyy"));
                voucher_ent.VchIsOk = "0";
                String imgSource = "";
                // The attachment is copied with the current tick count added before its extension,
                // so repeated names do not collide. For example, "scan.jpg" at ticks 123456
                // becomes "scan_123456.jpg". Only this new name is stored in VchPath. The copy
                // happens before the insert call, so when the insert returns false the copied file
                // stays in the folder and the window stays open.
                if (txtvofd.Text != "")
                {
                    String txtpath = txtvofdlong.Text.Trim();
                    String chequefile = txtvofd.Text.Trim();
                    String tick = System.DateTime.Now.Ticks.ToString();
                    imgSource = System.IO.Path.GetFileNameWithoutExtension(chequefile) + "_" + tick + System.IO.Path.GetExtension(chequefile);
                    String app_path = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "ChequeFolder" + "\\");
                    app_path += imgSource;
                    File.Copy(txtpath, app_path);
                    voucher_ent.VchPath = imgSource;
                }
                else
                {
                    voucher_ent.VchPath = "";
                }
                bool b = C1Voucher_Provider.InsertC1Voucher(voucher_ent);
                if (b)
                {
                    vchamnt = voucher_ent.CVAmount;
                    // The new ID comes from a separate GetLastC1VoucherID call after the insert,
                    // not from the insert itself. Setting DialogResult then closes the modal
                    // window.
                    cvno = C1Voucher_Provider.GetLastC1VoucherID();
                    DialogResult = true;
                }
            }
        }

        private void LoadVoucher(int id)
        {
            if (id != 0)
            {
                // Loading an existing voucher switches the window to edit mode by hiding Save and
                // showing Edit.
                btnVoucherSave.Visibility = Visibility.Hidden;
                btnEdit.Visibility = Visibility.Visible;
                C1Voucher voucher_ent = C1Voucher_Provider.GetC1VoucherByID(id);
                if (voucher_ent != null)
                {
                    cmbVoucherType.Text = voucher_ent.CVType;
                    txtVoucherNo.Text = voucher_ent.CVNo;
                    // The amount is shown with decimal.ToString under the current culture. On save
                    // it goes back through the same dot-to-comma conversion.
                    txtVoucherAmount.Text = voucher_ent.CVAmount.ToString();
                    vchamnt = voucher_ent.CVAmount;
                    deVoucherDate.Text = voucher_ent.CVVadeTarih.ToString("dd.MM.yyyy");
                    deVoucherVerilisTarih.Text = voucher_ent.CVVerilisTarih.ToString("dd.MM.yyyy");
                    txtAhzolusTur.Text = voucher_ent.VchAhzolusTur;
                    txtSenetUzerindeYazanIsim.Text = voucher_ent.VchSenetUzYazanAd;
                    txtSelahiyetli.Text = voucher_ent.VchSelahiyetliMahkeme;
                    txtVoucherDetail.Text = voucher_ent.VchDetail;
                    txtOdeyecekAdres.Text = voucher_ent.VchOdeyecekAdres;
                    txtOdeyecekAdSoyad.Text = voucher_ent.VchOdeyecekAdSoyad;
                    txtOdeyecekTCNo.Text = voucher_ent.VchOdeyecekTCNo;
                    txtOdeyecekVergiDaire.Text = voucher_ent.VchOdeyecekVergiDairesi;
                    txtOdeyecekVergiNo.Text = voucher_ent.VchOdeyecekVergiNo;
                    txtKefilAdres.Text = voucher_ent.VchKefilAdres;
                    txtKefilAdSoyad.Text = voucher_ent.VchKefilAdSoyad;
                    txtKefilTCNo.Text = voucher_ent.VchKefilTCNo;
                    txtKefilVergiDaire.Text = voucher_ent.VchKefilVergiDairesi;
                    txtKefilVergiNo.Text = voucher_ent.VchKefilVergiNo;
                    // Only the stored file name is shown, and txtvofdlong stays empty. EditVoucher
                    // therefore copies a file only when the user picks a new one through the
                    // add-file button.
                    txtvofd.Text = voucher_ent.VchPath;
                }
            }
        }

        private void EditVoucher()
        {
            if (CheckUserInputVoucher())
            {
                // The entity is fetched again by cvno and overwritten field by field, so fields
                // not set here, such as VchIsOk, keep their stored values. VchRecDate is reset to
                // now on every edit.
                C1Voucher voucher_ent = C1Voucher_Provider.GetC1VoucherByID(cvno);
                if (voucher_ent!=null)
                {
                    voucher_ent.VchAhzolusTur = txtAhzolusTur.Text.Trim();
                    String amount = txtVoucherAmount.Text.Trim();
                    amount = amount.Replace('.', ',');
                    voucher_ent.CVAmount = Convert.ToDecimal(amount);
                    voucher_ent.VchDetail = txtVoucherDetail.Text.Trim();
                    voucher_ent.VchKefilAdres = txtKefilAdres.Text.Trim();
                    voucher_ent.VchKefilAdSoyad = txtKefilAdSoyad.Text.Trim();
                    voucher_ent.VchKefilTCNo = txtKefilTCNo.Text.Trim();
                    voucher_ent.VchKefilVergiDairesi = txtKefilVergiDaire.Text.Trim();
                    voucher_ent.VchKefilVergiNo = txtKefilVergiNo.Text.Trim();
                    voucher_ent.CVNo = txtVoucherNo.Text.Trim();
                    voucher_ent.VchOdeyecekAdres = txtOdeyecekAdres.Text.Trim();
                    voucher_ent.VchOdeyecekAdSoyad = txtOdeyecekAdSoyad.Text.Trim();
                    voucher_ent.VchOdeyecekTCNo = txtOdeyecekTCNo.Text.Trim();
                    voucher_ent.VchOdeyecekVergiDairesi = txtOdeyecekVergiDaire.Text.Trim();
                    voucher_ent.VchOdeyecekVergiNo = txtOdeyecekVergiNo.Text.Trim();
                    voucher_ent.VchRecDate = DateTime.Now;
                    voucher_ent.VchSelahiyetliMahkeme = txtSelahiyetli.Text.Trim();
                    voucher_ent.VchSenetUzYazanAd = txtSenetUzerindeYazanIsim.Text.Trim();
                    voucher_ent.CVType = cmbVoucherType.Text.Trim();
                    voucher_ent.CVVadeTarih = Convert.ToDateTime(deVoucherDate.DateTime.ToString("dd.MM.yyyy"));
                    voucher_ent.CVVerilisTarih = Convert.ToDateTime(deVoucherVerilisTarih.DateTime.ToString("dd.MM.yyyy"));
                    
                    String imgSource = "";

                    // A new file is copied only when both the name and the full source path are
                    // filled, which after LoadVoucher means a file was picked in this session.
                    // Otherwise VchPath keeps its stored value, even when the name box has been
                    // cleared.
                    if (txtvofd.Text != "")
                    {
                        String txtpath = txtvofdlong.Text.Trim();
                        if (txtpath != "")
                        {
                            String chequefile = txtvofd.Text.Trim();
                            String tick = System.DateTime.Now.Ticks.ToString();
                            imgSource = System.IO.Path.GetFileNameWithoutExtension(chequefile) + "_" + tick + System.IO.Path.GetExtension(chequefile);
                            String app_path = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "ChequeFolder" + "\\");
                            app_path += imgSource;
                            File.Copy(txtpath, app_path);
                            voucher_ent.VchPath = imgSource;
                        }
                    }
                    // A false result leaves the window open and vchamnt unchanged.
                    bool b = C1Voucher_Provider.UpdateC1Voucher(voucher_ent);
                    if (b)
                    {
                        vchamnt = voucher_ent.CVAmount;
                        DialogResult = true;
                    }
                }
            }
        }

        private void UserAuthentication()
        {
            // The login name comes from the USER section, login key, of settings.ini in the
            // startup folder, and defaults to a single space. When no user matches, is_ins is left
            // as it was.
            IniFile ini = new IniFile(System.Windows.Forms.Application.StartupPath + "\\settings.ini");
            String login = ini.GetString("USER", "login", " ");
            C1Users cuser = C1Users_Provider.GetC1UsersByUserName(login);
            if (cuser != null)
            {
                is_ins = cuser.IsInsert;
            }
        }
    }
    public partial class Wait : UserControl
    {
        /// <summary>
        /// InitializeComponent builds this control's XAML-defined content.
        /// </summary>
        public Wait()
        {
            InitializeComponent();
        }
    }
    public partial class WaitScreenExcel : UserControl
    {
        /// <summary>
        /// Same pattern as Wait: only the XAML content is loaded.
        /// </summary>
        public WaitScreenExcel()
        {
            InitializeComponent();
        }
    }
    public partial class WaitScreenMail : UserControl
    {
        /// <summary>
        /// Same pattern again: this constructor only loads the XAML content.
        /// </summary>
        public WaitScreenMail()
        {
            InitializeComponent();
        }
    }
}
