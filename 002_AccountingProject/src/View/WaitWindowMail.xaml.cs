/*
 * Sends one HTML message to each address in a list over SMTP, then closes and shows how many were
 * sent and how many failed. The constructor stores the recipients, subject and body. The Loaded
 * handler starts a one-second timer so the window appears before the blocking send runs on the UI
 * thread. The tick stops the timer and calls SendMail, which fills the per-recipient result list
 * and both counters that the tick then reads to build the summary.
 */
using AccountingProject.Entity;
using AccountingProject.Facade;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace AccountingProject.View
{
   public partial class WaitWindowMail : Window
    {
        /// <summary>
        /// Used as a one-shot delay: the tick handler stops it before doing any work.
        /// </summary>
        System.Windows.Threading.DispatcherTimer dispatcherTimer = new System.Windows.Threading.DispatcherTimer();
        List<string> Mail_List = new List<string>();
        string M_Header = "";
        string M_Content = "";
        /// <summary>
        /// One entry per attempted recipient, true on success; SendMail also appends a single false
        /// when the client setup itself fails.
        /// </summary>
        List<bool> sendmlist = new List<bool>();
        int sendmailcount = 0;
        int sendnotmailcount = 0;
        AccountingMsgBox accmsgbox = null;

        public WaitWindowMail(List<string> maillist, string mheader, string mcontent)
        {
            InitializeComponent();
            Mail_List = maillist;
            M_Header = mheader;
            M_Content = mcontent;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            dispatcherTimer.Interval = new TimeSpan(0, 0, 1);
            dispatcherTimer.Start();
        }

        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first keeps the timer from firing again and repeating the whole send.
            dispatcherTimer.Stop();
            SendMail();
            bool IsTrue = true;
            // Any false entry switches to the summary that also shows the failure count; an empty
            // recipient list leaves IsTrue true and reports 0 sent.
            foreach (bool checkitem in sendmlist)
            {
                if (!checkitem)
                {
                    IsTrue = false;
                    break;
                }
            }

            if (IsTrue)
            {
                this.Close();
                accmsgbox = new AccountingMsgBox("", sendmailcount.ToString() + " Adet Mail Başarıyla Gönderildi.", "ok");
                accmsgbox.ShowDialog();
            }
            else
            {
                this.Close();
                accmsgbox = new AccountingMsgBox(sendnotmailcount.ToString()+" Adet Mail Gönderilemedi", sendmailcount.ToString()+" Adet Mail Başarıyla Gönderildi.", "ok");
                accmsgbox.ShowDialog();
            }
        }

        private bool SendMail()
        {
            bool ok = false;
            // Sender address, encrypted password, SMTP host, display name and SSL flag all come
            // from the stored company mail settings.
            AccountingProject.Entity.C1CompanyMail mdesc = AccountingProject.Facade.C1CompanyMail_Provider.GetC1CompanyMail();
            try
            {
                System.Net.Mail.SmtpClient c = new System.Net.Mail.SmtpClient(mdesc.Mail_SmtpClient);

                string pwdstring = AccountingProject.DataAccess.EncDec.DecryptString(mdesc.Pwd);

                c.Credentials = new System.Net.NetworkCredential(mdesc.Mail_Adress, pwdstring);
                // The port is fixed at 587 whatever the settings hold; only SSL comes from them.
                c.Port = 587;
                c.EnableSsl = mdesc.Mail_EnableSsl;
                System.Net.Mail.MailAddress mailGonderenAdres = new System.Net.Mail.MailAddress(mdesc.Mail_Adress, mdesc.Mail_Header);
                foreach (string item in Mail_List)
                {
                    // A bad address or failed send counts as one failure and the loop goes on to
                    // the next recipient.
                    try
                    {
                        // Each recipient gets the company's mail header as display name, not a
                        // name of its own.
                        System.Net.Mail.MailAddress mailAlanAdres = new System.Net.Mail.MailAddress(item, mdesc.Mail_Header);
                        System.Net.Mail.MailMessage mail = new System.Net.Mail.MailMessage(mailGonderenAdres, mailAlanAdres);
                        mail.Subject = M_Header;
                        mail.IsBodyHtml = true;
                        mail.Body = M_Content;
                        c.Send(mail);
                        sendmailcount++;
                        sendmlist.Add(true);
                    }
                    catch (Exception)
                    {
                        sendnotmailcount++;
                        sendmlist.Add(false);
                    }
                }
               
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                // Only setup failures reach here, since the inner catch takes every per-recipient
                // error; with 10 addresses and none sent, 10 are counted as failed.
                sendnotmailcount = Mail_List.Count - sendmailcount;
                sendmlist.Add(false);
                ok = false;
            }
            return ok;
        }
    }
}
