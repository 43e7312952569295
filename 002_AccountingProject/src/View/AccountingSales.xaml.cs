/*
 * Lists all sales and lets a user with delete rights remove one, undoing its side effects. Loaded
 * moves the Backspace handler to the current host window, reads the logged-in user's delete right
 * into is_del, then binds the full sales list. A delete asks for confirmation and deletes the
 * sale. DeleteAccPayandIns then returns the sold quantities to stock and removes the installment,
 * payment, cashiering and statement records keyed by the sale's cash-payment-installment value.
 * Finally it raises the customer's later statement balances.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Core.Native;
using AccountingProject.Facade;
using AccountingProject.Entity;
using System.Collections.Generic;

using System;
using System.Data;
using AccountingProject.DataAccess;
using DevExpress.Xpf.WindowsUI;
using System.Windows.Controls.Primitives;
using DevExpress.Xpf.Grid;
namespace AccountingProject.View
{
    public partial class AccountingSales : UserControl
    {
        DataTable dt = null;
        private AccountingMsgBox accmsgbox = null;
        private AccountingMsgBoxDR accmsgboxdr = null;
        /// <summary>
        /// Delete right of the user named in settings.ini, set by UserAuthentication on each load
        /// and checked before any delete.
        /// </summary>
        bool is_del = false;

        private Window hostWindow = null;

        public AccountingSales()
        {
            InitializeComponent();
            Unloaded += UserControl_Unloaded;
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (hostWindow != null)
            {
                hostWindow.KeyDown -= window_KeyDown;
                hostWindow = null;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Window w = Window.GetWindow(this);
            // Detaching from the previous host first means only one window routes Backspace to
            // this control.
            if (hostWindow != null)
            {
                hostWindow.KeyDown -= window_KeyDown;
            }
            hostWindow = w;
            w.KeyDown += new KeyEventHandler(window_KeyDown);

            // Rights are read before the data loads, so is_del is already set by the time a delete
            // can be clicked.
            UserAuthentication();

            LoadData();
        }

        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            NavigationFrame frame = LayoutHelper.FindParentObject<NavigationFrame>(this);
            if (frame != null)
            {
                frame.BackNavigationMode = BackNavigationMode.PreviousScreen;
                frame.GoBack();
            }
        }
        
        private void window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Back)
            {
                NavigationFrame frame = LayoutHelper.FindParentObject<NavigationFrame>(this);
                if (frame != null)
                {
                    frame.GoBack();
                }
            }
        }
       
        private void btnReport_Click(object sender, RoutedEventArgs e)
        {
            
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (is_del)// Silme hakkı varsa
            {
                // Only a true dialog result goes on to read the focused row.
                accmsgboxdr = new AccountingMsgBoxDR("", "");

                if (accmsgboxdr.ShowDialog() == true)
                {
                    Int32 id = (Int32)gcPayments.GetFocusedRowCellValue("ID");

                    C1Sales C1Saless = C1Sales_Provider.GetC1SalesByID(id);

                    if (C1Saless != null)
                    {                        
                        // The sale is read before it is deleted because its key, customer and
                        // amounts drive the cleanup afterwards.
                        String cashpayins = C1Saless.SlsCashPaymentInstallment;                        
                        Boolean state = C1Sales_Provider.DelC1Sales(id);

                        if (state)
                        {
                            decimal bal = C1Saless.SlsTTLGeneralAmount - C1Saless.SlsCreditCashAmount;//Fatura genel tutarı - Nakit ödenen tutar = Balance amount
                            
                            // Cleanup and the reload run only when DelC1Sales reports success; on
                            // failure stock and accounting records stay untouched and no message
                            // is shown.
                            DeleteAccPayandIns(cashpayins, C1Saless.CustID, bal, id);

                            accmsgbox = new AccountingMsgBox("", "Satış Fişi Silindi.", "info");
                            accmsgbox.ShowDialog();

                            LoadData();
                        }
                    }
                }
            }
            else
            {
                accmsgbox = new AccountingMsgBox("Silme Yetkiniz Yok!", "Lütfen Sistem Yöneticisine Haber Veriniz.", "info");
                accmsgbox.ShowDialog();
            }
        }

        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            Int32 ID = (Int32)gcPayments.GetFocusedRowCellValue("ID");

            C1UserData C1UserDatas = C1UserData_Provider.GetC1UserData();

            if (C1UserDatas != null)
            {
                C1UserDatas.EditRow = ID;

                C1UserData_Provider.UpdateC1UserData(C1UserDatas);
            }
        }

        private void LoadData()
        {
            dt = C1Sales_Provider.GetAllC1SalesList();
            gcPayments.ItemsSource = dt;
        }

        private void DeleteAccPayandIns(String cshpayins, Int32 custid, Decimal amount, Int32 slsid)
        {
            // Each product line of the sale puts its count back into stock; for example, a stock
            // of 5 with a sold count of 2 becomes 7.
            List<C1SalesProductsRelation> C1SalesProductsRelations = C1SalesProductsRelation_Provider.GetC1SalesProductsRelationBySlsPrdctSID(slsid);

            foreach (C1SalesProductsRelation cl in C1SalesProductsRelations)
            {
                C1Products C1Productss = C1Products_Provider.GetC1ProductsByID(cl.SlsPrdctPID);
                Int32 stock = C1Productss.PrdctStock;
                stock = stock + cl.SlsPrdctPCount;

                C1Products_Provider.UpdateC1ProductsPrdctStock(cl.SlsPrdctPID, stock);
                
               
            }
            // The relations are deleted only after the loop, because the loop needs them to find
            // each product and its count.
            C1SalesProductsRelation_Provider.DeleteC1SalesProductsRelationBySlsPrdctSID(slsid);

            //C1AccountingInstallments
            C1AccountingInstallment_Provider.DeleteC1AccountingInstallmentByAccInsCashPaymentInstallment(cshpayins);
            //C1AccountingPayments
            C1AccountingPayments_Provider.DeleteC1AccountingPaymentsByAccCashPaymentInstallment(cshpayins);
            //C1Cashierings
            C1Cashiering_Provider.DeleteC1CashieringByCashPaymentInstallment(cshpayins);

            //C1AccountingStatements
            List<C1AccountingStatement> C1stmnt = C1AccountingStatement_Provider.GetC1AccountingStatementByAccCustIDList(custid);
            // del stays 0 until the statement carrying this sale's key is reached in list order;
            // from then on it holds that statement's ID and the loop switches to updating.
            Int32 del = 0;
            foreach (C1AccountingStatement cs in C1stmnt)
            {
                if (del == 0)
                {
                    if (cs.AccCashPaymentInstallment == cshpayins)
                    {
                        del = cs.ID;

                        // The delete goes by key, the same key that was matched on cs.
                        C1AccountingStatement_Provider.DeleteC1AccountingStatementByAccCashPaymentInstallment(cshpayins);
                    }
                }
                else
                {
                    // Each statement after the match gets amount added to its balance. For
                    // example, general 1000 minus cash 400 gives 600, so a balance of 1500 becomes
                    // 2100. Statements before the match keep their balance.
                    cs.AccBalanceAmount = cs.AccBalanceAmount + amount;

                    C1AccountingStatement_Provider.UpdateC1AccountingStatementAccBalanceAmount(cs.ID, cs.AccBalanceAmount);
                }
            }
        }

        private void UserAuthentication()//User Yetkilerini Uygualama
        {
            // INI dosyasından user name bilgisi okunuyor.
            IniFile inisets = new IniFile(System.Windows.Forms.Application.StartupPath + "\\settings.ini");
            // When the login key is missing, the user name becomes a single space.
            String uname = inisets.GetString("USER", "login", " ");
          
            C1Users C1Userss = C1Users_Provider.GetC1UsersByUserName(uname);

            // When no user matches, is_del keeps its current value, which is false on the first
            // load.
            if (C1Userss != null)
            {
                is_del = C1Userss.IsDelete;
            }
        }

    }

}
