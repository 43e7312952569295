/*
 * Drives the customer grid from its focused row. Delete first checks a permission flag read at
 * load, then checks the sale and purchase providers, and only then asks for confirmation; edit
 * writes the ID into the shared user-data row. UserControl_Loaded must run before either button
 * does anything useful. It reads the permission for the user named in settings.ini, fills the
 * grid, and hooks Backspace on the host window until the control unloads.
 */
using AccountingProject.DataAccess;
using AccountingProject.Entity;
using AccountingProject.Facade;
using DevExpress.Xpf.WindowsUI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AccountingProject.View
{
    /// <summary>
    /// All customers: delete one that no sale or purchase names, or edit one in
    /// AccountingCustomerUpdate (the customer's ID goes through C1UserData.EditRow).
    /// </summary>
    public partial class AccountingCustomerList : UserControl
    {
        AccountingMsgBoxDR accmsgboxdr = null;
        AccountingMsgBox accmsgbox = null;
        /// <summary>
        /// Stays false unless UserAuthentication finds the logged-in user. An unknown user name or
        /// a missing settings entry therefore leaves deletion refused.
        /// </summary>
        bool is_del;

        public AccountingCustomerList()
        {
            this.InitializeComponent();
        }

        void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Window win = Window.GetWindow(this);
            win.KeyDown += new KeyEventHandler(window_KeyDown);
            // Unhooking on unload stops the window from calling this control's handler after the
            // user navigates away.
            Unloaded += delegate { win.KeyDown -= window_KeyDown; };

            UserAuthentication();
            LoadData();
        }

        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            NavigationFrame owner = DevExpress.Xpf.Core.Native.LayoutHelper.FindParentObject<NavigationFrame>(this);
            if (owner != null)
            {
                // Root makes GoBack return to the frame's first page rather than to the previous
                // one.
                owner.BackNavigationMode = BackNavigationMode.Root;
                owner.GoBack();
            }
        }

        private void window_KeyDown(object sender, KeyEventArgs e)
        {
            // Backspace anywhere in the window goes back one page, using whatever back mode the
            // frame currently has.
            if (e.Key == Key.Back)
            {
                NavigationFrame owner = DevExpress.Xpf.Core.Native.LayoutHelper.FindParentObject<NavigationFrame>(this);
                if (owner != null)
                {
                    owner.GoBack();
                }
            }
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (is_del == true)
            {
                object IDValue = gcCustomers.GetFocusedRowCellValue("ID");
                // Null when no row is focused; the click then does nothing.
                if (IDValue == null) return;
                // Unboxing needs the ID cell to hold a boxed int. Any other boxed type makes this
                // cast throw.
                int ID = (int)IDValue;
                // Either provider finding the ID blocks the delete before any confirmation is
                // asked.
                if (C1Sales_Provider.ControlCustIDC1Sales(ID) || C1Buying_Provider.ControlCustIDC1Buying(ID))
                {
                    accmsgbox = new AccountingMsgBox("Bu Müşteri Silinemez!", "Satış/Alış Fişinde Bu Müşteri Var.", "info");
                    accmsgbox.ShowDialog();
                }
                else
                {
                    accmsgboxdr = new AccountingMsgBoxDR("", "");
                    // Because of &&, the delete runs only after the confirmation dialog returns
                    // true. If the delete itself returns false, no message is shown and the grid
                    // is not reloaded.
                    if (accmsgboxdr.ShowDialog().Value == true && C1Customers_Provider.DeleteC1Customers(ID))
                    {
                        accmsgbox = new AccountingMsgBox("", "Müşteri Silindi.", "info");
                        accmsgbox.ShowDialog();

                        // Reloads so the deleted customer disappears from the grid.
                        LoadData();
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
            object IDValue = gcCustomers.GetFocusedRowCellValue("ID");
            if (IDValue == null) return;
            int ID = (int)IDValue;

            // Edit only stores the focused ID. With no user-data row, nothing is saved and the
            // click has no effect.
            C1UserData data = C1UserData_Provider.GetC1UserData();
            if (data != null)
            {
                data.EditRow = ID;

                C1UserData_Provider.UpdateC1UserData(data);
            }
        }

        private void LoadData()
        {
            gcCustomers.ItemsSource = C1Customers_Provider.GetAllC1Customers();
        }

        private void UserAuthentication()
        {
            // Reads the name written at login under [USER] login. A missing key yields a single
            // space as the user name.
            IniFile ini = new IniFile(System.Windows.Forms.Application.StartupPath + @"\settings.ini");
            C1Users users = C1Users_Provider.GetC1UsersByUserName(ini.GetString("USER", "login", " "));
            if (users != null)
            {
                is_del = users.IsDelete;
            }
        }
    }
}
