/*
 * Lets the user tick one bank row in a grid and hands back that row's ID. Load binds the
 * provider's table to the grid and adds an unbound STDCHECK flag column. Ticking a row clears
 * every other flag and records the ID in slctid. OK checks that the recorded row is still ticked
 * before it closes with a true result.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;


namespace AccountingProject.View
{
    public partial class SelectBank : Window
    {
        /// <summary>
        /// Holds the chosen row's ID. 0 means nothing is chosen, so a row whose ID is 0 can never
        /// be returned.
        /// </summary>
        public int slctid = 0;
        System.Data.DataTable dt = null;

        public SelectBank()
        {
            InitializeComponent();
        }
      
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            slctid = 0;
            Load();
        }

        private void view_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // Unticking a box leaves slctid set, so the table is checked to confirm that the
            // remembered row still has its flag. The 'is bool' test skips DBNull values.
            if (slctid != 0 && dt != null && dt.Columns.Contains("STDCHECK"))
            {
                bool ticked = false;
                foreach (System.Data.DataRow dr in dt.Rows)
                {
                    if ((int)dr["ID"] == slctid && dr["STDCHECK"] is bool && (bool)dr["STDCHECK"])
                    {
                        ticked = true;
                    }
                }
                if (!ticked)
                {
                    slctid = 0;
                }
            }
            // Without a confirmed choice, DialogResult stays unset and the dialog remains open.
            if (slctid!=0)
            {
                this.DialogResult = true;
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void cbSelect_Checked(object sender, RoutedEventArgs e)
        {
            object IDValue = gcUsers.GetFocusedRowCellValue("ID");
            if (IDValue == null) return;
            int ID = (int)IDValue;
            // Keeps only one row ticked. With rows 3, 5 and 8 and row 5 focused, rows 3 and 8 get
            // false and slctid becomes 5.
            foreach(System.Data.DataRow dr in dt.Rows)
            {
                if ((int)dr["ID"]!= ID)
                {
                    dr["STDCHECK"] = false;
                }
                else
                {
                    slctid = ID;
                }
            }
            gcUsers.ItemsSource = dt;
        }

        private void Load()
        {
            dt = AccountingProject.Facade.C1CompanyBank_Provider.GetAllC1CompanyBankCmpBankName();
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    // The flag column is added only when there are rows. Because an empty table
                    // has no such column, btnOk tests Contains first.
                    dt.Columns.Add("STDCHECK",Type.GetType("System.Boolean"));
                    foreach(System.Data.DataRow dr in dt.Rows)
                    {
                        dr["STDCHECK"] = false;
                    }
                }
            }
            gcUsers.ItemsSource = dt;
        }
    }
}
