/*
 * Edits one existing product whose ID comes from the shared user data's EditRow. On load it hooks
 * a Backspace key handler to the window, reads the current user's edit permission from
 * settings.ini, fills the category and KDV rate lists, then copies the product into the controls.
 * Typing a sale price or picking a rate recomputes the KDV amount. On Edit, permission, required
 * fields and code uniqueness are checked in turn, the fresh record is refilled from the controls,
 * the shown image is written as a full-size and a "_kucuk" thumbnail JPEG, and the record is saved
 * through the provider.
 */
using AccountingProject.Entity;
using AccountingProject.DataAccess;
using AccountingProject.Facade;
using DevExpress.Xpf.Core.Native;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DevExpress.Xpf.WindowsUI;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;

namespace AccountingProject.View
{
    /// <summary>
    /// Interaction logic for AccountingProductUpdate.xaml
    /// </summary>
    public partial class AccountingProductUpdate : UserControl
    {
        /// <summary>
        /// Holds the most recent dialog; a new one is created for every message.
        /// </summary>
        private AccountingMsgBox accmsgbox = null;
        /// <summary>
        /// ID of the product being edited, taken from C1UserData.EditRow; 0 means nothing is loaded
        /// and EditData finds no record.
        /// </summary>
        private int editid = 0;
        /// <summary>
        /// Edit permission of the logged-in user; stays false when the user is not found, which
        /// blocks every save.
        /// </summary>
        private Boolean is_edt = false;
        /// <summary>
        /// The product code as loaded, so ControlPrdctCode does not report the product's own
        /// unchanged code as a duplicate.
        /// </summary>
        private string prdct_code = "";

        public AccountingProductUpdate()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Window win = Window.GetWindow(this);
            // The handler is removed on Unloaded so the window stops sending keys to this control
            // once it is gone.
            win.KeyDown += new KeyEventHandler(window_KeyDown);
            Unloaded += delegate { win.KeyDown -= window_KeyDown; };

            // Permission is read first; btnEdit_Click relies on is_edt being set before any save.
            UserAuthentication();

            // Category and rate lists are filled before LoadData so its category selection and
            // rate text have items to match.
            LoadCategory();
            LoadKdvRate();
            LoadDiscData();

            LoadData();

