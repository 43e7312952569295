/*
 * Lets a user with edit rights change an existing customer record, including its group, contact
 * numbers and picture. When loaded, the control reads the edit permission of the logged-in user,
 * fills the group list and then loads the customer whose id is held in the user data record. The
 * update button runs EditData. EditData validates the form, copies the fields onto a freshly
 * fetched customer, writes a full-size and thumbnail picture pair to the configured image folder
 * and saves the record. Empty phone fields show a gray hint text, and saving turns that hint back
 * into an empty value.
 */
using AccountingProject.Entity;
using AccountingProject.Facade;
using ExtendedButton;
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DevExpress.Xpf.WindowsUI;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.LayoutControl;
using AccountingProject.DataAccess;
using System.Drawing;
using System.IO;
using Brushes = System.Windows.Media.Brushes;

namespace AccountingProject.View
{
    /// <summary>
    /// Interaction logic for AccountingCustomerUpdate.xaml
    /// </summary>
    public partial class AccountingCustomerUpdate : UserControl
    {
        /// <summary>
        /// Id of the customer being edited. LoadData takes it from the user data record, and
        /// EditData reuses it to fetch the same row again. A value of 0 means no row was named, so
        /// nothing is loaded.
        /// </summary>
        int editid = 0;
        AccountingMsgBox accmsgbox = null;
        /// <summary>
        /// Edit permission set in UserAuthentication. It stays false when the login is not found,
        /// so the update button then only shows the no-permission message.
        /// </summary>
        bool is_edt = false;

        public AccountingCustomerUpdate()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Window window = Window.GetWindow(this);
            // The handler is added on every Loaded event and removed again on Unloaded, so
            // Backspace anywhere in the window navigates back while this control is loaded.
            window.KeyDown += window_KeyDown;
            Unloaded += delegate { window.KeyDown -= window_KeyDown; };

