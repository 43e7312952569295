/*
 * Shows all cheques and vouchers in one grid and lets the user export, edit, delete or mark an
 * entry as paid. LoadData builds the shared table in the dt field and binds it to the grid; each
 * action reads the focused row and, after a change, calls LoadData again so the grid shows the new
 * state. Whether an entry is a cheque or a voucher is decided by whether its CVType contains
 * "Çek", and that choice picks the cheque or voucher provider. UserAuthentication runs on load
 * before any button can be used, and it sets is_del, which gates deletion.
 */
using AccountingProject.DataAccess;
using AccountingProject.Entity;
using AccountingProject.Facade;
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.LayoutControl;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using DevExpress.Xpf.Grid;

namespace AccountingProject.View
{
    /// <summary>
    /// Interaction logic for AccountingChequeList.xaml
    /// </summary>
    public partial class AccountingChequeList : UserControl
    {
        /// <summary>
        /// Merged cheque and voucher table last bound to the grid; btnReport_Click exports this
        /// same table, so it reflects the most recent LoadData call.
        /// </summary>
        DataTable dt = null;
        AccountingMsgBox accmsgbox = null;
        AccountingMsgBoxDR accmsgboxdr = null;
        /// <summary>
        /// Delete permission of the logged-in user, filled by UserAuthentication; it stays false
        /// when no matching user is found, so deletion is refused.
        /// </summary>
        Boolean is_del = false;

