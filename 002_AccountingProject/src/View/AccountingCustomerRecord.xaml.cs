/*
 * Provides the code-behind for a form that records a new customer: it fills the customer group
 * list and the next customer code on load, shows or hides the tax fields by customer type, and
 * keeps gray hint text in the phone fields while they are empty. On save, InsertRecord runs a
 * chain of checks: the user's insert right read from settings.ini, the demo-mode customer cap,
 * required fields, and the e-mail format. It then copies the fields into a C1Customers entity,
 * writes the chosen image to disk as a full-size JPEG plus a thumbnail, and inserts the record.
 * The is_ins flag is set once by UserAuthentication during Loaded and decides whether Save may
 * insert at all.
 */
using AccountingProject.DataAccess;
using AccountingProject.Entity;
using AccountingProject.Facade;
using AccountingProject.Properties;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.WindowsUI;
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace AccountingProject.View
{
    /// <summary>
    /// Interaction logic for AccountingCustomerRecord.xaml
    /// </summary>
    public partial class AccountingCustomerRecord : UserControl
    {
        /// <summary>
        /// Reused for every message dialog this form shows; each use replaces it with a new
        /// instance before ShowDialog.
        /// </summary>
        private AccountingMsgBox accmsgbox = null;
        /// <summary>
        /// Insert permission of the logged-in user; stays false unless UserAuthentication finds the
        /// user, so Save refuses to insert by default.
        /// </summary>
        private bool is_ins = false;
        public AccountingCustomerRecord()
        {
            InitializeComponent();
        }

        #region Click Events
        /// <summary>
        /// Runs the setup in order: hooks the window-wide key handler, loads permissions, hides
        /// both tax panels until a customer type is picked, then fetches the next code and the
        /// group list.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Window window = Window.GetWindow(this);
            window.KeyDown += window_KeyDown;
            // Detaches the handler when the control unloads, so a window that outlives this form
            // no longer navigates back for it.
            Unloaded += delegate { window.KeyDown -= window_KeyDown; };
            UserAuthentication();
            spTaxOffice.Visibility = Visibility.Collapsed;
            spTaxNo.Visibility = Visibility.Collapsed;
            GetLastCustCode();
            LoadData();
            txtCstTitle.Focus();
        }

        /// <summary>
        /// Sets the frame to return to the previous screen before going back; the Backspace handler
        /// below goes back with whatever mode the frame already has.
        /// </summary>
        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            NavigationFrame frame = LayoutHelper.FindParentObject<NavigationFrame>(this);
            if (frame != null)
            {
                frame.BackNavigationMode = BackNavigationMode.PreviousScreen;
                frame.GoBack();
            }
        }
        /// <summary>
        /// Any Back key press that reaches the window navigates back, whichever element has focus.
        /// </summary>
        private void window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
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
            ClearText();
        }
        /// <summary>
        /// Shows the discount name of the selected group; any exception, including the unboxing
        /// cast when EditValue is null, empties the discount box instead.
        /// </summary>
        private void cbeCstGroup_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            try
            {
                int cbe_id = (int)cbeCstGroup.EditValue;
                C1DiscountRate ins = C1DiscountRate_Provider.GetC1DiscountRateByID(cbe_id);
                txtCstDiscount.Text = ins.DiscName;
            }
            catch (Exception)
            {
                txtCstDiscount.Text = "";
            }
           
        }

        /// <summary>
        /// Index 0 shows both tax office and number and labels the number field as a tax number;
        /// index 1 shows only the number and labels it as a national ID number; any other index
        /// hides both. Every branch clears the two tax fields, so switching type never keeps old
        /// values.
        /// </summary>
        private void cmbCustType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cmbCustType.SelectedIndex == 0)//Kurumsal Seçilirse
            {
                spTaxOffice.Visibility = Visibility.Visible;
                spTaxNo.Visibility = Visibility.Visible;
                txtCstTaxNo.Text = ""; txtCstTaxOffice.Text = "";
                txtblockTaxNo.Text = "Vergi No";
            }
            else if (cmbCustType.SelectedIndex == 1)//Bireysel Seçilirse
            {
                spTaxOffice.Visibility = Visibility.Collapsed;
                spTaxNo.Visibility = Visibility.Visible;
                txtCstTaxNo.Text = ""; txtCstTaxOffice.Text = "";
                txtblockTaxNo.Text = "TC Kimlik No";
            }
            else// Belirtilmemiş Seçilirse
            {
                spTaxOffice.Visibility = Visibility.Collapsed;
                spTaxNo.Visibility = Visibility.Collapsed;
                txtCstTaxNo.Text = ""; txtCstTaxOffice.Text = "";
            }
        }

        /// <summary>
        /// Restores the gray hint text when the field is left empty or holding just "0"; the same
        /// pattern is repeated for the GSM and contact-person GSM fields.
        /// </summary>
        private void txtCstTel_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtCstTel.Text == "")
            {
                txtCstTel.Text = "5xxxxxxxxx şeklinde giriniz";
                txtCstTel.Foreground = System.Windows.Media.Brushes.Gray;
            }
            else if (txtCstTel.Text == "0")
            {
                txtCstTel.Text = "5xxxxxxxxx şeklinde giriniz";
                txtCstTel.Foreground = System.Windows.Media.Brushes.Gray;
            }
        }

        /// <summary>
        /// Clears the hint when focus arrives; the "xxxxx" test is how the hint is told apart from
        /// a real number, and InsertRecord uses the same idea to store an empty string.
        /// </summary>
        private void txtCstTel_GotFocus(object sender, RoutedEventArgs e)
        {
            if (txtCstTel.Text.Contains("xxxxx"))
            {
                txtCstTel.Text = "";
                txtCstTel.Foreground = System.Windows.Media.Brushes.White;
            }
        }

        private void txtCstGsm_GotFocus(object sender, RoutedEventArgs e)
        {
            if (txtCstGsm.Text.Contains("xxxxx"))
            {
                txtCstGsm.Text = "";
                txtCstGsm.Foreground = System.Windows.Media.Brushes.White;
            }
        }

        private void txtCstGsm_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtCstGsm.Text == "")
            {
                txtCstGsm.Text = "5xxxxxxxxx şeklinde giriniz";
                txtCstGsm.Foreground = System.Windows.Media.Brushes.Gray;
            }
            else if (txtCstGsm.Text == "0")
            {
                txtCstGsm.Text = "5xxxxxxxxx şeklinde giriniz";
                txtCstGsm.Foreground = System.Windows.Media.Brushes.Gray;
            }
        }

        private void txtCstAuthPersonGSM_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtCstAuthPersonGSM.Text == "")
            {
                txtCstAuthPersonGSM.Text = "5xxxxxxxxx şeklinde giriniz";
                txtCstAuthPersonGSM.Foreground = System.Windows.Media.Brushes.Gray;
            }
            else if (txtCstAuthPersonGSM.Text == "0")
            {
                txtCstAuthPersonGSM.Text = "5xxxxxxxxx şeklinde giriniz";
                txtCstAuthPersonGSM.Foreground = System.Windows.Media.Brushes.Gray;
            }
        }

        private void txtCstAuthPersonGSM_GotFocus(object sender, RoutedEventArgs e)
        {
            if (txtCstAuthPersonGSM.Text.Contains("xxxxx"))
            {
                txtCstAuthPersonGSM.Text = "";
                txtCstAuthPersonGSM.Foreground = System.Windows.Media.Brushes.White;
            }
        }
        #endregion
        #region Called Methods

       
        /// <summary>
        /// Binds the groups table and preselects the first row, which also raises EditValueChanged
        /// and fills the discount box.
        /// </summary>
        private void LoadData()
        {
            DataTable dttbl = C1DiscountRate_Provider.GetAllC1DiscountRate();
            cbeCstGroup.ItemsSource = dttbl;
            cbeCstGroup.SelectedIndex = 0;
        }
        /// <summary>
        /// Resets every input to its starting state, puts the phone hints back in gray, clears the
        /// image and re-fetches the next customer code and the group list so the form is ready for
        /// another entry.
        /// </summary>
        private void ClearText()
        {
            txtCstName.Text = "";
            txtCstTitle.Text = "";
            txtCstAdress.Text = "";
            txtCstTel.Text = "5xxxxxxxxx şeklinde giriniz";
            txtCstTel.Foreground = System.Windows.Media.Brushes.Gray;
            txtCstFax.Text = "";
            txtCstMail.Text = "";
            txtCstGsm.Text = "5xxxxxxxxx şeklinde giriniz";
            txtCstGsm.Foreground = System.Windows.Media.Brushes.Gray;
            txtCstTaxOffice.Text = "";
            txtCstTaxNo.Text = "";
            txtCstAuthPerson.Text = "";
            txtCstAuthPersonGSM.Text = "5xxxxxxxxx şeklinde giriniz";
            txtCstAuthPersonGSM.Foreground = System.Windows.Media.Brushes.Gray;
            txtCstDiscount.Text = "";
            cbeCstGroup.Text = "";
            cmbCustType.Text = "";
            imgPrdct.Clear();

            txtCstTitle.Focus();

            spTaxOffice.Visibility = Visibility.Collapsed;
            spTaxNo.Visibility = Visibility.Collapsed;
            GetLastCustCode();
            LoadData();
        }
        /// <summary>
        /// Checks title, then name, then group, stopping at the first empty one with a warning and
        /// focus on that field.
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
        /// Writes two JPEGs from the image stream: FileName at its full size, then a copy fitted
        /// into 150x100 named by swapping ".jpg" for "_kucuk.jpg". For example, C:\img\Acme_123.jpg
        /// also yields C:\img\Acme_123_kucuk.jpg. Any failure is rethrown as a new Exception whose
        /// message keeps the original text after a prefix.
        /// </summary>
        private void SaveFileOnDisk(MemoryStream ms,string FileName)
        {
            try
            {
                System.Drawing.Image imgPhoto = System.Drawing.Image.FromStream(ms);

                Bitmap bmp = new Bitmap(imgPhoto);

                Bitmap target = new Bitmap(bmp);
                Graphics graphics = Graphics.FromImage(target);
                graphics.DrawImage(imgPhoto, 0, 0, imgPhoto.Width, imgPhoto.Height);

                // Resizing to the bitmap's own size gives a scale of 1, so this step only
                // re-encodes at the original dimensions.
                Bitmap bmpNewSize = ResizeImage(target, new System.Drawing.Size(target.Width, target.Height));

                bmpNewSize.Save(FileName, System.Drawing.Imaging.ImageFormat.Jpeg);

                target.Dispose();
                //Küçük Resmi Ekleme
                target = new Bitmap(bmp);
                FileName = FileName.Replace(".jpg", "");
                FileName += "_kucuk.jpg";
                // ResizeImage disposes the bitmap it is given, which is why target is rebuilt from
                // bmp before this call.
                Bitmap bmpNewSize_Kucuk = ResizeImage(target, new System.Drawing.Size(150, 100));
                bmpNewSize_Kucuk.Save(FileName, System.Drawing.Imaging.ImageFormat.Jpeg);

                //Nesneleri bellekten kaldır
                imgPhoto.Dispose();
                bmp.Dispose();
                target.Dispose();
                graphics.Dispose();
            }
            catch (Exception ex)
            {
                throw new Exception("Resim Ekleme Hatası : "+ex.Message);
            }   
        }
        /// <summary>
        /// Scales to fit inside size while keeping the aspect ratio by taking the smaller of the
        /// two ratios. For an 800x400 source and a 150x100 box, the ratios are 0.1875 and 0.25, so
        /// 0.1875 is used and the result is 150x75. Fractions are cut off by the int casts. The
        /// passed bitmap is disposed before returning, so callers must not use it afterwards.
        /// </summary>
        public static System.Drawing.Bitmap ResizeImage(Bitmap imgToResize, System.Drawing.Size size)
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


            int destWidth = (int)(sourceWidth * nPercent);
            int destHeight = (int)(sourceHeight * nPercent);

            System.Drawing.Bitmap b = new System.Drawing.Bitmap(destWidth, destHeight);
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage((System.Drawing.Image)b);
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

            g.DrawImage(imgToResize, 0, 0, destWidth, destHeight);
            g.Dispose();
            imgToResize.Dispose();
            return b;
        }
        /// <summary>
        /// Each check must pass before the next runs: demo cap, required fields, then e-mail; only
        /// then is the entity built and inserted.
        /// </summary>
        private void InsertRecord()
        {
            if (ControlDemoLimit())
            {
                if (CheckUserInput())
                {
                    if (CheckMailControl())
                    {
                        C1Customers ins = new C1Customers();
                        ins.CustCode = this.txtCstCode.Text.Trim();
                        ins.CustName = this.txtCstName.Text.Trim();
                        ins.CustTitle = this.txtCstTitle.Text.Trim();
                        ins.CustAdress = this.txtCstAdress.Text.Trim();
                        // A field still showing the hint text is stored as empty rather than saved
                        // as the hint itself.
                        if (txtCstTel.Text.Contains("xxxx"))
                        {
                            ins.CustTel = "";
                        }
                        else
                        {
                            ins.CustTel = this.txtCstTel.Text;
                        }
                        ins.CustFax = this.txtCstFax.Text.Trim();
                        ins.CustMail = this.txtCstMail.Text.Trim();
                        if (txtCstGsm.Text.Contains("xxxx"))
                        {
                            ins.CustGsm = "";
                        }
                        else
                        {
                            ins.CustGsm = this.txtCstGsm.Text;
                        }
                        ins.CustTaxOffice = this.txtCstTaxOffice.Text.Trim();
                        ins.CustTaxNo = this.txtCstTaxNo.Text.Trim();
                        ins.CustAuthPerson = this.txtCstAuthPerson.Text.Trim();
                        if (txtCstAuthPersonGSM.Text.Contains("xxxx"))
                        {
                            ins.CustAuthPersonGSM = "";
                        }
                        else
                        {
                            ins.CustAuthPersonGSM = this.txtCstAuthPersonGSM.Text;
                        }
                        ins.CustDiscount = this.txtCstDiscount.Text.Trim();
                        // The unboxing cast relies on a group being selected, which CheckUserInput
                        // has already confirmed through the combo's text.
                        ins.CustGroupID = (int)this.cbeCstGroup.EditValue;

                        //Resmin Adını ve Yerini Veritabanına Kaydet
                        C1Settings c1set = C1Settings_Provider.GetAllC1Settings();
                        // Without a settings row, no image is written and CustImgName is left
                        // unset.
                        if (c1set != null)
                        {
                            string path = c1set.CustomerImgPath.Trim();
                            // The current tick count makes the file name unique for the same
                            // customer name; the thumbnail name shares it, so the two files pair
                            // up.
                            string ticks = DateTime.Now.Ticks.ToString();
                            string original_picutre_name = ins.CustName + "_" + ticks + ".jpg";
                            string picture_name = ins.CustName + "_" + ticks + "_kucuk.jpg";
                            //Fotoğraf Ekle Göster
                            string original_picture_fullpath = path + "\\" + original_picutre_name;
                            try
                            {
                                // Fails when no image is loaded or its source is not a
                                // stream-backed BitmapImage; any such error falls back to
                                // "default.png" instead of stopping the insert.
                                BitmapImage imgsource = (BitmapImage)imgPrdct.Source;
                                MemoryStream ms = (MemoryStream)imgsource.StreamSource;
                                SaveFileOnDisk(ms, original_picture_fullpath);
                                // The database stores the thumbnail's name, not the full-size
                                // file's name.
                                ins.CustImgName = picture_name;
                            }
                            catch (Exception)
                            {
                                ins.CustImgName = "default.png";
                            }
                        }
                        // The form is cleared only after a successful insert; on failure the
                        // entered values stay in place for another try.
                        bool result = C1Customers_Provider.InsertC1Customers(ins);
                        if (result)
                        {
                            accmsgbox = new AccountingMsgBox("", "Firma Başarıyla Eklendi.", "ok");
                            accmsgbox.ShowDialog();
                            ClearText();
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
        /// Reads the highest stored code as an integer, adds one and pads it to six digits:
        /// "000041" becomes 41, then 42, then "000042". An empty result means no customers yet, so
        /// the first code is "000001".
        /// </summary>
        private void GetLastCustCode()
        {
            string value = C1Customers_Provider.GetLastC1CustomersCustCode();
            if (value != "")
            {
                int val = Convert.ToInt32(value);
                int increase = val + 1;
                string IncCustCode = increase.ToString().PadLeft(6, '0');
                txtCstCode.Text = IncCustCode;
            }
            else
            {
                txtCstCode.Text = "000001";
            }
        }
        private bool CheckMailControl()
        {
            bool result = false;
            if (txtCstMail.Text != "")
            {
                if (txtCstMail.Text.Contains("@") && txtCstMail.Text.Contains("."))
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            else
            {
                result = true;
            }
            return result;
        }
        /// <summary>
        /// Only applies when the IsDemoProg resource is "1"; then a 10th and any later customer is
        /// refused once the table holds 10 or more rows. A null table lets the insert go ahead.
        /// </summary>
        private bool ControlDemoLimit()
        {
            bool isDemo = Properties.Resources.IsDemoProg == "1" ? true : false;
            bool result = true;
            if (isDemo)
            {
                DataTable dttblC1Customers = C1Customers_Provider.GetAllC1Customers();
                if (dttblC1Customers != null)
                {
                    if (!(dttblC1Customers.Rows.Count < 10))
                    {
                        result = false;
                    }
                }
            }
            return result;
        }
        
        /// <summary>
        /// Takes the login name from the USER section of settings.ini beside the executable, with a
        /// single space as the default, and copies that user's insert right into is_ins.
        /// </summary>
        private void UserAuthentication()
        {
            IniFile ini = new IniFile(System.Windows.Forms.Application.StartupPath + "\\settings.ini");
            string login_ = ini.GetString("USER", "login", " ");
            C1Users user = C1Users_Provider.GetC1UsersByUserName(login_);
            if (user != null)
            {
                is_ins = user.IsInsert;
            }
        }

        #endregion
    }
}
