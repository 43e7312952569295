/*
 * Lets a user pick a product from a list or by its code, see its current stock and image, and
 * write a new stock count back through C1Products_Provider. On load it hooks Backspace navigation
 * on the host window, reads edit permission for the user named in settings.ini into is_edt, clears
 * the fields and binds the product table to the combo box. Choosing a product in the combo box, or
 * entering a code that matches one, sets slctprdctid and fills the code and current stock. Saving
 * re-reads that product by slctprdctid and replaces its stock with the typed count. The Enter key
 * chains the fields: code lookup, combo to count, count to save.
 */
using System;
using System.Text;
using DevExpress.Xpf.WindowsUI;
using DevExpress.Xpf.Editors;
using AccountingProject.DataAccess;
using AccountingProject.Entity;
using AccountingProject.Facade;
using System.Windows;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;

namespace AccountingProject.View
{
    /// <summary>
    /// Interaction logic for AccountingProductStock.xaml
    /// </summary>
    public partial class AccountingProductStock
    {
        /// <summary>
        /// Reused for every dialog, so only the latest instance is kept.
        /// </summary>
        AccountingMsgBox accmsgbox = null;
        /// <summary>
        /// Set only by UserAuthentication; it stays false when the user is not found, so saving is
        /// refused.
        /// </summary>
        bool is_edt = false;
        /// <summary>
        /// ID of the product last chosen in the combo box; UpdateStock reads this rather than the
        /// combo value.
        /// </summary>
        int slctprdctid = 0;

        public AccountingProductStock()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler goes on the hosting window, so Backspace anywhere in it navigates back;
            // it is removed on Unloaded so that each load leaves only one subscription.
            Window window = Window.GetWindow(this);
            window.KeyDown += window_KeyDown;
            Unloaded += delegate { window.KeyDown -= window_KeyDown; };

