/*
 * Shows a window for adding one customer record and, after a successful insert, exposes the new
 * customer code to the caller through cstcode with DialogResult set to true. On load it reads the
 * insert permission of the user in settings.ini, proposes the next six-digit customer code and
 * fills the group list. Saving runs the permission flag, the demo limit, required-field and mail
 * checks in order, then builds a C1Customers entity from the form. If a settings row exists it
 * also writes the picked image and a thumbnail to the configured folder. The phone fields share a
 * grey placeholder text, which is treated as an empty value when the record is built.
 */
using AccountingProject.DataAccess;
using AccountingProject.Entity;
using AccountingProject.Facade;
using AccountingProject.Properties;
using DevExpress.Xpf.Core;
using ExtendedButton;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Brushes = System.Windows.Media.Brushes;
using Image = System.Drawing.Image;
using Size = System.Drawing.Size;
namespace AccountingProject.View
{
    /// <summary>
    /// Interaction logic for CustomerInsert.xaml
    /// </summary>
    public partial class CustomerInsert : DXWindow
    {
        /// <summary>
        /// Holds the most recently shown message box; every warning path replaces it before showing
        /// it modally.
        /// </summary>
        AccountingMsgBox accmsgbox = null;
        /// <summary>
        /// Insert permission, set only by UserAuthentication; while it stays false, Save shows an
        /// info message instead of inserting.
        /// </summary>
        bool is_ins=false;
        /// <summary>
        /// Customer code of the inserted record, assigned only just before DialogResult becomes
        /// true, so callers should read it only after a true result.
        /// </summary>
        public string cstcode = "";
        public CustomerInsert()
        {
            InitializeComponent();
        }

