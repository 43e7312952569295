// Stand-in for the DevExpress WinForms pieces the programs call: the message box (a WinForms
// MessageBox), the localizer's active instance, and the report base (its preview lists the data).
using System.Data;

namespace DevExpress.XtraEditors
{
    public static class XtraMessageBox
    {
        public static System.Windows.Forms.DialogResult Show(string text)
        {
            return System.Windows.Forms.MessageBox.Show(text);
        }
    }
}

namespace DevExpress.Utils.Localization
{
    public abstract class XtraLocalizer<T>
    {
        public static XtraLocalizer<T> Active { get; set; }

        public abstract string GetLocalizedString(T id);
    }
}

namespace DevExpress.XtraReports.UI
{
    public class XtraReport
    {
        public object DataSource { get; set; }

        /// <summary>Shows the report's data in a window, table by table.</summary>
        public void ShowPreview()
        {
            var tabs = new System.Windows.Controls.TabControl();
            var set = DataSource as DataSet;
            if (set != null)
                foreach (DataTable table in set.Tables)
                    tabs.Items.Add(new System.Windows.Controls.TabItem { Header = table.TableName, Content = new System.Windows.Controls.DataGrid { ItemsSource = table.DefaultView } });
            new System.Windows.Window { Title = GetType().Name, Content = tabs }.Show();
        }
    }
}
