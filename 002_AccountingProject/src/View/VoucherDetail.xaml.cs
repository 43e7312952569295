/*
 * A WPF window that shows the stored data of one voucher. The constructor keeps the voucher id in
 * cvno, and Window_Loaded passes it to LoadVoucher, which copies every field of the record from
 * C1Voucher_Provider into the controls. Picking a customer in cbeCustomers fills the payer fields
 * from that customer's record. The show-folder button opens the voucher's file name, kept in
 * txtvofd, inside the application's ChequeFolder.
 */
using System;
using System.Windows;
using DevExpress.Xpf.Grid;
using System.IO;
using DevExpress.Xpf.Editors;
using System.Data;
using System.Data.OleDb;
using System.Windows.Controls;
using System.Diagnostics;
using System.Windows.Markup;
using AccountingProject.Entity;
using AccountingProject.Facade;

namespace AccountingProject.View
{
    /// <summary>
    /// Interaction logic for VoucherDetail.xaml
    /// </summary>
    public partial class VoucherDetail : Window
    {
        /// <summary>
        /// Id of the voucher to display; 0 means no voucher, and the load step then leaves the
        /// controls as they are.
        /// </summary>
        public int cvno = 0;
        public VoucherDetail(int id)
        {
            InitializeComponent();
            cvno = id;            
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // With an id of 0 nothing is loaded and the form keeps its default contents.
            if (cvno!=0)
            {
                LoadVoucher(cvno);
            }            
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window opened with ShowDialog and returns false to the
            // caller.
            DialogResult = false;
        }

        private void cbeCustomers_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            // Empty text means the blank entry is selected, so the five payer fields are cleared
            // instead of filled.
            if (cbeCustomers.Text != "")
            {
                // EditValue holds the ID of the selected row as a boxed int; the cast throws if it
                // holds another type.
                int selID = (int)cbeCustomers.EditValue;
                C1Customers selCust = C1Customers_Provider.GetC1CustomersByID(selID);
                if (selCust != null)
                {
                    txtOdeyecekAdres.Text = selCust.CustAdress;
                    txtOdeyecekAdSoyad.Text = selCust.CustTitle;
                    // An empty tax office marks a person: the tax number goes into the TC number
                    // field and the two tax fields are cleared. Otherwise the tax office and tax
                    // number fill the tax fields and the TC number field is cleared. For example,
                    // tax office "" and tax number "123" give TC number "123".
                    if (selCust.CustTaxOffice == "")
                    {
                        txtOdeyecekTCNo.Text = selCust.CustTaxNo;
                        txtOdeyecekVergiDaire.Text = "";
                        txtOdeyecekVergiNo.Text = "";
                    }
                    else
                    {
                        txtOdeyecekTCNo.Text = "";
                        txtOdeyecekVergiDaire.Text = selCust.CustTaxOffice;
                        txtOdeyecekVergiNo.Text = selCust.CustTaxNo;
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
                // Combine keeps the trailing backslash, so the file name can be appended directly.
                String chequeFolder = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "ChequeFolder\\");
                String path = chequeFolder + txtvofd.Text.Trim();
                // A blank name leaves path equal to the folder, so nothing is opened in that case.
                if (path != chequeFolder)
                {
                    Process.Start(path);
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing file, is shown in a message box instead of being
                // thrown.
                MessageBox.Show("Dosya Gösterme Hata : " + ex.Message);
            }
        }

        private void LoadCustomer()
        {
            DataTable CustomerTable = C1Customers_Provider.GetAllC1CustomersIDandTitle();
            // A row with ID 0 and an empty title is put at index 0, so the list starts with a
            // blank choice. Choosing it empties the text, which the EditValueChanged handler
            // treats as clearing the payer fields.
            DataRow dr = CustomerTable.NewRow();
            dr["ID"] = 0;
            dr["CustTitle"] = "";
            CustomerTable.Rows.InsertAt(dr, 0);
            cbeCustomers.ItemsSource = CustomerTable;
        }

        private void LoadVoucher(int id)
        {
            if (id !=0)
            {
                // If no voucher has this id, the controls stay unchanged.
                C1Voucher currVoucher = C1Voucher_Provider.GetC1VoucherByID(id);
                if (currVoucher!=null)
                {
                    cmbVoucherType.Text = currVoucher.CVType;
                    txtVoucherNo.Text = currVoucher.CVNo;
                    txtVoucherAmount.Text = currVoucher.CVAmount.ToString();
                    // Dates are shown as two-digit day and month and four-digit year, separated by
                    // dots.
                    deVoucherDate.Text = currVoucher.CVVadeTarih.ToString("dd.MM.yyyy");
                    deVoucherVerilisTarih.Text = currVoucher.CVVerilisTarih.ToString("dd.MM.yyyy");
                    txtAhzolusTur.Text = currVoucher.VchAhzolusTur;
                    txtSenetUzerindeYazanIsim.Text = currVoucher.VchSenetUzYazanAd;
                    txtSelahiyetli.Text = currVoucher.VchSelahiyetliMahkeme;
                    txtVoucherDetail.Text = currVoucher.VchDetail;
                    txtOdeyecekAdres.Text = currVoucher.VchOdeyecekAdres; 
                    txtOdeyecekAdSoyad.Text = currVoucher.VchOdeyecekAdSoyad;
                    txtOdeyecekTCNo.Text = currVoucher.VchOdeyecekTCNo;
                    txtOdeyecekVergiDaire.Text = currVoucher.VchOdeyecekVergiDairesi;
                    txtOdeyecekVergiNo.Text = currVoucher.VchOdeyecekVergiNo;
                    txtKefilAdres.Text = currVoucher.VchKefilAdres;
                    txtKefilAdSoyad.Text = currVoucher.VchKefilAdSoyad;
                    txtKefilTCNo.Text = currVoucher.VchKefilTCNo;
                    txtKefilVergiDaire.Text = currVoucher.VchKefilVergiDairesi;
                    txtKefilVergiNo.Text = currVoucher.VchKefilVergiNo;
                    // VchPath is the file name that btnShowFolder_Click looks for inside
                    // ChequeFolder.
                    txtvofd.Text = currVoucher.VchPath;
                }
            }
        }
    }
}
