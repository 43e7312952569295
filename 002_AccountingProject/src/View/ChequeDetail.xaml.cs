/*
 * Shows one stored cheque in a WPF dialog. The constructor keeps the id, and the Loaded handler
 * uses it to fetch the cheque from the provider and copy its fields into the form. One button
 * opens that cheque's folder under the application's startup directory. The other closes the
 * dialog with a false result.
 */
using System;
using System.Data;
using System.IO;
using AccountingProject.Entity;
using AccountingProject.Facade;
using System.Windows;
using DevExpress.Xpf.Editors;
using Smith.WPF.HtmlEditor;
using WpfYoutubePlayer;
using System.Windows.Forms;

namespace AccountingProject.View
{
    /// <summary>
    /// ChequeDetail.xaml için etkileşim mantığı
    /// </summary>
    public partial class ChequeDetail : Window
    {

        /// <summary>
        /// Id of the cheque to show. When it is 0, Window_Loaded skips loading and the form stays
        /// empty.
        /// </summary>
        public int cvno = 0;

        public ChequeDetail(int id)
        {
            InitializeComponent();
            cvno = id;
        }



        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (cvno != 0)
            {
                LoadCheque(cvno);
            }

           
        }

        private void btnShowFolder_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // .\ChequeFolder\
                string appPath = Path.Combine(System.Windows.Forms.Application.StartupPath, "ChequeFolder\\");

                // The folder is the startup path, then "ChequeFolder\", then the trimmed text. For
                // example, text "A12" gives ...\ChequeFolder\A12.
                string folder = appPath + txtofd.Text.Trim();
                // An empty or blank text leaves folder equal to the base path, so nothing is
                // opened.
                if (folder != appPath)
                    System.Diagnostics.Process.Start(folder);

            }
            catch (Exception ex)
            {
                // A failure from Process.Start is reported here instead of being thrown to the
                // caller.
                System.Windows.MessageBox.Show("Dosya Gösterme Hata : " + ex.Message);
            }
           
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // For a window opened with ShowDialog, setting DialogResult closes it and returns
            // false to the caller.
            this.DialogResult = false;
        }

        private void LoadCustomer()
        {
            DataTable customertable = Facade.C1Customers_Provider.GetAllC1CustomersIDandTitle();
            // A row with ID 0 and an empty title is inserted at index 0, so the combo's first
            // entry is blank.
            DataRow src = customertable.NewRow();
            src["ID"] = 0;
            src["CustTitle"] = "";
            customertable.Rows.InsertAt(src, 0);
            cbeCustomers.ItemsSource = customertable;
        }

        private void LoadCheque(int id)
        {
            if (id != 0)
            {
                // The type combo is locked once an existing cheque is loaded.
                cmbChequeType.IsEnabled = false;
                C1Cheque buro = Facade.C1Cheque_Provider.GetC1ChequeByID(id);
                // If the provider returns null, the fields are left as they were.
                if (buro != null)
                {
                    txtAccountNo.Text = buro.ChqAccountNo;
                    txtAmount.Text = buro.CVAmount.ToString();
                    txtBankName.Text = buro.ChqBankName;
                    txtBranchCode.Text = buro.ChqBranchCode;
                    txtBranchName.Text = buro.ChqBranchName;
                    txtCekUzerindeYazanIsim.Text = buro.ChqCekUzYazanAd;
                    txtCiro1.Text = buro.ChqCiro1;
                    txtCiro2.Text = buro.ChqCiro2;
                    txtCiro3.Text = buro.ChqCiro3;
                    txtDetail.Text = buro.ChqDetail;
                    txtIban.Text = buro.ChqIban;
                    txtKesideci.Text = buro.ChqKesideci;
                    txtKesideYeri.Text = buro.ChqKesideYeri;
                    txtChequeNo.Text = buro.CVNo;
                    txtDurum.Text = buro.ChqState;
                    txtCekTeslimAlan.Text = buro.ChqTeslimAlan;
                    cmbChequeType.Text = buro.CVType;
                    deDate.Text = buro.CVVadeTarih.ToString("dd.MM.yyyy");
                    deVerilisTarih.Text = buro.CVVerilisTarih.ToString("dd.MM.yyyy");
                    // This value is the subfolder name that btnShowFolder_Click opens.
                    txtofd.Text = buro.ChqPath;
                     
                }
            }
        }
    }
}
