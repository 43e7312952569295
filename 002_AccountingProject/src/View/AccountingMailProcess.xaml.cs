/*
 * Lets the user mail customers and keep the company's outgoing-mail settings. On load it makes
 * Backspace on the host window navigate back, fills the settings fields from
 * C1CompanyMail_Provider and builds an empty in-memory table. The Mails button fills that table
 * with customer addresses and binds it to the grid. Addresses reach the recipient box one at a
 * time from the focused grid row, which then leaves the table, or all checked rows at once. Save
 * passes the list, subject and editor HTML to WaitWindowMail. The settings part checks its fields
 * and sends a test mail to the entered address; only if that goes through are the settings stored,
 * with the password passed through EncDec.EncryptString.
 */
using AccountingProject.DataAccess;
using AccountingProject.Entity;
using AccountingProject.Facade;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.WindowsUI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using AccountingProject.View;
using Microsoft.Win32;

namespace AccountingProject.View
{
    /// <summary>
    /// Interaction logic for AccountingMailProcess.xaml
    /// </summary>
    public partial class AccountingMailProcess : UserControl
    {
        /// <summary>
        /// Rows shown in the grid, with columns DTID, STDNAMEMAIL and STDCHECK; it stays null until
        /// CreateDT runs on load.
        /// </summary>
        DataTable dt = null;
        /// <summary>
        /// Reused for each warning box this screen shows.
        /// </summary>
        AccountingMsgBox accmsgbox = null;
        /// <summary>
        /// Next value for the DTID column. CreateDT resets it to 0 and InsertDT raises it once per
        /// customer row, even for rows skipped for an empty mail, so ids can have gaps.
        /// </summary>
        int dtid = -1;

        public AccountingMailProcess()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The key handler goes on the host window rather than this control, so Backspace is
            // seen wherever focus is; Unloaded detaches it so each load leaves one handler in
            // place.
            Window window = Window.GetWindow(this);
            window.KeyDown += window_KeyDown;
            Unloaded += delegate { window.KeyDown -= window_KeyDown; };
            gbMails.Visibility = Visibility.Hidden;
            btnMails.IsEnabled = true;
            LoadCompanyMail();
            CreateDT();
        }