        public AccountingChequeList()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler is attached to the host window rather than the control, so Backspace
            // works wherever focus is inside the window; it is detached again on Unloaded.
            Window parent = Window.GetWindow(this);
            parent.KeyDown += new KeyEventHandler(window_KeyDown);
            Unloaded += delegate { parent.KeyDown -= window_KeyDown; };
            UserAuthentication();
            paoc.Header = "Çek & Senet Listesi";
            gbCV.Header = "Çek & Senet Listesi";
            LoadData();
        }

        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            DevExpress.Xpf.WindowsUI.NavigationFrame parent = DevExpress.Xpf.Core.Native.LayoutHelper.FindParentObject<DevExpress.Xpf.WindowsUI.NavigationFrame>(this);
            if (parent != null)
            {
                // Root mode makes the next GoBack return to the navigation root instead of the
                // previous page, unlike the Backspace handler, which goes back one step.
                parent.BackNavigationMode = DevExpress.Xpf.WindowsUI.BackNavigationMode.Root;
                parent.GoBack();
            }
        }
        private void window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Back)
            {
                DevExpress.Xpf.WindowsUI.NavigationFrame parent = DevExpress.Xpf.Core.Native.LayoutHelper.FindParentObject<DevExpress.Xpf.WindowsUI.NavigationFrame>(this);
                if (parent != null)
                {
                    parent.GoBack();
                }
            }
        }

        private void btnReport_Click(object sender, RoutedEventArgs e)
        {
            // A null table and an empty table both show the same no-records warning, so the export
            // window is only opened when there is at least one row.
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    WaitWindowExcel st = new WaitWindowExcel(dt, "chqvch");
                    st.ShowDialog();
                }
                else
                {
                    accmsgbox = new AccountingMsgBox("Kayıt Yok!", "Raporlama Yapılmadı.", Enums.MessageMode.warning.ToString());
                    accmsgbox.ShowDialog();
                }
            }
            else
            {
                accmsgbox = new AccountingMsgBox("Kayıt Yok!", "Raporlama Yapılmadı.", Enums.MessageMode.warning.ToString());
                accmsgbox.ShowDialog();
            }
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // Without delete permission the user only gets a message, and no confirmation or
            // lookup happens.
            if (is_del)
            {
                accmsgboxdr = new AccountingMsgBoxDR("", "");
                // Nothing is deleted unless the confirmation dialog returns true.
                if (accmsgboxdr.ShowDialog().Value)
                {
                    object IDValue = gcPayments.GetFocusedRowCellValue("ID");
                    if (IDValue == null) return;
                    int ID = (int)IDValue;
                    string CVType = (string)gcPayments.GetFocusedRowCellValue("CVType");
                    if (CVType.Contains("Çek"))
                    {
                        Int32 SalesID = 0;
                        // An entry linked to a sales record must not be deleted. If the lookup
                        // throws, including when it returns null and reading ID fails, SalesID
                        // stays 0 and the entry counts as unlinked.
                        try
                        {
                            C1Sales _C1Sales = C1Sales_Provider.GetC1SalesBySlsChequebillIDandSlsPayMethod(ID, "Çek");
                            SalesID = _C1Sales.ID;
                        }
                        catch
                        {
                            SalesID = 0;
                        }
                        if(SalesID == 0)
                        {
                            // The grid is reloaded only when the provider reports success; on
                            // false, no message is shown and the row stays.
                            Boolean ret = C1Cheque_Provider.DeleteC1Cheque(ID);
                            if (ret)
                            {
                                accmsgbox = new AccountingMsgBox("", "Çek Silindi.", Enums.MessageMode.info.ToString());
                                accmsgbox.ShowDialog();
                                LoadData();
                            }
                        }
                        else
                        {
                            accmsgbox = new AccountingMsgBox("Bu Çek Silinemez!", "Çünkü Satış Fişiyle Bağlantılı.", Enums.MessageMode.info.ToString());
                            accmsgbox.ShowDialog();
                        }
                        
                    }
                    else
                    {
                        Int32 SalesID = 0;
                        // Same link check as for cheques, but it looks up sales paid with "Senet".
                        try
                        {
                            C1Sales _C1Sales = C1Sales_Provider.GetC1SalesBySlsChequebillIDandSlsPayMethod(ID, "Senet");
                            SalesID = _C1Sales.ID;
                        }
                        catch
                        {
                            SalesID = 0;
                        }
                        if(SalesID == 0)
                        {
                            Boolean ret = C1Voucher_Provider.DeleteC1Voucher(ID);
                            if (ret)
                            {
                                accmsgbox = new AccountingMsgBox("", "Senet Silindi.", Enums.MessageMode.info.ToString());
                                accmsgbox.ShowDialog();
                                LoadData();
                            }
                        }
                        else
                        {
                            accmsgbox = new AccountingMsgBox("Bu Senet Silinemez!", "Çünkü Satış Fişiyle Bağlantılı.", Enums.MessageMode.info.ToString());
                            accmsgbox.ShowDialog();
                        }
                        
                    }
                }
            }
            else
            {
                accmsgbox = new AccountingMsgBox("Silme Yetkiniz Yok!", "Lütfen Sistem Yöneticisine Haber Veriniz.", Enums.MessageMode.info.ToString());
                accmsgbox.ShowDialog();
            }
        }

        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            // The editor receives the row ID as its second argument. The grid is reloaded after
            // the dialog closes whether or not anything was saved.
            object IDValue = gcPayments.GetFocusedRowCellValue("ID");
            if (IDValue == null) return;
            int ID = (int)IDValue;
            string CVType = (string)gcPayments.GetFocusedRowCellValue("CVType");
            if (CVType.Contains("Çek"))
            {
                ChequeInsert _ChequeInsert = new ChequeInsert(0, ID);
                _ChequeInsert.ShowDialog();
            }
            else
            {
                VoucherInsert _VoucherInsert = new VoucherInsert(0, ID);
                _VoucherInsert.ShowDialog();
            }
            LoadData();
        }

        private void btnPay_Click(object sender, RoutedEventArgs e)
        {
            string CVIsPayed = (string)gcPayments.GetFocusedRowCellValue("CVIsPayed");
            string CVType = (string)gcPayments.GetFocusedRowCellValue("CVType");
            // Only "0" counts as unpaid; any other stored value leads to the already-paid message.
            if (CVIsPayed == "0")
            {
                object IDValue = gcPayments.GetFocusedRowCellValue("ID");
                if (IDValue == null) return;
                int ID = (int)IDValue;
                // The grid amount is kept for matching against the customer's account statement
                // rows below.
                decimal CVAmount = (decimal)gcPayments.GetFocusedRowCellValue("CVAmount");
                if (CVType.Contains("Çek"))
                {
                    C1Cheque _C1Cheque = C1Cheque_Provider.GetC1ChequeByID(ID);
                    if (_C1Cheque != null)
                    {
                        // The cheque is marked paid in its own table first. The statement note
                        // update after it is separate, so a failure there does not undo this.
                        _C1Cheque.CVIsPayed = "1";
                        C1Cheque_Provider.UpdateC1Cheque(_C1Cheque);
                    }
                    //hesap hareket kısmındaki ödemeyi ödendi olarak güncellemek
                    try
                    {
                        AccountingProject.Entity.C1Sales SalesEntities = AccountingProject.Facade.C1Sales_Provider.GetC1SalesBySlsChequebillIDandSlsPayMethod(ID, Enums.C1Sales.slspaymethod.Çek.ToString());
                        if (SalesEntities != null)
                        {
                            Int32 SlsCustID = SalesEntities.CustID;
                            DataTable datatbl_list = AccountingProject.Facade.C1AccountingStatement_Provider.GetC1AccountingStatementByAccCustID(SlsCustID);
                            if (datatbl_list != null)
                            {
                                if (datatbl_list.Rows.Count > 0)
                                {
                                    foreach (DataRow dr in datatbl_list.Rows)
                                    {
                                        String paymentPeriod = dr["AccPaymentPeriod"].ToString();
                                        Decimal amount = Convert.ToDecimal(dr["AccAmount"]);
                                        DateTime recordDate = Convert.ToDateTime(dr["AccRecDate"]);
                                        if (paymentPeriod == "Çek" && amount == CVAmount)
                                        {
                                            // Duration makes the difference positive, so a
                                            // statement written 90 seconds before or after the
                                            // sale's record time both pass the two-minute test.
                                            TimeSpan t = recordDate - SalesEntities.SlsRecDate;
                                            if (t.Duration().TotalMinutes < 2)
                                            {
                                                String storedNote = dr["AccPaymentNote"].ToString();
                                                // The unpaid note is rebuilt with the same
                                                // current-culture format the stored note is compared
                                                // with. A note already changed to paid does not
                                                // match, so a second payment leaves it alone.
                                                String note = amount.ToString("#,#.00 ₺") + " - ÇEK(ÖDENMEDİ)";
                                                if (storedNote == note)
                                                {
                                                    note = amount.ToString("#,#.00 ₺") + " - ÇEK(ÖDENDİ - ödeme tarihi : " + DateTime.Now.ToString() + ")";
                                                    int statementId = Convert.ToInt32(dr["ID"]);
                                                    AccountingProject.Facade.C1AccountingStatement_Provider.UpdateC1AccountingStatementAccPaymentNote(statementId, note);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception) { }
                    LoadData();
                    accmsgbox = new AccountingMsgBox("", "Çekin Ödemesi Başarıyla Yapıldı.", Enums.MessageMode.info.ToString());
                    accmsgbox.ShowDialog();
                }
                else
                {
                    C1Voucher _C1Voucher = C1Voucher_Provider.GetC1VoucherByID(ID);
                    _C1Voucher.CVIsPayed = "1";
                    C1Voucher_Provider.UpdateC1Voucher(_C1Voucher);
                    //hesap hareket kısmındaki ödemeyi ödendi olarak güncellemek
                    try
                    {
                        AccountingProject.Entity.C1Sales SalesEntities = AccountingProject.Facade.C1Sales_Provider.GetC1SalesBySlsChequebillIDandSlsPayMethod(ID, "Senet");
                        if (SalesEntities != null)
                        {
                            Int32 SlsCustID = SalesEntities.CustID;
                            DataTable datatbl_list = AccountingProject.Facade.C1AccountingStatement_Provider.GetC1AccountingStatementByAccCustID(SlsCustID);
                            if (datatbl_list != null)
                            {
                                if (datatbl_list.Rows.Count > 0)
                                {
                                    foreach (DataRow dr in datatbl_list.Rows)
                                    {
                                        String paymentPeriod = dr["AccPaymentPeriod"].ToString();
                                        Decimal amount = Convert.ToDecimal(dr["AccAmount"]);
                                        DateTime recordDate = Convert.ToDateTime(dr["AccRecDate"]);
                                        if (paymentPeriod == "Senet" && amount == CVAmount)
                                        {
                                            TimeSpan t = recordDate - SalesEntities.SlsRecDate;
                                            if (t.Duration().TotalMinutes < 2)
                                            {
                                                String storedNote = dr["AccPaymentNote"].ToString();
                                                String note = amount.ToString("#,#.00 ₺") + " - SENET(ÖDENMEDİ)";
                                                if (storedNote == note)
                                                {
                                                    note = amount.ToString("#,#.00 ₺") + " - SENET(ÖDENDİ - ödeme tarihi : " + DateTime.Now.ToString() + ")";
                                                    int statementId = Convert.ToInt32(dr["ID"]);
                                                    AccountingProject.Facade.C1AccountingStatement_Provider.UpdateC1AccountingStatementAccPaymentNote(statementId, note);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception) { }
                    LoadData();
                    accmsgbox = new AccountingMsgBox("", "Senetin Ödemesi Başarıyla Yapıldı.", Enums.MessageMode.info.ToString());
                    accmsgbox.ShowDialog();
                }
            }
            else
            {
                if (CVType.Contains("Çek"))
                {
                    accmsgbox = new AccountingMsgBox("", "Bu Çekin Ödemesi Yapılmış.", Enums.MessageMode.info.ToString());
                    accmsgbox.ShowDialog();
                }
                else
                {
                    accmsgbox = new AccountingMsgBox("", "Bu Senetin Ödemesi Yapılmış.", Enums.MessageMode.info.ToString());
                    accmsgbox.ShowDialog();
                }
            }

        }

        /// <summary>
        /// Loads cheques and vouchers from their providers and merges the voucher rows into the
        /// cheque table. If only one provider returns a table, that table is used alone.
        /// </summary>
        private void LoadData()
        {
            dt = C1Cheque_Provider.GetAllC1Cheque();
            DataTable dt2 = C1Voucher_Provider.GetAllC1Voucher();
            if (dt == null) dt = dt2;
            else if (dt2 != null) dt.Merge(dt2);
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    // The display columns are added to the freshly loaded table on each call, so
                    // repeated reloads do not add the same column twice.
                    dt.Columns.Add("FullImgPath", Type.GetType("System.String"));
                    dt.Columns.Add("CVState", Type.GetType("System.String"));
                    string imgpath = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "Icon\\");

                    for (int i = 0; i < dt.Rows.Count; i++)
                    {

                        // CVIsPayed is compared as text, so any value other than "0", including an
                        // empty one, shows as paid with the paid icon.
                        if (dt.Rows[i]["CVIsPayed"].ToString() == "0")
                        {
                            dt.Rows[i]["CVState"] = "Ödenmedi";
                            dt.Rows[i]["FullImgPath"] = imgpath + "\\notpayed.png";
                        }
                        else
                        {
                            dt.Rows[i]["CVState"] = "Ödendi";
                            dt.Rows[i]["FullImgPath"] = imgpath + "\\payed.png";
                        }



                    }
                }
            }
            // An empty or null table is still bound, so the grid is cleared when there is nothing
            // to show.
            gcPayments.ItemsSource = dt;
        }
        private void UserAuthentication()
        {
            // The user name comes from the login key of the USER section in settings.ini next to
            // the executable; the default is a single space.
            IniFile ini = new IniFile(System.Windows.Forms.Application.StartupPath + "\\settings.ini");
            String Name = ini.GetString("USER", "login", " ");
            C1Users ent = C1Users_Provider.GetC1UsersByUserName(Name);
            if (ent != null)
            {
                is_del = ent.IsDelete;
            }

        }
    }
}
