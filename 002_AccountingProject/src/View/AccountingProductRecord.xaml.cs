/*
 * Runs a WPF page for entering a new product record. On load it hooks Backspace on the host window
 * for back navigation, reads the current user's insert permission, suggests the next six-digit
 * product code and fills the category and VAT-rate combos. Focus-loss handlers recompute the VAT
 * amount and pad numeric codes while the user types. Saving goes through InsertRecord, which
 * checks the demo limit, the required fields and code uniqueness, then builds a C1Products entity,
 * writes the picture as a full-size and a thumbnail JPEG, and inserts the record. A successful
 * insert clears the form and suggests a fresh code.
 */
using AccountingProject.Controls;
using AccountingProject.DataAccess;
using AccountingProject.Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using AccountingProject.Facade;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.WindowsUI;

namespace AccountingProject.View
{
    /// <summary>
    /// AccountingProductRecord.xaml etkileşim mantığı
    /// </summary>
    public partial class AccountingProductRecord : UserControl
    {
        /// <summary>
        /// Shared by every dialog on this page; each message replaces the previous instance before
        /// ShowDialog.
        /// </summary>
        AccountingMsgBox accmsgbox = null;
        /// <summary>
        /// Insert permission, set by UserAuthentication on load; it stays false when the login is
        /// not found, so btnSave_Click then shows the no-permission message instead of inserting.
        /// </summary>
        bool is_ins = false;

        public AccountingProductRecord()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler goes on the host window so Backspace works wherever focus sits, and the
            // Unloaded delegate removes it so a closed page no longer navigates the window.
            Window window = Window.GetWindow(this);
            window.KeyDown += window_KeyDown;
            Unloaded += delegate { window.KeyDown -= window_KeyDown; };

            // Runs before anything else so is_ins is already set by the time the user can press
            // Save.
            UserAuthentication();

