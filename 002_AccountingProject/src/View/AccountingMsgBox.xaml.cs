/*
 * Modal message box. The constructor keeps two lines of text and an icon keyword, Window_Loaded
 * puts them into the two text blocks and the image, and OK closes the window.
 */
using DevExpress.Xpf.Grid;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace AccountingProject.View
{
    /// <summary>
    /// Interaction logic for AccountingMsgBox.xaml
    /// </summary>
    public partial class AccountingMsgBox : Window
    {
        string studentmsg1 = "";
        string studentmsg2 = "";
        string studentmsgicon = "";
        public AccountingMsgBox(string msg1, string msg2, string msgicon)
        {
            InitializeComponent();
            studentmsg1 = msg1;
            studentmsg2 = msg2;
            studentmsgicon = msgicon;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            txtMsg1.Text = studentmsg1;
            txtMsg2.Text = studentmsg2;
            LoadMsqIcon();
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The keyword is matched by substring in the order info, ok, warning, so the first match
        /// wins; "okinfo" would show the info icon, and a keyword with none of the three leaves the
        /// image empty.
        /// </summary>
        private void LoadMsqIcon()
        {
            if (studentmsgicon.Contains("info"))
            {
                imgicon.Source = new BitmapImage(new Uri(@"../Images/mbox/m_info.png", UriKind.Relative));
            }
            else if (studentmsgicon.Contains("ok"))
            {
                imgicon.Source = new BitmapImage(new Uri(@"../Images/mbox/m_ok.png", UriKind.Relative));
            }
            else if (studentmsgicon.Contains("warning"))
            {
                imgicon.Source = new BitmapImage(new Uri(@"../Images/mbox/m_warning.png", UriKind.Relative));
            }
        }
    }
}
