/*
 * Lists cash-register entries in a grid, filtered by date, and offers edit and delete actions.
 * Loading and every search turn each row's CashAmount into a signed display value: "+" for
 * entries, "-" for exits. Edit stores the focused row's ID in the shared user data as EditRow,
 * where the update view reads it. Delete needs the user's delete right, refuses rows flagged
 * CashSalesBuy, and for entry rows also removes the installments and payments linked by the
 * CashPaymentInstallment key.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using AccountingProject.Facade;
using System.Data;

namespace AccountingProject.View
{
    /// <summary>
    /// Interaction logic for AccountingCashieringList.xaml
    /// </summary>
    public partial class AccountingCashieringList : UserControl
    {
        /// <summary>
        /// Confirmation dialog; its ShowDialog result decides whether the delete goes ahead.
        /// </summary>
        AccountingMsgBoxDR accmsgboxdr = null;
        AccountingMsgBox accmsgbox = null;
        /// <summary>
        /// Delete right from UserAuthentication; it stays false when the login user is not found.
        /// </summary>
        bool is_del = false;

        public AccountingCashieringList()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Window window = Window.GetWindow(this);
            window.KeyDown += window_KeyDown;
            Unloaded += delegate { window.KeyDown -= window_KeyDown; };

            UserAuthentication();
            // The fixed 01.01.1900 string is the default filter. It is used at load, after a
            // delete, and when both search dates are empty.
            LoadData("01.01.1900");
        }

        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            var navFrame = DevExpress.Xpf.Core.Native.LayoutHelper.FindParentObject<DevExpress.Xpf.WindowsUI.NavigationFrame>(this);
            if (navFrame != null)
            {
                navFrame.BackNavigationMode = DevExpress.Xpf.WindowsUI.BackNavigationMode.PreviousScreen;
                navFrame.GoBack();
            }
        }

        void window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Back)
            {
                var navFrame = DevExpress.Xpf.Core.Native.LayoutHelper.FindParentObject<DevExpress.Xpf.WindowsUI.NavigationFrame>(this);
                if (navFrame != null)
                {
                    navFrame.GoBack();
                }
            }
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (is_del == true)
            {
                // The focused row's ID cell is unboxed to int; with no focused row the value is
                // null and nothing happens.
                object cashval = gcCashiering.GetFocusedRowCellValue("ID");
                if (cashval == null) return;
                int cashid = (int)cashval;
                AccountingProject.Entity.C1Cashiering cash = AccountingProject.Facade.C1Cashiering_Provider.GetC1CashieringByID(cashid);
                if (cash != null)
                {
                    // Reads the link key and flags before deleting, because the record can't be
                    // read afterwards.
                    string cashpaymentinstallment = cash.CashPaymentInstallment;
                    bool cashenter = cash.CashEnter;
                    bool cashSalesBuy = cash.CashSalesBuy;
                    if (cashSalesBuy == false)
                    {
                        accmsgboxdr = new AccountingMsgBoxDR("", "");
                        if (accmsgboxdr.ShowDialog().Value)
                        {
                            // Related installments and payments are removed only after the cash
                            // row is deleted successfully, and only for entry rows.
                            bool i = AccountingProject.Facade.C1Cashiering_Provider.DeleteC1Cashiering(cashid);
                            if (i)
                            {
                                if (cashenter == true)
                                {
                                    DeleteAccPayandIns(cashpaymentinstallment);
                                }

                                accmsgbox = new AccountingMsgBox("", "Kasa Hareketi Silindi.", "info");
                                accmsgbox.ShowDialog();
                                // Reloads with the default filter, so any date search the user ran
                                // is lost.
                                LoadData("01.01.1900");
                            }
                        }
                    }
                    else
                    {
                        accmsgbox = new AccountingMsgBox("Bu Kayıt Silinemez!", "Sistem Tarfaından Otomatik Girilmiştir.", "info");
                        accmsgbox.ShowDialog();
                    }
                }
            }
            else
            {
                accmsgbox = new AccountingMsgBox("Silme Yetkiniz Yok!", "Lütfen Sistem Yöneticisine Haber Veriniz.", "info");
                accmsgbox.ShowDialog();
            }
        }

        /// <summary>
        /// Only records the selection. The update view picks up this EditRow in its LoadData, and
        /// an unchanged row there means the previously chosen record opens.
        /// </summary>
        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            object rowval = gcCashiering.GetFocusedRowCellValue("ID");
            if (rowval == null) return;
            int rowid = (int)rowval;
            AccountingProject.Entity.C1UserData us = AccountingProject.Facade.C1UserData_Provider.GetC1UserData();
            if (us != null)
            {
                us.EditRow = rowid;
                AccountingProject.Facade.C1UserData_Provider.UpdateC1UserData(us);
            }
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            SearchData();
        }

        /// <summary>
        /// The sign is prepended as text. For example, an amount of 150 shows as "+150" when
        /// CashEnter is true and "-150" when it is false. The same loop appears in LoadDataSmall
        /// and SearchData, so a display change must be made in all three.
        /// </summary>
        private void LoadData(string date)
        {
            DataTable dt = AccountingProject.Facade.C1Cashiering_Provider.GetC1CashieringByCashInvoiceDate(date);
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        bool enter = (bool)row["CashEnter"];
                        if (enter == true)
                        {
                            row["CashAmount"] = "+" + row["CashAmount"];
                        }
                        else
                        {
                            row["CashAmount"] = "-" + row["CashAmount"];
                        }
                    }
                }
            }
            gcCashiering.ItemsSource = dt;
        }

        /// <summary>
        /// Only the end date is passed; SearchData uses this when the begin date is empty.
        /// </summary>
        private void LoadDataSmall(string enddate)
        {
            DataTable dt = AccountingProject.Facade.C1Cashiering_Provider.GetC1CashieringByCashInvoiceDateSmall(enddate);
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        bool enter = (bool)row["CashEnter"];
                        if (enter == true)
                        {
                            row["CashAmount"] = "+" + row["CashAmount"];
                        }
                        else
                        {
                            row["CashAmount"] = "-" + row["CashAmount"];
                        }
                    }
                }
            }
            gcCashiering.ItemsSource = dt;
        }

        /// <summary>
        /// Picks a query from which date boxes have text: both uses the between query, begin only
        /// uses LoadData, end only uses LoadDataSmall, and neither uses the default. Dates are sent
        /// as dd.MM.yyyy strings.
        /// </summary>
        private void SearchData()
        {
            if (deBeginDate.Text != "" && deEndDate.Text != "")
            {
                string begindate = deBeginDate.DateTime.ToString("dd.MM.yyyy");
                string enddate = deEndDate.DateTime.ToString("dd.MM.yyyy");
                DataTable dt = AccountingProject.Facade.C1Cashiering_Provider.GetC1CashieringByCashInvoiceDateBetween(begindate, enddate);
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            bool enter = (bool)row["CashEnter"];
                            if (enter == true)
                            {
                                row["CashAmount"] = "+" + row["CashAmount"];
                            }
                            else
                            {
                                row["CashAmount"] = "-" + row["CashAmount"];
                            }
                        }
                    }
                }
                gcCashiering.ItemsSource = dt;
            }
            else if (deBeginDate.Text != "" && deEndDate.Text == "")
            {
                LoadData(deBeginDate.DateTime.ToString("dd.MM.yyyy"));
            }
            else if (deBeginDate.Text == "" && deEndDate.Text != "")
            {
                LoadDataSmall(deEndDate.DateTime.ToString("dd.MM.yyyy"));
            }
            else
            {
                LoadData("01.01.1900");
            }
        }


        /// <summary>
        /// Deletes installments before payments, both matched by the same CashPaymentInstallment
        /// string.
        /// </summary>
        private void DeleteAccPayandIns(string cshpayins)
        {
            AccountingProject.Facade.C1AccountingInstallment_Provider.DeleteC1AccountingInstallmentByAccInsCashPaymentInstallment(cshpayins);
            AccountingProject.Facade.C1AccountingPayments_Provider.DeleteC1AccountingPaymentsByAccCashPaymentInstallment(cshpayins);
        }

        private void UserAuthentication()
        {
            AccountingProject.DataAccess.IniFile ini = new DataAccess.IniFile(System.Windows.Forms.Application.StartupPath + "\\" + "settings.ini");
            // The login name comes from settings.ini in the application folder, with " " as the
            // default when the key is missing.
            string uname = ini.GetString("USER", "login", " ");

                AccountingProject.Entity.C1Users user = AccountingProject.Facade.C1Users_Provider.GetC1UsersByUserName(uname);
                if (user != null)
                {
                    is_del = user.IsDelete;
                }
        }
    }
}