            // Suggests the next free numeric code, e.g. a stored "000041" gives "000042".
            txtPrdctCodeNew.Text = GetLastPrdctCode();
            txtPrdctCodeNew.Focus();
            LoadCategory();
            LoadKdvRate();
            LoadData();
            // An editable combo with text search off keeps typed text as entered instead of
            // jumping to a matching list item, which the category picker and free typing rely on.
            cbeCategory.IsEditable = true; //this target type property is editable
            cbeCategory.IsTextSearchEnabled = false;
        }

        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            NavigationFrame mainFrame = LayoutHelper.FindParentObject<NavigationFrame>(this);
            if (mainFrame != null)
            {
                // Root mode makes GoBack return to the frame's root page; the Backspace handler
                // below leaves the mode unchanged.
                mainFrame.BackNavigationMode = BackNavigationMode.Root;
                mainFrame.GoBack();
            }
        }

        void window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Back)
            {
                NavigationFrame mainFrame = LayoutHelper.FindParentObject<NavigationFrame>(this);
                if (mainFrame != null)
                {
                    mainFrame.GoBack();
                }
            }
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // is_ins comes from the logged-in user's record, read in UserAuthentication.
            if (is_ins == true)
            {
                InsertRecord();
            }
            else
            {
                accmsgbox = new AccountingMsgBox("Ekleme Yetkiniz Yok!", "Lütfen Sistem Yöneticisine Haber Veriniz.", "info");
                accmsgbox.ShowDialog();
            }
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            ClearText();
        }

        private void cbeKDV_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Same VAT calculation as txtPrdctAmount_LostFocus, run when the rate changes instead of
        /// the price, so whichever field is left last refreshes txtPrdctKDV.
        /// </summary>
        private void cbeKDV_LostFocus(object sender, RoutedEventArgs e)
        {
            if (cbeKDV.Text != "")
            {
                try
                {
                    int kdvrate = Convert.ToInt32(cbeKDV.EditValue);

                    string kdvfiyat = txtPrdctAmount.Text.Trim();
                    // The dot becomes a comma so a price typed as 12.50 is read with a comma
                    // decimal separator; with rate 18 the VAT amount is 12.50 * 18 / 100 = 2.25.
                    kdvfiyat = kdvfiyat.Replace('.', ',');
                    Decimal beforkdv = Convert.ToDecimal(kdvfiyat);
                    
                    decimal kdvfark = (beforkdv * kdvrate) / 100;
                    
                    txtPrdctKDV.Text = kdvfark.ToString();
                }
                catch (Exception ex)
                {
                    // Any parse failure, such as an empty or non-numeric price, shows a VAT amount
                    // of 0 instead of an error.
                    txtPrdctKDV.Text = "0";
                }
            }
        }

        /// <summary>
        /// VAT amount is price times rate divided by 100, computed only when a rate is chosen; any
        /// conversion failure writes "0".
        /// </summary>
        private void txtPrdctAmount_LostFocus(object sender, RoutedEventArgs e)
        {
            //PrdctKDV Hesaplama
            if (cbeKDV.Text != "")
            {
                try
                {
                    int kdvrate = Convert.ToInt32(cbeKDV.EditValue);

                    string kdvfiyat = txtPrdctAmount.Text.Trim();
                    kdvfiyat = kdvfiyat.Replace('.', ',');
                    Decimal beforkdv = Convert.ToDecimal(kdvfiyat);

                    decimal kdvfark = (beforkdv * kdvrate) / 100;

                    txtPrdctKDV.Text = kdvfark.ToString();
                }
                catch (Exception ex)
                {
                    txtPrdctKDV.Text = "0";
                }
            }
        }

        private void btnCategory_Click(object sender, RoutedEventArgs e)
        {
            SelectCategories slctcategory = new SelectCategories();
            // Only a confirmed dialog changes the form; the chosen text goes straight into the
            // combo, so it must keep the form that InsertRecord later parses for the category ID.
            bool SlctRslt = slctcategory.ShowDialog().Value;
            if (SlctRslt == true)
            {
                //Kategori combosunun değerini atıyoruz
                cbeCategory.Text = slctcategory.slctcat;
                txtPrdctAmount.Focus();
            }
        }

        /// <summary>
        /// Pads a numeric code to six digits, e.g. "42" becomes "000042"; text that does not
        /// convert to Int32 throws, the catch ignores it, and the field keeps what was typed.
        /// </summary>
        private void txtPrdctCodeNew_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                string codenew = txtPrdctCodeNew.Text.Trim();
                int codeval = Convert.ToInt32(codenew);
                txtPrdctCodeNew.Text = codenew.PadLeft(6, '0');
            }
            catch (Exception ex)
            {
            }
        }

        #region "Methods"
        private void LoadData()
        {
        }

        /// <summary>
        /// Called by btnClear_Click and after a successful insert; it asks the database for a new
        /// suggested code, so the next record starts with a code that is not yet taken.
        /// </summary>
        private void ClearText()
        {
            txtPrdctCodeNew.Text = GetLastPrdctCode();
            txtPrdctCode.Text = "";
            txtPrdctName.Text = "";
            cbeCategory.Text = "";
            cbeKDV.Text = "";
            txtPrdctDetail.Text = "";
            txtPrdctStock.Text = "";
            txtPrdctAmount.Clear();
            txtPrdctKDV.Clear();
            txtBuyingPrdctAmount.Clear();
            imgPrdct.Clear();

            LoadData();
            txtPrdctName.Focus();
        }

        /// <summary>
        /// Checks the required fields in a fixed order and stops at the first empty one, warning
        /// and focusing it; only emptiness is tested here, and numeric validity is checked later in
        /// InsertRecord.
        /// </summary>
        private bool CheckUserInput()
        {
            bool islogin = true;
            if (txtPrdctCodeNew.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Ürün Kodu Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtPrdctCodeNew.Focus();
                islogin = false;
            }
            else if (txtPrdctName.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Ürün Adı Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtPrdctName.Focus();
                islogin = false;
            }
            else if (cbeCategory.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Kategori Seçiniz!", "warning");
                accmsgbox.ShowDialog();
                cbeCategory.Focus();
                islogin = false;
            }
            else if (txtBuyingPrdctAmount.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Ürün Alış Fiyatı Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtBuyingPrdctAmount.Focus();
                islogin = false;
            }
            else if (txtPrdctAmount.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Ürün Satış Fiyatı Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtPrdctAmount.Focus();
                islogin = false;
            }
            return islogin;
        }

        /// <summary>
        /// Returns 0 when the code is free. The code is normalised exactly as InsertRecord stores
        /// it (six-digit padding when numeric) so the lookup matches stored values, and the
        /// PrdctCode column is queried only when the PrdctCodeNew lookup returns 0.
        /// </summary>
        private int ControlPrdctCode()
        {
            string prdct_code = "";
            try
            {
                int val = Convert.ToInt32(txtPrdctCodeNew.Text);
                prdct_code = txtPrdctCodeNew.Text.Trim().PadLeft(6, '0');
            }
            catch (Exception ex)
            {
                prdct_code = txtPrdctCodeNew.Text.Trim();
            }

            int result = C1Products_Provider.ControlC1ProductsPrdctCodeNew(prdct_code);
            if (result == 0)
            {
                result = C1Products_Provider.ControlC1ProductsPrdctCode(prdct_code);
            }
            return result;
        }

        /// <summary>
        /// Writes two JPEGs: the picture at its own size to FileName, and a thumbnail that fits
        /// 150x100 to the same name with "_kucuk.jpg", e.g. "Tea_123.jpg" and "Tea_123_kucuk.jpg".
        /// Any failure is rethrown with a prefixed message, which InsertRecord catches.
        /// </summary>
        private void SaveFileOnDisk(MemoryStream ms, string FileName)
        {
            try
            {
                //1.resim buyuk boyut
                System.Drawing.Image img1 = System.Drawing.Image.FromStream(ms);

                System.Drawing.Bitmap bm1 = new System.Drawing.Bitmap(img1);

                System.Drawing.Bitmap bmi = new System.Drawing.Bitmap(bm1);

                System.Drawing.Graphics gin = System.Drawing.Graphics.FromImage(bmi);

                gin.DrawImage(img1, 0, 0, img1.Width, img1.Height);

                // ResizeImage disposes the bitmap it receives, which is why a fresh copy of bm1 is
                // made below before the thumbnail is produced.
                System.Drawing.Bitmap siritb = ResizeImage(bmi, new System.Drawing.Size(bmi.Width, bmi.Height));

                siritb.Save(FileName, System.Drawing.Imaging.ImageFormat.Jpeg);

                //2.resim kucuk efekt
                bmi.Dispose();
                bmi = new System.Drawing.Bitmap(bm1);
                // Stripping ".jpg" and appending "_kucuk.jpg" yields the same thumbnail name that
                // InsertRecord stores as PrdctImgName.
                FileName = FileName.Replace(".jpg", "");
                FileName = FileName + "_kucuk.jpg";
                System.Drawing.Bitmap siritb2 = ResizeImage(bmi, new System.Drawing.Size(150, 100));

                siritb2.Save(FileName, System.Drawing.Imaging.ImageFormat.Jpeg);

                img1.Dispose();
                bm1.Dispose();
                bmi.Dispose();
                gin.Dispose();
            }
            catch (Exception ex)
            {
                throw new Exception("Resim Ekleme Hatası : " + ex.Message);
            }
        }

        /// <summary>
        /// Scales by the smaller of the width and height ratios so the aspect ratio is kept and the
        /// result fits inside size. Example: a 600x300 image into 150x100 gives ratios 0.25 and
        /// 0.333, uses 0.25 and returns 150x75; asking for the image's own size gives ratio 1 and
        /// an unchanged size. The input bitmap is disposed before returning.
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

            if (nPercentH < nPercentW)
                nPercent = nPercentH;
            else
                nPercent = nPercentW;

            // The casts truncate, so a very thin source can give a dimension of 0, and the Bitmap
            // constructor below then throws.
            int destWidth = (int)(sourceWidth * nPercent);
            int destHeight = (int)(sourceHeight * nPercent);

            Bitmap b = new Bitmap(destWidth, destHeight);
            Graphics g = System.Drawing.Graphics.FromImage((System.Drawing.Image)b);
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;

            g.DrawImage(imgToResize, 0, 0, destWidth, destHeight);
            g.Dispose();

            imgToResize.Dispose();

            return b;
        }

        /// <summary>
        /// Gates run in order: demo limit, required fields, then code uniqueness. Only after all
        /// three pass is the entity built. An invalid sale price or stock value returns early and
        /// leaves the form as it is.
        /// </summary>
        private void InsertRecord()
        {
            if (ControlDemoLimit())
            {
                if (CheckUserInput())
                {
                    if (ControlPrdctCode() == 0)
                    {
                        // An empty stock field is written back as "0" here, so it is stored as 0.
                        if (txtPrdctStock.Text == "")
                        {
                            txtPrdctStock.Text = "0";
                        }
                        
                        //Product Objesi
                        C1Products new_prdct = new C1Products();

                        new_prdct.PrdctRecDate = DateTime.Now;

                        string prdct_code = "";
                        try
                        {
                            int val = Convert.ToInt32(txtPrdctCodeNew.Text);
                            prdct_code = txtPrdctCodeNew.Text.Trim().PadLeft(6, '0');
                            new_prdct.PrdctCodeNew = prdct_code;
                        }
                        catch (Exception ex)
                        {
                            prdct_code = txtPrdctCodeNew.Text.Trim();
                            new_prdct.PrdctCodeNew = prdct_code;
                        }

                        // A blank PrdctCode falls back to the normalised new code, so both code
                        // columns hold the same value.
                        if (txtPrdctCode.Text == "")
                        {
                            new_prdct.PrdctCode = prdct_code;
                        }
                        else
                        {
                            try
                            {
                                int val = Convert.ToInt32(txtPrdctCode.Text);
                                new_prdct.PrdctCode = txtPrdctCode.Text.Trim().PadLeft(6, '0');
                            }
                            catch (Exception ex)
                            {
                                new_prdct.PrdctCode = txtPrdctCode.Text.Trim();
                            }
                        }

                        new_prdct.PrdctName = txtPrdctName.Text.Trim();

                        string category_id = cbeCategory.Text;
                        string[] category_idarr;
                        // Category entries are expected in a "text-id" form, and the number after
                        // the first '-' is the ID. For example, "Drinks-7" gives 7. A name with no
                        // '-' leaves PrdctCategoryID unset. A name with more than one '-' takes
                        // the second piece when it is numeric, else the last piece; if neither is
                        // numeric, PrdctCategoryID stays unset.
                        if (category_id.Contains('-'))
                        {
                            category_idarr = category_id.Split('-');
                            int category_val;
                            if (int.TryParse(category_idarr[1], out category_val) || int.TryParse(category_idarr[category_idarr.Length - 1], out category_val))
                            {
                                new_prdct.PrdctCategoryID = category_val;
                            }
                        }

                        new_prdct.PrdctDetail = txtPrdctDetail.Text.Trim();
                        string prdctamount = txtPrdctAmount.Text.Trim();
                        prdctamount = prdctamount.Replace('.', ',');
                        decimal prdctamountval;
                        // TryParse runs under the same comma conversion as the VAT handlers; a
                        // failure warns, focuses the field and abandons the insert.
                        if (!decimal.TryParse(prdctamount, out prdctamountval))
                        {
                            accmsgbox = new AccountingMsgBox("", "Lütfen Geçerli Bir Ürün Satış Fiyatı Giriniz!", "warning");
                            accmsgbox.ShowDialog();
                            txtPrdctAmount.Focus();
                            return;
                        }
                        new_prdct.PrdctAmount = prdctamountval;

                        string prdctkdv;
                        if (txtPrdctKDV.Text != "")
                        {
                            prdctkdv = txtPrdctKDV.Text.Trim();
                            prdctkdv = prdctkdv.Replace('.', ',');
                            new_prdct.PrdctKDV = Convert.ToDecimal(prdctkdv);
                        }
                        else
                        {
                            new_prdct.PrdctKDV = 0;
                        }

                        if (txtPrdctStock.Text != "")
                        {
                            int prdctstockval;
                            if (!int.TryParse(txtPrdctStock.Text.Trim(), out prdctstockval))
                            {
                                accmsgbox = new AccountingMsgBox("", "Lütfen Geçerli Bir Stok Miktarı Giriniz!", "warning");
                                accmsgbox.ShowDialog();
                                txtPrdctStock.Focus();
                                return;
                            }
                            new_prdct.PrdctStock = prdctstockval;
                        }
                        else
                        {
                            new_prdct.PrdctStock = 0;
                        }

                        if (cbeKDV.Text != "")
                        {
                            // EditValue holds the selected rate; with no rate chosen the stored
                            // rate is 0.
                            new_prdct.PrdctKdvRate = Convert.ToInt32(cbeKDV.EditValue.ToString());
                        }
                        else
                        {
                            new_prdct.PrdctKdvRate = 0;
                        }

                        string buyingprdctamount;
                        if (txtBuyingPrdctAmount.Text != "")
                        {
                            buyingprdctamount = txtBuyingPrdctAmount.Text.Trim();
                            buyingprdctamount = buyingprdctamount.Replace('.', ',');
                            decimal buyingprdctamountval;
                            if (!decimal.TryParse(buyingprdctamount, out buyingprdctamountval))
                            {
                                accmsgbox = new AccountingMsgBox("", "Lütfen Geçerli Bir Ürün Alış Fiyatı Giriniz!", "warning");
                                accmsgbox.ShowDialog();
                                txtBuyingPrdctAmount.Focus();
                                return;
                            }
                            new_prdct.PrdctBuyAmount = buyingprdctamountval;

                            // Profit is sale minus buy price, e.g. 100 - 80 = 20. A buy price of 0
                            // stores a profit of 0 rather than the full sale price.
                            if (new_prdct.PrdctBuyAmount != 0)
                            {
                                new_prdct.PrdctGainAmount = new_prdct.PrdctAmount - new_prdct.PrdctBuyAmount;
                            }
                            else
                            {
                                new_prdct.PrdctGainAmount = 0;
                            }
                        }
                        else
                        {
                            new_prdct.PrdctBuyAmount = 0;
                            new_prdct.PrdctGainAmount = 0;
                        }

                        new_prdct.PrdctDiscount = "";
                        new_prdct.PrdctGroupID = 0;

                        // Without settings no picture is written and PrdctImgName is left unset.
                        C1Settings settings = C1Settings_Provider.GetAllC1Settings();

                        if (settings != null)
                        {
                            string imgpath = settings.ProductImgPath.Trim();
                            // The tick count keeps file names distinct when products with the same
                            // name are saved again.
                            string ticks = DateTime.Now.Ticks.ToString();
                            string filename = new_prdct.PrdctName + "_" + ticks + ".jpg";
                            string filename2 = new_prdct.PrdctName + "_" + ticks + "_kucuk.jpg";
                            string filepath = imgpath + "\\" + filename;

                            try
                            {
                                // A picture only gets saved when Source is a BitmapImage built on
                                // a MemoryStream; anything else (no image, a file-based source, a
                                // failed write) lands in the catch and the record gets
                                // "default.png".
                                BitmapImage bi = (BitmapImage)imgPrdct.Source;
                                System.IO.MemoryStream ms = (System.IO.MemoryStream)bi.StreamSource;
                                SaveFileOnDisk(ms, filepath);
                                // The thumbnail name, not the full-size file, is what the record
                                // points to.
                                new_prdct.PrdctImgName = filename2;
                            }
                            catch (Exception ex)
                            {
                                new_prdct.PrdctImgName = "default.png";
                            }
                        }

                        //Insert
                        bool result = C1Products_Provider.InsertC1Products(new_prdct);
                        // A failed insert shows nothing and keeps the form filled so the user can
                        // retry.
                        if (result == true)
                        {
                            accmsgbox = new AccountingMsgBox("", "Ürün Başarıyla Eklendi.", "ok");
                            accmsgbox.ShowDialog();

                            ClearText();
                        }
                    }
                    else
                    {
                        // ControlPrdctCode found the code in one of the two code columns.
                        accmsgbox = new AccountingMsgBox("Ürün Kodu Kayıtlı", "Lütfen Başka Bir Ürün Kodu Giriniz!", "warning");
                        accmsgbox.ShowDialog();
                        txtPrdctCodeNew.Focus();
                    }
                }
            }
            else
            {
                accmsgbox = new AccountingMsgBox("Demo Sürümü Limitine Ulaştınız!", "Artık Ürün Ekleme İşlemi Yapılamaz.", "warning");
                accmsgbox.ShowDialog();
            }
        }

        private void LoadCategory()
        {
            cbeCategory.IsEditable = true; //this target type property is editable
            cbeCategory.IsTextSearchEnabled = false;
            // Entries are plain strings; InsertRecord later parses the category ID out of the
            // chosen text.
            List<string> CategoryList = C1ProductsCategory_Provider.GetAllC1ProductsCategoryList();
            cbeCategory.ItemsSource = CategoryList;
        }

        private void LoadKdvRate()
        {
            DataTable dt = C1KDVRate_Provider.GetAllC1KDVRate();
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    // Adds a display column, e.g. rate 18 gives "% 18". It is added only when rows
                    // exist, and rows with an empty rate keep a null text.
                    dt.Columns.Add("KdvRateText", Type.GetType("System.String"));

                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        if (dt.Rows[i]["KdvRate"].ToString() != "")
                        {
                            dt.Rows[i]["KdvRateText"] = "% " + dt.Rows[i]["KdvRate"].ToString();
                        }
                    }
                }
            }
            // The table is bound even when it is null or empty, leaving the combo with no choices.
            cbeKDV.ItemsSource = dt;
        }

        /// <summary>
        /// Takes the first entry from the provider list that converts to an integer, adds one and
        /// pads it to six digits, e.g. "000099" gives "000100". Entries that do not convert are
        /// skipped, and an empty list or one with no numeric entry yields "000001".
        /// </summary>
        private string GetLastPrdctCode()
        {
            string code_new = "";

            List<string> PrdctNewCodes = C1Products_Provider.GetLastC1ProductsPrdctCodeNew();
            if (PrdctNewCodes.Count > 0)
            {
                foreach (string item in PrdctNewCodes)
                {
                    try
                    {
                        int prdctint = Convert.ToInt32(item);
                        int prdctonentry = prdctint + 1;
                        string lpadprdctonentry = prdctonentry.ToString().PadLeft(6, '0');
                        code_new = lpadprdctonentry;
                        break;
                    }
                    catch (Exception ex)
                    {

                    }
                }
            }
            else
            {
                txtPrdctCodeNew.Text = "000001";
            }

            if (code_new == "")
            {
                code_new = "000001";
            }
            return code_new;
        }

        /// <summary>
        /// Insertion is always allowed unless the IsDemoProg resource is "1". In that case it is
        /// allowed only while fewer than 10 products exist, so the tenth is the last one accepted;
        /// a null product table also allows it.
        /// </summary>
        private bool ControlDemoLimit()
        {
            bool first = AccountingProject.Properties.Resources.IsDemoProg == "1" ? true : false;
            bool second = true;
            if (first == true)
            {
                DataTable dt = C1Products_Provider.GetAllC1Products();
                if (dt != null)
                {
                    if (dt.Rows.Count < 10)
                    {
                        second = true;
                    }
                    else
                    {
                        second = false;
                    }
                }
            }

            return second;
        }
        #endregion

        #region "Yetki"
        /// <summary>
        /// Reads the login name from the USER section of settings.ini next to the executable and
        /// copies that user's IsInsert flag; an unknown user leaves is_ins false.
        /// </summary>
        private void UserAuthentication()
        {
            IniFile ini = new IniFile(System.Windows.Forms.Application.StartupPath + "\\settings.ini");

            string login = ini.GetString("USER", "login", " ");
            C1Users user = C1Users_Provider.GetC1UsersByUserName(login);

            if (user != null)
            {
                is_ins = user.IsInsert;
            }
        }
        #endregion
    }
}
