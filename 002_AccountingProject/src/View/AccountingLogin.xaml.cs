using System.Windows;
using AccountingProject.DataAccess;
using AccountingProject.Facade;

namespace AccountingProject.View
{
    /// <summary>
    /// Checks the user against C1Users and keeps the name in settings.ini [USER] login, where every
    /// page's permission check reads it.
    /// </summary>
    public partial class AccountingLogin : Window
    {
        AccountingMsgBox accmsgbox = null;

        public AccountingLogin()
        {
            InitializeComponent();
        }

        private void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            string userName = txtUserName.Text.Trim();
            if (C1Users_Provider.C1UsersLogin(userName, txtPwd.Password))
            {
                IniFile ini = new IniFile(System.Windows.Forms.Application.StartupPath + "\\settings.ini");
                ini.WriteString("USER", "login", userName);
                DialogResult = true;
            }
            else
            {
                accmsgbox = new AccountingMsgBox("Giriş Yapılamadı!", "Kullanıcı Adı veya Şifre Hatalı.", "warning");
                accmsgbox.ShowDialog();
            }
        }
    }
}
