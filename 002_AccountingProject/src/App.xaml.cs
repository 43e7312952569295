using System.Configuration;
using System.Data.SqlClient;
using System.Windows;
using AccountingProject.Facade;
using AccountingProject.View;
using DevExpress.RealtorWorld.Xpf.View;
using DevExpress.RealtorWorld.Xpf.ViewModel;

namespace AccountingProject
{
    /// <summary>
    /// Sets the connection strings, asks for the login, then opens the main window, whose
    /// navigation frame the main view model turns to the home page.
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // Every provider opens its connections in its static fields, so these are set before
            // any provider is touched.
            if (AccountingProject.Properties.Settings.Default.IsLocal == "1")
            {
                Tools.CnnStr = AccountingProject.Properties.Settings.Default.DataCnnStr;
            }
            else
            {
                var sql = new SqlConnectionStringBuilder(ConfigurationManager.ConnectionStrings["AccountingSql"].ConnectionString);
                Tools.CnnStrSql = sql.ConnectionString;
                Tools.CnnDBName = sql.InitialCatalog;
            }

            if (new AccountingLogin().ShowDialog() != true)
            {
                Shutdown();
                return;
            }

            var window = new MainWindow();
            var viewModel = new MainViewModel { Frame = window.frame };
            window.DataContext = viewModel;
            window.Loaded += (s, a) => viewModel.ViewLoaded();
            MainWindow = window;
            ShutdownMode = ShutdownMode.OnMainWindowClose;
            window.Show();
        }
    }
}