            // Permission is read before the fields are cleared and the products are bound.
            UserAuthentication();
            ClearText();
            LoadProducts();       
        }

        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            NavigationFrame browser = LayoutHelper.FindParentObject<NavigationFrame>(this);
            if (browser != null)
            {
                // Unlike the Backspace handler, this sets Root back-navigation mode before going
                // back.
                browser.BackNavigationMode = BackNavigationMode.Root;
                browser.GoBack();
            }
        }

        void window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Back)
            {
                NavigationFrame browser = LayoutHelper.FindParentObject<NavigationFrame>(this);
                if (browser != null)
                {
                    browser.GoBack();
                }
            }
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {           
            // This checks permission only; input checks run inside UpdateStock.
            if (is_edt)
            {
                UpdateStock();
            }
            else
            {
                accmsgbox = new AccountingMsgBox("Düzenleme Yetkiniz Yok!", "Lütfen Sistem Yöneticisine Haber Veriniz.", "info");
                accmsgbox.ShowDialog();
            }
        }

        private void cbeCustomers_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            // Clearing the combo text, from ClearText or a failed code lookup, also raises this
            // event; the empty-text check skips the lookup then.
            if (cbeCustomers.Text != "")
            {
                slctprdctid = (int)(cbeCustomers.EditValue);
                C1Products cs = C1Products_Provider.GetC1ProductsByID(slctprdctid);
                if (cs!=null)
                {
                    txtCustCode.Text = cs.PrdctCodeNew;
                    txtNowCount.Text = cs.PrdctStock.ToString();
                    txtCount.Focus();

                    // The previous image is cleared first, so a product with no image, or one that
                    // fails to load, shows none.
                    imgProduct.Clear();
                    // An empty image name or "default.png" leaves the image blank.
                    if (cs.PrdctImgName != "")
                    {
                        if (cs.PrdctImgName != "default.png")
                        {
                            // Any exception from reading settings or loading the file is
                            // swallowed, and the image stays empty.
                            try
                            {
                                C1Settings setcs = C1Settings_Provider.GetAllC1Settings();
                                if (setcs!=null)
                                {
                                    string str = setcs.ProductImgPath.Trim();
                                    // For example, a setting of "C:\Images " is trimmed and joined
                                    // to "p1.png" to give "C:\Images\p1.png".
                                    string prdctpath = str + "\\" + cs.PrdctImgName;
                                    imgProduct.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(prdctpath));                              
                                }
                                
                            }
                            catch (Exception)
                            {
                                
                                
                            }
                        }
                    }
                }
                
            }
        }

        private void txtCustCode_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtCustCode.Text != "")
            {
                // Codes are padded to six characters before lookup: "42" becomes "000042".
                txtCustCode.Text = txtCustCode.Text.PadLeft(6, '0');
                C1Products cs = C1Products_Provider.GetC1ProductsByPrdctCodeNew(txtCustCode.Text.Trim());
                if (cs != null)
                {
                    // When this changes the value, cbeCustomers_EditValueChanged runs, setting
                    // slctprdctid and loading the image.
                    cbeCustomers.EditValue = cs.ID;
                    txtNowCount.Text = cs.PrdctStock.ToString();
                }
                else
                {
                    // An unknown code clears the combo and the current stock; slctprdctid keeps
                    // its earlier value, and the empty combo text makes CheckUserInput stop the
                    // save.
                    cbeCustomers.Text = "";
                    txtNowCount.Text = "";
                }
            }
        }

        private void cbeCustomers_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                txtCount.Focus();
            }
        }

        private void txtCount_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // Enter in the count box goes through the same permission check as the button; the
                // null arguments are not read.
                btnSave_Click(null,null);
            }
        }

        private void txtCustCode_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // Enter runs the code lookup without leaving the box.
                txtCustCode_LostFocus(null, null);
            }
        }

        /// <summary>
        /// Only emptiness is checked, in the order combo, code, count; the first empty field gets a
        /// warning and focus.
        /// </summary>
        private bool CheckUserInput()
        {
            if (cbeCustomers.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Ürün Seçiniz!", "warning");
                accmsgbox.ShowDialog();
                cbeCustomers.Focus();
                return false;
            }

            if (txtCustCode.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Ürün Kodu Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtCustCode.Focus();
                return false;
            }

            if (txtCount.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Stok Miktarı Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtCount.Focus();
                return false;
            }
            return true;
        }

        private void UpdateStock()
        {
            if (CheckUserInput())
            {
                // The product is re-fetched by ID, so the update starts from the stored record
                // with only PrdctStock changed.
                C1Products cs = C1Products_Provider.GetC1ProductsByID(slctprdctid);
                if (cs!=null)
                {
                    // The typed count replaces the stock; it is not added to it.
                    cs.PrdctStock = Convert.ToInt32(txtCount.Text.Trim());
                    bool xml = C1Products_Provider.UpdateC1Products(cs);
                    // When the update returns false, no message is shown and the fields keep their
                    // values.
                    if (xml)
                    {
                        accmsgbox = new AccountingMsgBox("", "Ürün Stok Miktarı Başarıyla Güncellendi.", "ok");
                        accmsgbox.ShowDialog();
                        ClearText();
                    }
                }
            }
        }

        private void LoadProducts()
        {
            System.Data.DataTable productscs = C1Products_Provider.GetAllC1Products();
            cbeCustomers.ItemsSource = productscs;
        }

        private void ClearText()
        {
            // Emptying the combo text raises EditValueChanged, which returns early on empty text.
            txtCount.Text = "";
            txtCustCode.Text = "";
            cbeCustomers.Text = "";        
            txtNowCount.Text = "";

            imgProduct.Clear();
            // Focus returns to the code field, ready for the next entry.
            txtCustCode.Focus();
        }

        private void UserAuthentication()
        {
            // The login name comes from the USER section of settings.ini next to the executable,
            // with " " as the default when it is missing.
            IniFile ini = new IniFile(System.Windows.Forms.Application.StartupPath + "\\settings.ini");
            string loginname = ini.GetString("USER", "login", " ");
            C1Users cs = C1Users_Provider.GetC1UsersByUserName(loginname);
            if (cs!=null)
            {
                // IsEdit alone decides whether btnSave_Click allows an update.
                is_edt = cs.IsEdit;      
            }
        }

    }
}