        void window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Back)
            {
                NavigationFrame navigationFrame = LayoutHelper.FindParentObject<NavigationFrame>(this);
                if (navigationFrame != null)
                {
                    navigationFrame.GoBack();
                }
            }
        }

        private void btnMails_Click(object sender, RoutedEventArgs e)
        {
            gbMails.Visibility = Visibility.Visible;
            // Disabling the button keeps InsertDT from appending all customers a second time; dt
            // is only reset by CreateDT on load.
            btnMails.IsEnabled = false;
            InsertDT();
            LoadMails();
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            if (CheckUserInput())
            {
                // Connectivity is checked before the send window opens.
                if (IsInternetConnected())
                {
                    List<string> UserList = new List<string>();
                    if (txtMails.Text.Contains(";"))
                    {
                        string[] mails = txtMails.Text.Split(';');
                        foreach (string str in mails)
                        {
                            if (str != "")
                            {
                                UserList.Add(str);
                            }
                        }
                    }
                    else
                    {
                        UserList.Add(txtMails.Text.Trim());
                    }

                    // ShowDialog blocks here until the sending window closes.
                    WaitWindowMail waitmail = new WaitWindowMail(UserList, txtMailHeader.Text,Editor.ContentHtml);
                    waitmail.ShowDialog();                
                }
                else
                {
                    accmsgbox = new AccountingMsgBox("İnternetiniz Yok! Lütfen İnternet ", "Bağlantınızı Kontrol Ediniz.", "warning");
                    accmsgbox.ShowDialog();
                }
            }
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            // With no focused row there is nothing to add.
            object focusedId = gcUsers.GetFocusedRowCellValue("DTID");
            if (focusedId == null)
            {
                return;
            }
            // The cast holds because DTID is an int column that InsertDT always fills.
            int rec = (int)focusedId;
            string userinfo = gcUsers.GetFocusedRowCellValue("STDNAMEMAIL").ToString();
            // The whole address is kept, hyphens included.

            if (txtMails.Text != "")
            {
                txtMails.Text = txtMails.Text + ";" + userinfo;
            }
            else
            {
                txtMails.Text = txtMails.Text + userinfo;
            }

            // Taking the row out of dt, the table bound to the grid, keeps this button from adding
            // the same row twice.
            DeleteDT(rec);
        }

        private void ceAll_Checked(object sender, RoutedEventArgs e)
        {
            // Sets STDCHECK on every row, then assigns dt to the grid again.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                dt.Rows[i]["STDCHECK"] = true;
            }
            gcUsers.ItemsSource = dt;
        }

        private void ceAll_Unchecked(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                dt.Rows[i]["STDCHECK"] = false;
            }
            gcUsers.ItemsSource = dt;
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // The box is rebuilt from scratch, so addresses added one by one with btnAdd are
            // replaced by the checked rows; rows btnAdd removed are no longer in dt and cannot
            // return here.
            txtMails.Text = "";
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // The cast holds because InsertDT gives every row a bool, starting at false.
                bool std = (bool)dt.Rows[i]["STDCHECK"];
                if (std)
                {
                    string stdinfo = dt.Rows[i]["STDNAMEMAIL"].ToString();

                    if (txtMails.Text != "")
                    {
                        txtMails.Text = txtMails.Text + ";" + stdinfo;
                    }
                    else
                    {
                        txtMails.Text = txtMails.Text + stdinfo;
                    }
                }
            }
        }

        private void LoadMails()
        {
            gcUsers.ItemsSource = dt;
        }

        /// <summary>
        /// Checks recipients, then subject, and stops at the first empty one, showing a warning and
        /// focusing that field. Text of only spaces counts as filled.
        /// </summary>
        private bool CheckUserInput()
        {
            if (txtMails.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Mail Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtMails.Focus();
                return false;
            }
            else if (txtMailHeader.Text == "")
            {
                accmsgbox = new AccountingMsgBox("", "Lütfen Mail Konusu Giriniz!", "warning");
                accmsgbox.ShowDialog();
                txtMailHeader.Focus();
                return false;
            }

            return true;
        }

        private void CreateDT()
        {
            dtid = 0;
            dt = new DataTable();
            dt.Columns.Add("DTID", typeof(int));
            dt.Columns.Add("STDNAMEMAIL", typeof(string));
            dt.Columns.Add("STDCHECK", typeof(bool));
        }

        /// <summary>
        /// Adds one unchecked row per customer with a non-empty CustMail; customers with mails "a",
        /// "" and "b" give rows with DTID 1 and 3.
        /// </summary>
        private void InsertDT()
        {
            DataTable UserList = C1Customers_Provider.GetAllC1Customers();
            for (int i = 0; i < UserList.Rows.Count; i++)
            {
                dtid++;
                DataRow dr = UserList.Rows[i];
                string mail = dr["CustMail"].ToString();
                if (mail != "")
                {
                    dt.Rows.Add(dtid, mail, false);
                }
            }
        }

        /// <summary>
        /// Removes the first row whose DTID matches and returns whether it found one. The break
        /// matters, because removing a row shifts later rows down under the loop index.
        /// </summary>
        private bool DeleteDT(int dtrecid)
        {
            bool log = false;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];
                if ((int)dr["DTID"] == dtrecid)
                {
                    dt.Rows.Remove(dr);
                    log = true;
                    break;
                }
            }
            return log;
        }

        private bool IsInternetConnected()
        {
            bool log = false;
            try
            {
                TcpClient tcp = new TcpClient("www.google.com", 80);
                tcp.Close();
                log = true;
            }
            catch (Exception)
            {
                log = false;
            }
            return log;
        }

        private void btnCmpSave_Click(object sender, RoutedEventArgs e)
        {
            gbInfo.Visibility = global::System.Windows.Visibility.Hidden;
            if (IsInternetConnected())
            {
                if (CheckUserInputCmail())
                {
                    // The stored settings are read again and changed in place, so a record must
                    // already exist; LoadCompanyMail inserts a blank one when reading fails. If
                    // this returns null, nothing is saved and no message is shown.
                    C1CompanyMail cmail = C1CompanyMail_Provider.GetC1CompanyMail();
                    if (cmail != null)
                    {
                        cmail.Mail_SmtpClient = txtCmailSmtp.Text.Trim();
                        // A host picked from the combo's list forces SSL on whatever the check box
                        // says; only a typed-in host uses the box. SendMail applies the same rule,
                        // so the test send matches what is saved.
                        if (txtCmailSmtp.SelectedIndex != -1)
                        {
                            cmail.Mail_EnableSsl = true;
                        }
                        else
                        {
                            cmail.Mail_EnableSsl = cbCMailEnableSsl.IsChecked == true ? true : false;
                        }

                        // Stored encrypted; LoadCompanyMail turns it back with
                        // EncDec.DecryptString.
                        string pwd = EncDec.EncryptString(txtCmailPwd.Text.Trim());
                        cmail.Pwd = pwd;
                        cmail.Mail_Header = txtCmailHeader.Text.Trim();
                        cmail.Mail_Adress = txtCmailMail.Text.Trim();

                        // Settings are written only after a successful test send; on failure
                        // SendMail has already put the error into txtMsg.
                        if(SendMail() == true)
                        {
                            // If the update returns false, txtMsg keeps its previous text.
                            bool log = C1CompanyMail_Provider.UpdateC1CompanyMail(cmail);
                            if (log)
                            {
                                txtMsg.Foreground = System.Windows.Media.Brushes.Green;
                                txtMsg.Text = "Bilgiler Başarıyla Güncellendi.";
                            }                            
                        }
                    }
                }
            }
            else
            {
                txtMsg.Foreground = System.Windows.Media.Brushes.Red;
                txtMsg.Text = "Mail Gönderilemedi!\nLütfen İnternet Bağlantınızı Kontrol Ediniz.";
            }
        }

        private void Image_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            gbInfo.Visibility = global::System.Windows.Visibility.Visible;
            gbInfo.Header = "Mail Kaynak Açıklama";
            txtDetail.Text = "";
            txtDetail.Text = "İnternet adresinizdeki www ifadesi yerine mail ifadesini yazmalısınız.Örnek olarak ; mail.ornekfirma.example";
        }

        private void btnCmpInfo2_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            gbInfo.Visibility = global::System.Windows.Visibility.Visible;
            gbInfo.Header = "Mail Güvenlik Açıklama";
            txtDetail.Text = "";
            txtDetail.Text = "İnternet adresiniz https://www ile başlıyorsa Mail Güvenlik seçilmelidir.";
        }

        private void txtCmailHeader_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            gbInfo.Visibility = global::System.Windows.Visibility.Hidden;
        }

        private void txtCmailMail_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            gbInfo.Visibility = global::System.Windows.Visibility.Hidden;
        }

        private void txtCmailPwd_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            gbInfo.Visibility = global::System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Same first-empty-field check as CheckUserInput, in the order host, header, address,
        /// password, but it reports in red in txtMsg instead of a message box.
        /// </summary>
        private bool CheckUserInputCmail()
        {
            if (txtCmailSmtp.Text == "")
            {
                txtMsg.Foreground = System.Windows.Media.Brushes.Red;
                txtMsg.Text = "Lütfen Mail Kaynak Giriniz!";
                txtCmailSmtp.Focus();
                return false;
            }
            else if (txtCmailHeader.Text == "")
            {
                txtMsg.Foreground = System.Windows.Media.Brushes.Red;
                txtMsg.Text = "Lütfen Mail Başlık Giriniz!";
                txtCmailHeader.Focus();
                return false;
            }
            else if (txtCmailMail.Text == "")
            {
                txtMsg.Foreground = System.Windows.Media.Brushes.Red;
                txtMsg.Text = "Lütfen Mail Adres Giriniz!";
                txtCmailMail.Focus();
                return false;
            }
            else if (txtCmailPwd.Text == "")
            {
                txtMsg.Foreground = System.Windows.Media.Brushes.Red;
                txtMsg.Text = "Lütfen Mail Şifre Giriniz!";
                txtCmailPwd.Focus();
                return false;
            }
            return true;
        }

        private void LoadCompanyMail()
        {
            C1CompanyMail cmail;
            try
            {
                // Any exception here counts as missing settings, including a null record, which
                // throws on the first property read. A blank record is then inserted so btnCmpSave
                // has one to update later, and the fields are left as they were.
                cmail = C1CompanyMail_Provider.GetC1CompanyMail();
                txtCmailSmtp.Text = cmail.Mail_SmtpClient;
                cbCMailEnableSsl.IsChecked = cmail.Mail_EnableSsl;
                txtCmailHeader.Text = cmail.Mail_Header;
                txtCmailMail.Text = cmail.Mail_Adress;
                string pwd = EncDec.DecryptString(cmail.Pwd);
                txtCmailPwd.Text = pwd;
            }
            catch (Exception)
            {
                cmail = new C1CompanyMail();
                cmail.Mail_SmtpClient = "";
                cmail.Pwd = "";
                cmail.Mail_Header = "";
                cmail.Mail_Adress = "";
                C1CompanyMail_Provider.InsertC1CompanyMail(cmail);
            }
        }

        /// <summary>
        /// Sends a short HTML test mail from the entered address to itself, through the entered
        /// host on port 587, signing in with that address and password. It returns true only when
        /// Send returns without throwing; otherwise the exception text goes to txtMsg in red.
        /// </summary>
        private bool SendMail()
        {
            bool log = false;
            string body = "Test Amaçlı Gönderilmiştir...";

            SmtpClient smtp = new SmtpClient(txtCmailSmtp.Text.Trim());
            smtp.Credentials = new System.Net.NetworkCredential(txtCmailMail.Text.Trim(), txtCmailPwd.Text.Trim());
            smtp.Port = 587;
            if (txtCmailSmtp.SelectedIndex != -1)
            {
                smtp.EnableSsl = true;
            }
            else
            {
                smtp.EnableSsl = cbCMailEnableSsl.IsChecked == true ? true : false;
            }

            try
            {
                // Building the addresses inside the try means a malformed address also ends up as
                // the red error text instead of escaping the handler.
                MailAddress from = new MailAddress(txtCmailMail.Text.Trim(), "Test");
                MailAddress to = new MailAddress(txtCmailMail.Text.Trim(), "Test");
                MailMessage message = new MailMessage(from, to);
                message.Subject = "Test";
                message.IsBodyHtml = true;
                message.Body = body;
                smtp.Send(message);
                log = true;
            }
            catch (Exception ex)
            {
                txtMsg.Foreground = System.Windows.Media.Brushes.Red;
                txtMsg.Text = "Mail Gönderilemedi! Hata : \n" + ex.Message;
                log = false;
            }

            return log;
        }
    }
}