            // Permission is read first, and the group list is filled before LoadData sets the
            // group value, so the stored group id has loaded items to match against.
            UserAuthentication();
            LoadGroupData();
            LoadData();
        }
        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            NavigationFrame nav = LayoutHelper.FindParentObject<NavigationFrame>(this);
            if (nav != null)
            {
                // Root mode makes GoBack return to the frame's first page rather than one step
                // back, unlike the Backspace handler below.
                nav.BackNavigationMode = BackNavigationMode.Root;
                nav.GoBack();
            }
        }
        void window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Back)
            {
                NavigationFrame nav = LayoutHelper.FindParentObject<NavigationFrame>(this);
                if (nav != null)
                {
                    nav.GoBack();
                }
            }
        }

        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            if (is_edt)
            {
                EditData();
            }
            else
            {
                accmsgbox = new AccountingMsgBox("Düzenleme Yetkiniz Yok!", "Lütfen Sistem Yöneticisine Haber Veriniz.", "info");
                accmsgbox.ShowDialog();
            }
        }

        private void cbeCstGroup_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            try
            {
                // A null or non-int EditValue throws here, and so does a lookup that returns null.
                // The catch therefore clears the discount text whenever no group is resolved.
                int cstid = (int)cbeCstGroup.EditValue;

                C1DiscountRate cstg = C1DiscountRate_Provider.GetC1DiscountRateByID(cstid);
                // The group's DiscName fills the discount box, and EditData later saves that text
                // as CustDiscount.
                txtCstDiscount.Text = cstg.DiscName;
            }
            catch (Exception)
            {
                txtCstDiscount.Text = "";
            }
        }

        private void cmbCustType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 0 shows both tax office and number, index 1 hides the tax office and relabels
            // the number field, and any other index hides both. Hidden still keeps their space in
            // the layout. LoadData picks 0 or 1 depending on whether the tax office is empty.
            if (cmbCustType.SelectedIndex == 0)
            {
                spTaxOffice.Visibility = Visibility.Visible;
                spTaxNo.Visibility = Visibility.Visible;
                txtblockTaxNo.Text = "Vergi No";
            }
            else if (cmbCustType.SelectedIndex == 1)
            {
                spTaxOffice.Visibility = Visibility.Hidden;
                spTaxNo.Visibility = Visibility.Visible;
                txtblockTaxNo.Text = "TC Kimlik No";
            }
            else
            {
                spTaxOffice.Visibility = Visibility.Hidden;
                spTaxNo.Visibility = Visibility.Hidden;
            }
        }

        private void txtCstTel_LostFocus(object sender, RoutedEventArgs e)
        {
            // An empty or "0" entry is replaced by the gray hint text. The GSM and authorised
            // person GSM boxes repeat the same checks and hint.
            if (txtCstTel.Text == "")
            {
                txtCstTel.Text = "5xxxxxxxxx şeklinde giriniz";
                txtCstTel.Foreground = Brushes.Gray;
            }
            else if (txtCstTel.Text == "0")
            {
                txtCstTel.Text = "5xxxxxxxxx şeklinde giriniz";
                txtCstTel.Foreground = Brushes.Gray;
            }
        }

        private void txtCstTel_GotFocus(object sender, RoutedEventArgs e)
        {
            // Only the hint contains "xxxxx", so focusing clears it and switches to white text for
            // typing, while a real number is left alone.
            if (txtCstTel.Text.Contains("xxxxx"))
            {
                txtCstTel.Text = "";
                txtCstTel.Foreground = Brushes.White;
            }
        }

        private void txtCstGsm_GotFocus(object sender, RoutedEventArgs e)
        {
            if (txtCstGsm.Text.Contains("xxxxx"))
            {
                txtCstGsm.Text = "";
                txtCstGsm.Foreground = Brushes.White;
            }
        }

        private void txtCstGsm_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtCstGsm.Text == "")
            {
                txtCstGsm.Text = "5xxxxxxxxx şeklinde giriniz";
                txtCstGsm.Foreground = Brushes.Gray;
            }
            else if (txtCstGsm.Text == "0")
            {
                txtCstGsm.Text = "5xxxxxxxxx şeklinde giriniz";
                txtCstGsm.Foreground = Brushes.Gray;
            }
        }

        private void txtCstAuthPersonGSM_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtCstAuthPersonGSM.Text == "")
            {
                txtCstAuthPersonGSM.Text = "5xxxxxxxxx şeklinde giriniz";
                txtCstAuthPersonGSM.Foreground = Brushes.Gray;
            }
            else if (txtCstAuthPersonGSM.Text == "0")
            {
                txtCstAuthPersonGSM.Text = "5xxxxxxxxx şeklinde giriniz";
                txtCstAuthPersonGSM.Foreground = Brushes.Gray;
            }
        }

        private void txtCstAuthPersonGSM_GotFocus(object sender, RoutedEventArgs e)
        {
            if (txtCstAuthPersonGSM.Text.Contains("xxxxx"))
            {
                txtCstAuthPersonGSM.Text = "";
                txtCstAuthPersonGSM.Foreground = Brushes.White;
            }
        }        

        private void LoadGroupData()
        {
            // The whole discount rate table is bound as the group list, so each row is one
            // selectable group.
            DataTable dt = C1DiscountRate_Provider.GetAllC1DiscountRate();

            cbeCstGroup.ItemsSource = dt;
        }

        private bool CheckUserInput()
        {
            // Checks run title, then name, then group. Only the first empty field is reported and
            // focused, and false stops EditData before the database is read.
            if (txtCstTitle.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Firma Ünvanı Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtCstTitle.Focus();
                return false;
            }
            else if (txtCstName.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Firma Adı Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtCstName.Focus();
                return false;
            }
            else if (cbeCstGroup.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Müşteri Grup Seçiniz!", "warning");
                accmsgbox.ShowDialog();
                cbeCstGroup.Focus();
                return false;
            }

            return true;
        }

        private void LoadData()
        {
            // EditRow of the user data record names the customer to edit. With no record, or an id
            // of 0, the form stays empty.
            C1UserData cusedt = C1UserData_Provider.GetC1UserData();

            if (cusedt != null)
            {
                editid = cusedt.EditRow;

                if (editid != 0)
                {
                    C1Customers cus = C1Customers_Provider.GetC1CustomersByID(editid);

                    if (cus != null)
                    {
                        txtCstCode.Text = cus.CustCode;
                        txtCstName.Text = cus.CustName;
                        txtCstTitle.Text = cus.CustTitle;
                        txtCstAdress.Text = cus.CustAdress;

                        // An empty stored number shows the gray hint instead, matching the
                        // LostFocus handlers. EditData turns the hint back into an empty string.
                        if (cus.CustTel == "")
                        {
                            txtCstTel.Text = "5xxxxxxxxx şeklinde giriniz";
                            txtCstTel.Foreground = Brushes.Gray;

                        }
                        else
                        {
                            txtCstTel.Text = cus.CustTel;
                            txtCstTel.Foreground = Brushes.White;
                        }

                        txtCstFax.Text = cus.CustFax;
                        txtCstMail.Text = cus.CustMail;

                        if (cus.CustGsm == "")
                        {
                            txtCstGsm.Text = "5xxxxxxxxx şeklinde giriniz";
                            txtCstGsm.Foreground = Brushes.Gray;
                        }
                        else
                        {
                            txtCstGsm.Text = cus.CustGsm;
                            txtCstGsm.Foreground = Brushes.White;
                        }

                        txtCstTaxOffice.Text = cus.CustTaxOffice;
                        txtCstTaxNo.Text = cus.CustTaxNo;
                        txtCstAuthPerson.Text = cus.CustAuthPerson;

                        if (cus.CustAuthPersonGSM == "")
                        {
                            txtCstAuthPersonGSM.Text = "5xxxxxxxxx şeklinde giriniz";
                            txtCstAuthPersonGSM.Foreground = Brushes.Gray;
                        }
                        else
                        {
                            txtCstAuthPersonGSM.Text = cus.CustAuthPersonGSM;
                            txtCstAuthPersonGSM.Foreground = Brushes.White;
                        }
                        
                        txtCstDiscount.Text = cus.CustDiscount;

                        try
                        {
                            // Setting the group fires cbeCstGroup_EditValueChanged when the value
                            // changes, which replaces the discount text set just above with the
                            // group's DiscName.
                            cbeCstGroup.EditValue = cus.CustGroupID;
                        }
                        catch (Exception)
                        {
                            cbeCstGroup.Text = "";
                        }

                        // A customer with no tax office is shown as type 1 and any other as type
                        // 0. This also runs cmbCustType_SelectionChanged to set which tax fields
                        // are visible.
                        if (cus.CustTaxOffice == "")
                        {
                            cmbCustType.SelectedIndex = 1;
                        }
                        else
                        {
                            cmbCustType.SelectedIndex = 0;
                        }

                        // No picture is loaded for an empty name or "default.png", so the image
                        // control keeps its current source.
                        if (cus.CustImgName != "")
                        {
                            if (cus.CustImgName != "default.png")
                            {
                                try
                                {
                                    C1Settings setting = C1Settings_Provider.GetAllC1Settings();

                                    if (setting != null)
                                    {
                                        string settingPath = setting.CustomerImgPath.Trim();
                                        string appFilePath = settingPath + "\\" + cus.CustImgName;

                                        // The stored name is the thumbnail, and removing the
                                        // suffix shows the full-size file. For example,
                                        // "ABC_123_kucuk.jpg" loads "ABC_123.jpg". A name without
                                        // the suffix is used as it is.
                                        if (appFilePath.Contains("_kucuk"))
                                        {
                                            appFilePath = appFilePath.Replace("_kucuk.jpg", ".jpg");
                                        }

                                        // A picture opened from a file has no StreamSource.
                                        // EditData relies on this to keep the stored picture name
                                        // when the customer is saved without a new picture. Any
                                        // error here is swallowed and leaves the image as it was.
                                        this.imgPrdct.Source = new BitmapImage(new Uri(appFilePath));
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
        }

        private void EditData()
        {
            // Required fields are checked first, then the mail format. The row is re-read by
            // editid, so fields not set below keep their stored values.
            if (CheckUserInput() == true)
            {
                if (CheckMailControl() == true)
                {
                    C1Customers customer = C1Customers_Provider.GetC1CustomersByID(editid);

                    if (customer != null)
                    {
                        customer.CustCode = txtCstCode.Text.Trim();
                        customer.CustName = txtCstName.Text.Trim();                        
                        customer.CustTitle = txtCstTitle.Text.Trim();
                        customer.CustAdress = txtCstAdress.Text.Trim();

                        // The hint text contains "xxxx", so a field still showing the hint is
                        // saved as an empty string. Phone values are stored without trimming.
                        if (txtCstTel.Text.Contains("xxxx"))
                            customer.CustTel = "";
                        else
                            customer.CustTel = txtCstTel.Text;

                        customer.CustFax = txtCstFax.Text.Trim();
                        customer.CustMail = txtCstMail.Text.Trim();

                        if (txtCstGsm.Text.Contains("xxxx"))
                            customer.CustGsm = "";
                        else
                            customer.CustGsm = txtCstGsm.Text;

                        customer.CustTaxOffice = txtCstTaxOffice.Text.Trim();
                        customer.CustTaxNo = txtCstTaxNo.Text.Trim();
                        customer.CustAuthPerson = txtCstAuthPerson.Text.Trim();

                        if (txtCstAuthPersonGSM.Text.Contains("xxxx"))
                            customer.CustAuthPersonGSM = "";
                        else
                            customer.CustAuthPersonGSM = txtCstAuthPersonGSM.Text;

                        customer.CustDiscount = txtCstDiscount.Text.Trim();
                        // CheckUserInput only checks the group text, so a typed text with no
                        // matching item leaves EditValue null and the group is asked for again.
                        if (!(cbeCstGroup.EditValue is int))
                        {
                            accmsgbox = new AccountingMsgBox("", "Lütfen Müşteri Grup Seçiniz!", "warning");
                            accmsgbox.ShowDialog();
                            cbeCstGroup.Focus();
                            return;
                        }
                        customer.CustGroupID = (int)cbeCstGroup.EditValue;

                        #region Müşteri Resim

                        C1Settings setting = C1Settings_Provider.GetAllC1Settings();

                        if (setting != null)
                        {
                            string settingPath = setting.CustomerImgPath.Trim();
                            // Ticks give each save new file names. For example, CustName "ABC"
                            // with ticks 123 writes "ABC_123.jpg" and "ABC_123_kucuk.jpg", and the
                            // thumbnail name is stored.
                            string date = DateTime.Now.Ticks.ToString();
                            string smallimg = customer.CustName + "_" + date + "_kucuk.jpg";
                            string path = customer.CustName + "_" + date + ".jpg";

                            string appFilePath = settingPath + "\\" + path;

                            BitmapImage theImage = null;
                            MemoryStream ms = null;

                            try
                            {
                                // Only a BitmapImage backed by a MemoryStream gets written. Every
                                // other case throws on one of these lines, and the catch below
                                // sorts it out.
                                theImage = (BitmapImage)imgPrdct.Source;
                                ms = (MemoryStream)theImage.StreamSource;

                                SaveFileOnDisk(ms, appFilePath);
                                customer.CustImgName = smallimg;

                            }
                            catch (Exception ex)
                            {
                                // If a stream was found, decoding or writing failed, so the
                                // message is shown and the update is dropped. A null or
                                // non-BitmapImage source sets "default.png". An image without a
                                // memory stream, such as one loaded in LoadData, keeps the stored
                                // picture name.
                                if (ms != null)
                                {
                                    accmsgbox = new AccountingMsgBox("", ex.Message, "warning");
                                    accmsgbox.ShowDialog();
                                    return;
                                }
                                if (theImage == null)
                                {
                                    customer.CustImgName = "default.png";
                                }

                            }

                        }
                        #endregion

                        // Only success is reported; a false result shows no message.
                        bool IsUpdate = C1Customers_Provider.UpdateC1Customers(customer);

                        if (IsUpdate == true)
                        {
                            accmsgbox = new AccountingMsgBox("", "Firma Başarıyla Güncellendi.", "ok");
                            accmsgbox.ShowDialog();                            
                        }
                    }
                }
                else
                {
                    accmsgbox = new AccountingMsgBox("Mail Adresi Geçersiz", "Lütfen Mail Adresini Kontrol Ediniz!", "warning");
                    accmsgbox.ShowDialog();
                    txtCstMail.Focus();
                }
            }
        }
        private void SaveFileOnDisk(MemoryStream ms, string FileName)
        {
            try
            {
                System.Drawing.Image tagImage = System.Drawing.Image.FromStream(ms);
                // tagBitmap1 stays untouched as the source for both outputs, because ResizeImage
                // disposes the bitmap it is given.
                Bitmap tagBitmap1 = new Bitmap(tagImage);
                Bitmap tagbitmap = new Bitmap(tagBitmap1);
                Graphics g = Graphics.FromImage(tagbitmap);

                g.DrawImage(tagImage, 0, 0, tagImage.Width, tagImage.Height);
                // Resizing to the bitmap's own size gives a factor of 1, so the large file keeps
                // its full dimensions and is re-encoded as JPEG.
                Bitmap largeImage = ResizeImage(tagbitmap, new System.Drawing.Size(tagbitmap.Width, tagbitmap.Height));
                largeImage.Save(FileName, System.Drawing.Imaging.ImageFormat.Jpeg);

                tagbitmap.Dispose();
                // A fresh copy is made here because ResizeImage already disposed tagbitmap.
                tagbitmap = new Bitmap(tagBitmap1);

                // Replace removes every ".jpg" in the path before the suffix is added. For
                // example, "...\ABC_123.jpg" becomes "...\ABC_123_kucuk.jpg", the name EditData
                // stores.
                FileName = FileName.Replace(".jpg", "");
                FileName += "_kucuk.jpg";

                // The thumbnail fits inside 150 by 100 with its aspect ratio kept.
                Bitmap smallImage = ResizeImage(tagbitmap, new System.Drawing.Size(150, 100));
                smallImage.Save(FileName, System.Drawing.Imaging.ImageFormat.Jpeg);

                tagImage.Dispose();
                tagBitmap1.Dispose();
                tagbitmap.Dispose();
                g.Dispose();
            }
            catch (Exception ex)
            {

                // The message is prefixed and rethrown, and EditData shows it and drops the
                // update.
                throw new Exception("Resim Ekleme Hatası : " + ex.Message);
            }
        }
        /// <summary>
        /// Scales by the smaller of the width and height ratios so the result fits inside size
        /// without distortion. It then disposes the input bitmap, so callers must not use that
        /// bitmap afterwards.
        /// </summary>
        public static Bitmap ResizeImage(Bitmap imgToResize, System.Drawing.Size size)
        {
            int sourceWidth = imgToResize.Width;
            int sourceHeight = imgToResize.Height;

            float nPercent = 0;
            float nPercentW = 0;
            float nPercentH = 0;

            nPercentW = ((float)size.Width / (float)sourceWidth);
            nPercentH = ((float)size.Height / (float)sourceHeight);

            // For example, a 400x400 source into 150x100 gives ratios of 0.375 and 0.25, the
            // smaller wins, and the result is 100x100. A 600x400 source gives 0.25 for both and
            // yields 150x100.
            if (nPercentH < nPercentW)
                nPercent = nPercentH;
            else
                nPercent = nPercentW;

            // The cast truncates toward zero, so 333 times 0.3 = 99.9 becomes 99.
            int destWidth = (int)(sourceWidth * nPercent);
            int destHeight = (int)(sourceHeight * nPercent);

            Bitmap b = new Bitmap(destWidth, destHeight);
            Graphics g = Graphics.FromImage((System.Drawing.Image)b);
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

            g.DrawImage(imgToResize, 0, 0, destWidth, destHeight);
            g.Dispose();

            imgToResize.Dispose();
            return b;
        }

        private bool CheckMailControl()
        {
            bool chk = false;

            if (txtCstMail.Text != "")
            {
                // An empty mail is allowed. Otherwise any text containing both "@" and "." passes,
                // wherever they appear: "a.b@c" is accepted and "ab@c" is rejected.
                if (txtCstMail.Text.Contains("@") && txtCstMail.Text.Contains("."))
                {
                    chk = true;
                }
                else
                {
                    chk = false;
                }
            }
            else
            {
                chk = true;
            }
            return chk;
        }

        private void UserAuthentication()
        {
            // The login name comes from the USER section of settings.ini beside the executable,
            // and a missing key returns a single space.
            IniFile ini = new IniFile(System.Windows.Forms.Application.StartupPath + "\\settings.ini");
            string username = ini.GetString("USER", "login", " ");

            C1Users user = C1Users_Provider.GetC1UsersByUserName(username);
            if (user != null)
            {
                // Only IsEdit is taken from the user, and it gates the update button.
                is_edt = user.IsEdit;
            }
        }
    }
}