            txtPrdctCodeNew.Focus();
        }

        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            NavigationFrame windflm = LayoutHelper.FindParentObject<NavigationFrame>(this);
            if (windflm != null)
            {
                // Back mode is set to the previous screen before going back; the Backspace handler
                // calls GoBack without setting it.
                windflm.BackNavigationMode = BackNavigationMode.PreviousScreen;
                windflm.GoBack();
            }
        }

        /// <summary>
        /// Backspace reaching the window navigates back.
        /// </summary>
        private void window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Back)
            {
                NavigationFrame windflm = LayoutHelper.FindParentObject<NavigationFrame>(this);
                if (windflm != null)
                {
                    windflm.GoBack();
                }
            }
        }

        /// <summary>
        /// KDV amount is sale price times rate over 100, e.g. price "12.50" becomes "12,50", parsed
        /// with the current culture as 12.50, and rate 18 gives 2.25; any parse failure shows "0".
        /// </summary>
        private void cbeKDV_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            if (cbeKDV.Text != "")
            {
                try
                {
                    int kdvrate = Convert.ToInt32(cbeKDV.Text.Trim());
                    decimal amount = Convert.ToDecimal(txtPrdctAmount.Text.Trim().Replace('.', ','));
                    decimal kdvamount = (amount * kdvrate) / 100;
                    txtPrdctKDV.Text = kdvamount.ToString();
                }
                catch (Exception)
                {
                    txtPrdctKDV.Text = "0";
                }
                txtPrdctStock.Focus();
            }
        }

        /// <summary>
        /// Same KDV calculation as the rate change handler, but the rate comes from EditValue
        /// instead of Text and focus is not moved.
        /// </summary>
        private void txtPrdctAmount_LostFocus(object sender, RoutedEventArgs e)
        {
            if (cbeKDV.Text != "")
            {
                try
                {
                    int kdvrate = Convert.ToInt32(cbeKDV.EditValue);

                    string kdv = txtPrdctAmount.Text.Trim();
                    kdv = kdv.Replace('.', ',');
                    decimal amount = Convert.ToDecimal(kdv);
                    decimal kdvamount = (amount * kdvrate) / 100;
                    txtPrdctKDV.Text = kdvamount.ToString();
                }
                catch (Exception)
                {
                    txtPrdctKDV.Text = "0";
                }
            }
        }

        private void btnCategory_Click(object sender, RoutedEventArgs e)
        {
            SelectCategories sc = new SelectCategories();
            var result = sc.ShowDialog();
            // Only a confirmed dialog changes the category text.
            if (result == true)
            {
                cbeCategory.Text = sc.slctcat;
                txtPrdctAmount.Focus();
            }
        }

        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            if (is_edt == true)
            {
                EditData();
            }
            else
            {
                accmsgbox = new AccountingMsgBox("Düzenleme Yetkiniz Yok!", "Lütfen Sistem Yöneticisine Haber Veriniz.", "info");
                accmsgbox.ShowDialog();
            }
        }

        /// <summary>
        /// Numeric codes are padded to six digits, e.g. "42" becomes "000042"; the Int32 conversion
        /// only tests that the text is a number, and non-numeric codes are left as typed.
        /// </summary>
        private void txtPrdctCodeNew_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                string prdctcnew = txtPrdctCodeNew.Text.Trim();
                int prdctc = Convert.ToInt32(prdctcnew);
                txtPrdctCodeNew.Text = prdctcnew.PadLeft(6, '0');
            }
            catch (Exception)
            {
            }
        }

        private void LoadDiscData()
        {
        }

        /// <summary>
        /// Checks the required fields in a fixed order; the first empty one gets a warning and
        /// focus and the method returns false. Only emptiness is tested, so number format errors
        /// surface later in EditData.
        /// </summary>
        private bool CheckUserInput()
        {
           if (txtPrdctCodeNew.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Ürün Kodu Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtPrdctCodeNew.Focus();
                return false;
            }
            else if (txtPrdctName.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Ürün Adı Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtPrdctName.Focus();
                return false;
            }
            else if (cbeCategory.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Kategori Seçiniz!", "warning");
                accmsgbox.ShowDialog();
                cbeCategory.Focus();
                return false;
            }
            else if (txtBuyingPrdctAmount.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Ürün Alış Fiyatı Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtBuyingPrdctAmount.Focus();
                return false;
            }
            else if (txtPrdctAmount.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Ürün Satış Fiyatı Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtPrdctAmount.Focus();
                return false;
            }
            else
            {
                return true;
            }
        }

        private void LoadData()
        {
            // The product to edit is chosen elsewhere and passed through the stored user data's
            // EditRow.
            C1UserData c1 = C1UserData_Provider.GetC1UserData();
            editid = c1.EditRow;
            if (editid != 0)
            {
                C1Products clstc1 = C1Products_Provider.GetC1ProductsByID(editid);
                if (clstc1 != null)
                {
                    txtPrdctCodeNew.Text = clstc1.PrdctCodeNew;
                    txtPrdctCode.Text = clstc1.PrdctCode;                    
                    // Remembered as loaded, before any edit, for the duplicate-code check.
                    prdct_code = clstc1.PrdctCodeNew;
                    txtPrdctName.Text = clstc1.PrdctName;
                    C1ProductsCategory c1pcat = C1ProductsCategory_Provider.GetC1ProductsCategoryByID(clstc1.PrdctCategoryID);
                    if (c1pcat != null)
                    {
                        // Category is shown as "Name - ID"; EditData recovers the ID from the part
                        // after the last dash.
                        cbeCategory.SelectedItem = c1pcat.PrdctCtgName + " - " + c1pcat.ID;
                    }
                    txtPrdctDetail.Text = clstc1.PrdctDetail;
                    txtPrdctAmount.Text = clstc1.PrdctAmount.ToString();
                    txtPrdctKDV.Text = clstc1.PrdctKDV.ToString();
                    cbeKDV.Text = clstc1.PrdctKdvRate.ToString();
                    txtPrdctStock.Text = clstc1.PrdctStock.ToString();
                    txtBuyingPrdctAmount.Text = clstc1.PrdctBuyAmount.ToString();
                    // An empty name or "default.png" means no picture is shown.
                    if (clstc1.PrdctImgName != "")
                    {
                        if (clstc1.PrdctImgName != "default.png")
                        {
                            try
                            {
                                C1Settings c1setting = C1Settings_Provider.GetAllC1Settings();
                                if (c1setting != null)
                                {
                                    string path = c1setting.ProductImgPath.Trim();
                                    string picpath = path + "\\" + clstc1.PrdctImgName;
                                    // A stored thumbnail name is swapped for the full-size file
                                    // written next to it, e.g. "Pen_123_kucuk.jpg" becomes
                                    // "Pen_123.jpg".
                                    if (picpath.Contains("_kucuk"))
                                    {
                                        picpath = picpath.Replace("_kucuk.jpg", ".jpg");
                                    }
                                    // Any failure while loading the picture is ignored and leaves
                                    // the image empty.
                                    imgPrdct.Source = new BitmapImage(new Uri(picpath));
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

        private void EditData()
        {
            // Order of checks: required fields, then code uniqueness, then a fresh read of the
            // record by editid; a missing record ends the edit silently.
            if (CheckUserInput() == true)
            {
                if (ControlPrdctCode() == 0)
                {
                    C1Products clstc1p = C1Products_Provider.GetC1ProductsByID(editid);
                    if (clstc1p != null)
                    {
                        string prdctcnew = "";
                        try
                        {
                            int prdctc = Convert.ToInt32(txtPrdctCodeNew.Text);
                            prdctcnew = txtPrdctCodeNew.Text.Trim().PadLeft(6, '0');
                            clstc1p.PrdctCodeNew = prdctcnew;
                        }
                        catch (Exception)
                        {
                            prdctcnew = txtPrdctCodeNew.Text.Trim();
                            clstc1p.PrdctCodeNew = prdctcnew;
                        }
                        // An empty old code takes the new code's value.
                        if (txtPrdctCode.Text == "")
                        {
                            clstc1p.PrdctCode = prdctcnew;
                        }
                        else
                        {
                            try
                            {
                                int prdctc = Convert.ToInt32(txtPrdctCode.Text);
                                clstc1p.PrdctCode = txtPrdctCode.Text.Trim().PadLeft(6, '0');
                            }
                            catch (Exception)
                            {
                                clstc1p.PrdctCode = txtPrdctCode.Text.Trim();
                            }
                        }
                        clstc1p.PrdctName = txtPrdctName.Text.Trim();
                        string catdet = cbeCategory.Text;
                        if (catdet.Contains("-"))
                        {
                            // Takes the ID part of "Name - ID". int.TryParse accepts the
                            // leading space left after the split.
                            string[] arr = catdet.Split('-');
                            int catid;
                            // A text without a dash or whose last part is not a number leaves the
                            // stored category unchanged.
                            if (int.TryParse(arr[arr.Length - 1], out catid))
                            {
                                clstc1p.PrdctCategoryID = catid;
                            }
                        }
                        clstc1p.PrdctDetail = txtPrdctDetail.Text.Trim();
                        string amount = txtPrdctAmount.Text.Trim();
                        amount = amount.Replace('.', ',');
                        // Price, KDV and stock are parsed together; a FormatException in any of
                        // them stops the whole update with a warning before anything is saved.
                        try
                        {
                            clstc1p.PrdctAmount = Convert.ToDecimal(amount);
                            if (txtPrdctKDV.Text != "")
                            {
                                string kdv = txtPrdctKDV.Text.Trim();
                                kdv = kdv.Replace('.', ',');
                                clstc1p.PrdctKDV = Convert.ToDecimal(kdv);
                            }
                            else
                            {
                                clstc1p.PrdctKDV = 0;
                            }
                            if (txtPrdctStock.Text != "")
                            {
                                clstc1p.PrdctStock = Convert.ToInt32(txtPrdctStock.Text.Trim());
                            }
                            else
                            {
                                clstc1p.PrdctStock = 0;
                            }
                        }
                        catch (FormatException)
                        {
                            accmsgbox = new AccountingMsgBox("", "Lütfen Geçerli Bir Sayı Giriniz!", "warning");
                            accmsgbox.ShowDialog();
                            return;
                        }
                        if (cbeKDV.Text != "")
                        {
                            // The rate is read from EditValue, matching the LostFocus calculation.
                            clstc1p.PrdctKdvRate = Convert.ToInt32(cbeKDV.EditValue.ToString());
                        }
                        else
                        {
                            clstc1p.PrdctKdvRate = 0;
                        }
                        if (txtBuyingPrdctAmount.Text != "")
                        {
                            string buyamount = txtBuyingPrdctAmount.Text.Trim();
                            buyamount = buyamount.Replace('.', ',');
                            clstc1p.PrdctBuyAmount = Convert.ToDecimal(buyamount);
                            // Gain is sale minus buy price, e.g. 100 - 60 = 40; a buy price of 0
                            // gives a gain of 0 instead of the full sale price.
                            if (clstc1p.PrdctBuyAmount != 0)
                            {
                                clstc1p.PrdctGainAmount = (clstc1p.PrdctAmount - clstc1p.PrdctBuyAmount);
                            }
                            else
                            {
                                clstc1p.PrdctGainAmount = 0;
                            }
                        }
                        else
                        {
                            clstc1p.PrdctBuyAmount = 0;
                            clstc1p.PrdctGainAmount = 0;
                        }
                        // Discount and group are reset on every edit, whatever they held before.
                        clstc1p.PrdctDiscount = "";
                        clstc1p.PrdctGroupID = 0;

                        // Without settings the image name is left as it was.
                        C1Settings clstc1s = C1Settings_Provider.GetAllC1Settings();
                        if (clstc1s != null)
                        {
                            string path = clstc1s.ProductImgPath.Trim();
                            // Current ticks make each save's file names new, so an earlier image
                            // file is not overwritten; the thumbnail shares the same stem.
                            string a = DateTime.Now.Ticks.ToString();
                            string picname = clstc1p.PrdctName + "_" + a + ".jpg";
                            string pickucukname = clstc1p.PrdctName + "_" + a + "_kucuk.jpg";
                            string picpath = path + "\\" + picname;
                            BitmapImage bimg = null;
                            MemoryStream ms = null;
                            try
                            {
                                // Saving works only when the image source is a BitmapImage built
                                // from a memory stream; if no BitmapImage is obtained the product
                                // falls back to "default.png", while other failures keep the
                                // stored image name.
                                bimg = (BitmapImage)imgPrdct.Source;
                                ms = (MemoryStream)bimg.StreamSource;
                                SaveFileOnDisk(ms, picpath);
                                clstc1p.PrdctImgName = picname;
                            }
                            catch(Exception ex)
                            {
                                if (bimg == null)
                                {
                                    clstc1p.PrdctImgName = "default.png";
                                }
                            }
                        }

                        bool result = C1Products_Provider.UpdateC1Products(clstc1p);
                        // Only success is reported; a false result shows nothing.
                        if (result == true)
                        {
                            accmsgbox = new AccountingMsgBox("", "Ürün Başarıyla Güncellendi.", "ok");
                            accmsgbox.ShowDialog();
                        }
                    }
                }
                else
                {
                    // A non-zero result from ControlPrdctCode means the code is already in use.
                    accmsgbox = new AccountingMsgBox("Ürün Kodu Kayıtlı", "Lütfen Başka Bir Ürün Kodu Giriniz!", "warning");
                    accmsgbox.ShowDialog();
                    txtPrdctCodeNew.Focus();
                }
            }
        }

        /// <summary>
        /// Decodes the stream, copies it into a bitmap, saves it at full size through ResizeImage,
        /// then saves a copy that fits inside 150x100 with "_kucuk" added to the name. Any error is
        /// rethrown as a plain Exception carrying a prefix and the inner message.
        /// </summary>
        private void SaveFileOnDisk(MemoryStream ms, string FileName)
        {
            try
            {
                System.Drawing.Image image1 = System.Drawing.Image.FromStream(ms);

                Bitmap clone1 = new Bitmap(image1);
                Bitmap bitmap = new Bitmap(clone1);
                Graphics g = Graphics.FromImage(bitmap);

                System.Drawing.Image image = image1;
                g.DrawImage(image, 0, 0, image.Width, image.Height);

                // Resizing to the bitmap's own size gives a scale of 1, so the full-size file
                // keeps the original dimensions.
                Bitmap bitmap1 = AccountingProductUpdate.ResizeImage(bitmap, new System.Drawing.Size(bitmap.Width, bitmap.Height));
                bitmap1.Save(FileName, ImageFormat.Jpeg);

                bitmap.Dispose();
                // ResizeImage disposes the bitmap it is given, so a new copy is made from clone1
                // for the thumbnail.
                bitmap = new Bitmap(clone1);

                // "x.jpg" becomes "x_kucuk.jpg", the name LoadData maps back to the full-size
                // file.
                FileName = FileName.Replace(".jpg", "");
                FileName += "_kucuk.jpg";
                bitmap1 = AccountingProductUpdate.ResizeImage(bitmap, new System.Drawing.Size(150,100));
                bitmap1.Save(FileName, ImageFormat.Jpeg);

                image.Dispose();
                clone1.Dispose();
                bitmap.Dispose();
                g.Dispose();
            }
            catch (Exception e)
            {
                throw new Exception("Resim Ekleme Hatası : " + e.Message);
            }
        }

        /// <summary>
        /// Scales to fit inside size while keeping the aspect ratio, using the smaller of the width
        /// and height ratios. For example, 600x300 into 150x100 gives ratios 0.25 and 0.333, so
        /// 0.25 is used and the result is 150x75. The input bitmap is disposed, and the caller owns
        /// the returned bitmap.
        /// </summary>
        public static Bitmap ResizeImage(Bitmap imgToResize, System.Drawing.Size size)
        {
            int sourceWidth = imgToResize.Width;
            int sourceHeight = imgToResize.Height;

            float nPercent = (float)0;
            float nPercentW = (float)0;
            float nPercentH = (float)0;

            nPercentW = ((float)size.Width / (float)sourceWidth);
            nPercentH = ((float)size.Height / (float)sourceHeight);
            if (nPercentH < nPercentW)
                nPercent = nPercentH;
            else
                nPercent = nPercentW;

            // Casting to int truncates, so sides can come out a pixel smaller than the exact
            // scaled size.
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

        private void LoadCategory()
        {
            // Editable with text search off, so typed or dialog-set text is kept as entered and
            // not auto-completed.
            cbeCategory.IsEditable = true;
            cbeCategory.IsTextSearchEnabled = false;
            List<string> list = C1ProductsCategory_Provider.GetAllC1ProductsCategoryList();
            cbeCategory.ItemsSource = list;
        }

        private void LoadKdvRate()
        {
            DataTable dttablekdvrate = C1KDVRate_Provider.GetAllC1KDVRate();
            cbeKDV.ItemsSource = dttablekdvrate;
        }

        /// <summary>
        /// Normalises the entered code as EditData does and returns 0 when it is free. The
        /// product's own loaded code always counts as free. Otherwise the provider's result is
        /// returned, checking the new-code column first and the old-code column only if the first
        /// returns 0.
        /// </summary>
        private int ControlPrdctCode()
        {
            int result = 0;
            string prdctcnew = "";
            try
            {
                int prdctc = Convert.ToInt32(txtPrdctCodeNew.Text);
                prdctcnew = txtPrdctCodeNew.Text.Trim().PadLeft(6, '0');
            }
            catch (Exception)
            {
                prdctcnew = txtPrdctCodeNew.Text.Trim();
            }
            if (prdctcnew == prdct_code)
            {
                result = 0;
            }
            else
            {
                result = C1Products_Provider.ControlC1ProductsPrdctCodeNew(prdctcnew);
                if (result == 0)
                {
                    result = C1Products_Provider.ControlC1ProductsPrdctCode(prdctcnew);
                }
            }
            return result;
        }

        private void UserAuthentication()
        {
            // The login name is read from settings.ini in the application's startup folder,
            // defaulting to a single space when missing.
            IniFile ini = new IniFile(System.Windows.Forms.Application.StartupPath + @"\settings.ini");
            string user_name = ini.GetString("USER", "login", " ");
            C1Users clstc1users = C1Users_Provider.GetC1UsersByUserName(user_name);
            if (clstc1users != null)
            {
                is_edt = clstc1users.IsEdit;
            }
        }
    }
}