        /// <summary>
        /// UserAuthentication runs first so is_ins is known before any save. The tax panels stay
        /// hidden until a customer type is chosen.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {            
            UserAuthentication();
            spTaxOffice.Visibility=System.Windows.Visibility.Collapsed;
            spTaxNo.Visibility=System.Windows.Visibility.Collapsed;
            GetLastCustCode();
            LoadData();
            txtCstTitle.Focus();
        }
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            if (is_ins)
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
            // Setting DialogResult closes a window opened with ShowDialog, and the false result
            // tells the caller nothing was saved.
            this.DialogResult = false;
        }

        /// <summary>
        /// Copies the selected group's discount name into the discount box. If EditValue is not a
        /// boxed int, for example null, the cast throws and the box is cleared. If the lookup
        /// returns null, the previous text stays.
        /// </summary>
        private void cbeCstGroup_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            try
            {
                int id = (int)cbeCstGroup.EditValue;
                C1DiscountRate item = C1DiscountRate_Provider.GetC1DiscountRateByID(id);
                if (item != null)
                {
                    txtCstDiscount.Text = item.DiscName;
                }
            }
            catch (Exception)
            {
                txtCstDiscount.Text = "";
            }
        }

        /// <summary>
        /// Index 0 shows both tax office and tax number, index 1 shows only the number under a
        /// different label, and any other index hides both. The two tax texts are cleared on every
        /// change, so switching type discards typed values.
        /// </summary>
        private void cmbCustType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            if (cmbCustType.SelectedIndex == 0)
            {
                spTaxOffice.Visibility = System.Windows.Visibility.Visible;
                spTaxNo.Visibility = System.Windows.Visibility.Visible;
                txtCstTaxNo.Text = "";
                txtCstTaxOffice.Text = "";
                
                txtblockTaxNo.Text = "Vergi No";
            }
            else if (cmbCustType.SelectedIndex == 1)
            {
                spTaxOffice.Visibility = System.Windows.Visibility.Collapsed;
                spTaxNo.Visibility = System.Windows.Visibility.Visible;
                txtCstTaxNo.Text = "";
                txtCstTaxOffice.Text = "";
                txtblockTaxNo.Text = "TC Kimlik No";
            }
            else
            {
                spTaxOffice.Visibility = System.Windows.Visibility.Collapsed;
                spTaxNo.Visibility = System.Windows.Visibility.Collapsed;
                txtCstTaxNo.Text = "";
                txtCstTaxOffice.Text = "";
            }
        }

        /// <summary>
        /// Puts back the grey placeholder when the field is left empty or holding just "0";
        /// GotFocus and InsertRecord recognise the placeholder by its run of x characters.
        /// </summary>
        private void txtCstTel_LostFocus(object sender, RoutedEventArgs e)
        {
            if(txtCstTel.Text=="")
            {
           
            txtCstTel.Text="5xxxxxxxxx şeklinde giriniz";
            txtCstTel.Foreground = Brushes.Gray;
            }
            else if(txtCstTel.Text=="0")
            {
                            
            txtCstTel.Text="5xxxxxxxxx şeklinde giriniz";
            txtCstTel.Foreground = Brushes.Gray;
            }
        }

        /// <summary>
        /// Clears the text only if it still holds the placeholder, so real numbers survive
        /// refocusing.
        /// </summary>
        private void txtCstTel_GotFocus(object sender, RoutedEventArgs e)
        {
            if(txtCstTel.Text.Contains("xxxxx"))
            {
            txtCstTel.Text="";
            txtCstTel.Foreground = Brushes.White;
            }
           
        }
        private void txtCstGsm_GotFocus(object sender, RoutedEventArgs e)
        {
            if(txtCstGsm.Text.Contains("xxxxx"))
            {
                txtCstGsm.Text="";
            txtCstGsm.Foreground = Brushes.White;
            }
           
        }

        private void txtCstGsm_LostFocus(object sender, RoutedEventArgs e)
        {
            if(txtCstGsm.Text=="")
            {           
            txtCstGsm.Text="5xxxxxxxxx şeklinde giriniz";
            txtCstGsm.Foreground = Brushes.Gray;
            }
             else if(txtCstGsm.Text=="0")
            {           
            txtCstGsm.Text="5xxxxxxxxx şeklinde giriniz";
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

        /// <summary>
        /// Binds the whole discount-rate table as the group list and selects the first row, so the
        /// group check in CheckUserInput normally passes right after loading.
        /// </summary>
        private void LoadData()
        {
            System.Data.DataTable dt = C1DiscountRate_Provider.GetAllC1DiscountRate();
            cbeCstGroup.ItemsSource = dt;
            cbeCstGroup.SelectedIndex = 0;
        }
        /// <summary>
        /// Returns the form to its just-loaded state: placeholders and grey colour on the three
        /// phone fields, tax panels hidden, and a freshly computed code and group list.
        /// </summary>
        private void ClearText()
        {
            txtCstName.Text = "";
            txtCstTitle.Text = "";
            txtCstAdress.Text="";
            txtCstTel.Text="5xxxxxxxxx şeklinde giriniz";
            txtCstTel.Foreground = Brushes.Gray;
            txtCstFax.Text = "";
            txtCstMail.Text = "";
            txtCstGsm.Text = "5xxxxxxxxx şeklinde giriniz";
            txtCstGsm.Foreground = Brushes.Gray;
            txtCstTaxOffice.Text = "";
            txtCstTaxNo.Text = "";
            txtCstAuthPerson.Text = "";
             txtCstAuthPersonGSM.Text = "5xxxxxxxxx şeklinde giriniz";
             txtCstAuthPersonGSM.Foreground = Brushes.Gray;
            txtCstDiscount.Text = "";
            cbeCstGroup.Text = "";
            cmbCustType.Text = "";
            imgPrdct.Clear();
            txtCstTitle.Focus();
            spTaxOffice.Visibility = System.Windows.Visibility.Collapsed;
            spTaxNo.Visibility = System.Windows.Visibility.Collapsed;
            GetLastCustCode();
            LoadData();
            

        }

        /// <summary>
        /// Checks title, then name, then group, and stops at the first empty one with a warning and
        /// focus on that field; only plain emptiness is tested, so whitespace-only text passes.
        /// </summary>
        private bool CheckUserInput()
        {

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
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Writes a full-size JPEG to FileName and a thumbnail that fits 150x100 beside it. The
        /// thumbnail name drops ".jpg" and appends "_kucuk.jpg", so "folder\\Acme_123.jpg" becomes
        /// "folder\\Acme_123_kucuk.jpg", matching Picture2 in InsertRecord.
        /// </summary>
        private void SaveFileOnDisk(MemoryStream ms, string FileName)
        {
            try
            {

                System.Drawing.Image img = System.Drawing.Image.FromStream(ms);
                Bitmap StartImage = new Bitmap(img);

                Bitmap BWImage = new Bitmap(StartImage);
                //copy the start image to a gfx object  
                Graphics gfx = Graphics.FromImage(BWImage);
                gfx.DrawImage(img, 0, 0, img.Width, img.Height);

                //create the new resized image  
                //start with copying the startImage into the destination image  
                Bitmap S2BWResizedImage = ResizeImage(BWImage,
                new Size(BWImage.Width, BWImage.Height));

                //we save the resized simpleBWImage to the FIleName location  
                S2BWResizedImage.Save(FileName, ImageFormat.Jpeg);

                BWImage.Dispose();
                // ResizeImage disposes the bitmap it receives, so a new copy of the start image is
                // made before the second resize.
                BWImage = new Bitmap(StartImage);

                FileName = FileName.Replace(".jpg", "");
                FileName = FileName + "_kucuk.jpg";
                Bitmap S2BWResizedImage2 = ResizeImage(BWImage,
                new Size(150, 100));

                S2BWResizedImage2.Save(FileName, ImageFormat.Jpeg);
                img.Dispose();
                StartImage.Dispose();
                BWImage.Dispose();
                gfx.Dispose();

            }
            catch (Exception ex)
            {

                // Any failure is rethrown with a prefixed message; InsertRecord catches it and
                // falls back to a default image name.
                throw new Exception("Resim Ekleme Hatası : " + ex.Message);
            }

        }

        /// <summary>
        /// Scales by the smaller of the width and height ratios so the result fits inside size
        /// while keeping the aspect ratio. For 600x300 into 150x100, the width ratio is 0.25 and
        /// the height ratio is about 0.333, so 0.25 is used and the result is 150x75. The input
        /// bitmap is disposed here, so callers must not use it afterwards.
        /// </summary>
        public static Bitmap ResizeImage(Bitmap imgToResize, Size size)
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

            // Casting to int truncates, so fractional pixel sizes round down.
            int destWidth = (int)(sourceWidth * nPercent);
            int destHeight = (int)(sourceHeight * nPercent);

            Bitmap b = new Bitmap(destWidth, destHeight);
            Graphics g = Graphics.FromImage((Image)b);
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;

            g.DrawImage(imgToResize, 0, 0, destWidth, destHeight);
            g.Dispose();
            imgToResize.Dispose();
            return b;
        }

        /// <summary>
        /// Checks the demo limit, then required fields, then the mail address. Each failure shows
        /// its own message, except CheckUserInput, which shows its own warning. If the provider
        /// insert returns false, the window stays open with no message.
        /// </summary>
        private void InsertRecord()
        {
            if (ControlDemoLimit())
            {
                if (CheckUserInput())
                {
                    if (CheckMailControl())
                    {
                        Entity.C1Customers item = new Entity.C1Customers();
                        item.CustCode = txtCstCode.Text.Trim();
                        item.CustName = txtCstName.Text.Trim();
                        item.CustTitle = txtCstTitle.Text.Trim();
                        item.CustAdress=txtCstAdress.Text.Trim();
                        // The placeholder is stored as an empty phone number; typed numbers are
                        // stored untrimmed, unlike the other fields.
                        if(txtCstTel.Text.Contains("xxxx"))
                        {
                            item.CustTel ="";
                        }
                        else
                        {
                            item.CustTel=txtCstTel.Text;
                        }
                        item.CustFax = txtCstFax.Text.Trim();
                        item.CustMail = txtCstMail.Text.Trim();
                        if(txtCstGsm.Text.Contains("xxxx"))
                        {
                            item.CustGsm ="";
                        }
                        else
                        {
                            item.CustGsm=txtCstGsm.Text;
                        }
                       
                        item.CustTaxOffice = txtCstTaxOffice.Text.Trim();
                        item.CustTaxNo = txtCstTaxNo.Text.Trim();
                        item.CustAuthPerson = txtCstAuthPerson.Text.Trim();
                        if (txtCstAuthPersonGSM.Text.Contains("xxxx"))
                        {
                            item.CustAuthPersonGSM = "";
                        }
                        else
                        {
                            item.CustAuthPersonGSM = txtCstAuthPersonGSM.Text;
                        }
                        item.CustDiscount = txtCstDiscount.Text.Trim();
                        // Assumes the group editor holds an int; CheckUserInput only checks that
                        // its text is not empty.
                        item.CustGroupID = (int)cbeCstGroup.EditValue;

                        Entity.C1Settings i = C1Settings_Provider.GetAllC1Settings();
                        // Without a settings row the image is skipped and CustImgName is left
                        // unset.
                        if (i != null)
                        {
                            string SaveFolder = i.CustomerImgPath.Trim();
                            // Clock ticks make the file name differ between saves of customers
                            // with the same name; the name part comes straight from CustName.
                            string imgname = DateTime.Now.Ticks.ToString();
                            string Picture = item.CustName + "_" + imgname + ".jpg";
                            string Picture2 = item.CustName +"_" + imgname + "_kucuk.jpg";
                            string FilePath = SaveFolder + "\\" + Picture;
                            try
                            {
                                // If no image is set, Source is null and reading StreamSource
                                // throws; if the image was not loaded from a MemoryStream, the
                                // cast throws. Either way the catch stores "default.png".
                                BitmapImage bitmap2 = new BitmapImage();
                                bitmap2 = (BitmapImage)imgPrdct.Source;
                                MemoryStream ms = new MemoryStream();
                                ms = (MemoryStream)bitmap2.StreamSource;
                                SaveFileOnDisk(ms, FilePath);
                                // Only the thumbnail's file name is kept on the entity; the
                                // full-size file sits next to it on disk.
                                item.CustImgName = Picture2;
                            }
                            catch (Exception ex)
                            {
                                item.CustImgName = "default.png";

                            }
                        }

                        
                        bool res = Facade.C1Customers_Provider.InsertC1Customers(item);
                        if (res)
                        {
                            cstcode = txtCstCode.Text.Trim();
                            this.DialogResult = true;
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
            else
            {
                accmsgbox = new AccountingMsgBox("Demo Sürümü Limitine Ulaştınız!", "Artık Firma Ekleme İşlemi Yapamazsınız.", "warning");
                accmsgbox.ShowDialog();
            }
            
        }
        /// <summary>
        /// Takes the provider's last code, adds one and left-pads to six digits, so "000041"
        /// becomes "000042"; with no previous code it starts at "000001". The stored code must
        /// parse as an integer for Convert.ToInt32.
        /// </summary>
        private void GetLastCustCode()
        {            
            string num = C1Customers_Provider.GetLastC1CustomersCustCode();
            if (num != "")
            {
                int integer_num = Convert.ToInt32(num);
                int next_num = integer_num + 1;

                string str = next_num.ToString().PadLeft(6, '0');
                txtCstCode.Text = str;
            }
            else
            {
                txtCstCode.Text = "000001";
            }
            
        }

        private bool CheckMailControl()
        {
            bool res = false;
            if (txtCstMail.Text != "")
            {
                if (txtCstMail.Text.Contains("@") && txtCstMail.Text.Contains("."))
                {
                    res = true;
                }
                else
                {
                    res = false;
                }
            }
            else
            {
                res = true;
            }
            return res;
        }

        /// <summary>
        /// Only when the IsDemoProg resource equals "1" are all customer rows counted, and 10 or
        /// more blocks inserting. A null table does not block.
        /// </summary>
        private bool ControlDemoLimit()
        {
            bool isDemoMode = Properties.Resources.IsDemoProg == "1" ? true : false;
            bool res =true;
            if (isDemoMode)
            {
                System.Data.DataTable dt = C1Customers_Provider.GetAllC1Customers();
                if (dt != null)
                {
                    if (dt.Rows.Count >= 10)
                    {
                        res=false;
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Looks up the login name stored under USER in settings.ini next to the executable. If no
        /// user matches, is_ins stays false and saving is refused.
        /// </summary>
        private void UserAuthentication()
        {
            IniFile ini = new IniFile(System.Windows.Forms.Application.StartupPath + "\\settings.ini");
            string username = ini.GetString("USER", "login", " ");
            Entity.C1Users item = C1Users_Provider.GetC1UsersByUserName(username);
            if (item != null)
            {
                is_ins = item.IsInsert;
            }
        }
    }
}
