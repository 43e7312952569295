/*
 * Modal yes/no confirmation dialog. The constructor writes the two messages into the dialog's text
 * blocks. Yes sets DialogResult to true and No sets it to false, which closes the window and
 * becomes the value ShowDialog returns.
 */
using System.Windows;
using System.Windows.Controls;

namespace AccountingProject.View
{
    public partial class AccountingMsgBoxDR : Window
    {
        public AccountingMsgBoxDR(string msg1, string msg2)
        {
            InitializeComponent();
            txtMsg1.Text = msg1;
            // An empty second message leaves txtMsg2 as the XAML defines it; any other value, null
            // included, is assigned.
            if (msg2 != "")
            {
                txtMsg2.Text = msg2;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
