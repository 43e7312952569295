/*
 * Shows one accounting statement record with its customer's code and title, found by the ID given
 * to the constructor. On load, LoadData reads the statement and then the customer by the
 * statement's customer ID. It picks income or expense captions from the record's payment period
 * before filling the fields. The print button builds a cash detail report from the same ID and
 * opens its preview.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.XtraReports.UI;
using DevExpress.Xpf.Core;

namespace AccountingProject.View
{
    /// <summary>
    /// Interaction logic for AccountingReportCstStateDetail.xaml
    /// </summary>
    public partial class AccountingReportCstStateDetail : Window
    {
        /// <summary>
        /// Statement ID from the constructor; zero leaves every field as designed in XAML, though
        /// printing still passes it to the report.
        /// </summary>
        int editid = 0;        
        public AccountingReportCstStateDetail(int cshid)
        {
            InitializeComponent();
            editid = cshid;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            LoadData();
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                XRCashDetailPrint rpt = new XRCashDetailPrint(editid);
                rpt.ShowPreview();              
            }
            catch (Exception)
            {
                
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// True sets the income captions and false the expense captions; only the three label texts
        /// change, never the shown values.
        /// </summary>
        private void LoadText(bool iscashenter)
        {
            if (iscashenter)
            {
                txtExIncType.Text = "Gelir Türü";
                txtExpIncAmount.Text = "Giriş Tutar";
                txtExpIncDate.Text = "Giriş Tarih";
            }
            else
            {
                txtExIncType.Text = "Gider Türü";
                txtExpIncAmount.Text = "Çıkış Tutar";
                txtExpIncDate.Text = "Çıkış Tarih";
            }
        }

        private void LoadData()
        {
            if (editid != 0)
            {
                AccountingProject.Entity.C1AccountingStatement cash = AccountingProject.Facade.C1AccountingStatement_Provider.GetC1AccountingStatementByID(editid);
                // The fields fill only when both the statement and its customer are found; a
                // missing customer leaves the whole form empty even though the statement exists.
                if (cash != null)
                {
                    AccountingProject.Entity.C1Customers cst = AccountingProject.Facade.C1Customers_Provider.GetC1CustomersByID(cash.AccCustID);
                    if (cst != null)
                    {
                        // This is an exact comparison, so any other period text leaves the XAML
                        // captions in place.
                        if (cash.AccPaymentPeriod == "GİRİŞ")
                        {
                            LoadText(true);
                        }
                        else if (cash.AccPaymentPeriod == "ÇIKIŞ")
                        {
                            LoadText(false);
                        }       

                        txtCustCode.Text = cst.CustCode;
                        txtCstTitle.Text = cst.CustTitle;
                        txtCashAmount.Text = cash.AccAmount.ToString();
                        txtCashDetail.Text = cash.AccPaymentNote;
                        cbeExpType.Text = cash.AccSttExIncType;
                        deDate.Text = cash.AccPaymentDate.ToString();
                        txtCashInvoice.Text = cash.AccRecDate.ToString();
                    }
                }
            }
        }
    }
}
