/*
 * Builds a three-tab sales and cash report: a menu grid of three images picks which group box is
 * shown, and each tab pairs grids, charts or gain totals filled from provider queries. Every
 * loader takes a DataTable from a static provider, adds display columns row by row through further
 * lookups, and often sorts it with a DataView and trims it by deleting rows past a limit. Date
 * ranges go to the providers as dd.MM.yyyy strings, and empty pickers fall back to 01.01.1900
 * through today. The Loaded handler fills all tabs once, and the search buttons reload a tab for
 * the chosen dates. The detail buttons store the focused row's ID in settings.ini or in the
 * C1UserData record.
 */
using AccountingProject.DataAccess;
using AccountingProject.Entity;
using AccountingProject.Facade;
using AccountingProject.Properties;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using Application = System.Windows.Forms.Application;
using Icon = System.Drawing.Icon;
using MessageBox = System.Windows.MessageBox;

namespace AccountingProject.View
{
    /// <summary>
    /// AccountingReportNew.xaml için etkileşim mantığı
    /// </summary>
    public partial class AccountingReportNew : UserControl
    {
        /// <summary>
        /// Row handle of the focused menu row, starting at -1 before any row is focused;
        /// LoadMenuTab's default branch ignores -1, so no tab is switched until a real row is
        /// focused.
        /// </summary>
        int selectedmenu;

        public AccountingReportNew()
        {
            InitializeComponent();

            selectedmenu = -1;
        }

        /// <summary>
        /// The order matters: the menu table must exist before rows can be focused, and the tab 3
        /// date pickers must be set before the tab 3 loaders run so that they read last month
        /// instead of the empty-picker fallback.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            LoadMenu();

            // Setting the index can raise m1cmbSelect_SelectionChanged, but that handler only acts
            // when gcMenu1 already holds a table with rows; the customer table is bound on the
            // next line, so it is shown in the order its loader returns.
            m1cmbSelect.SelectedIndex = 0;

            LoadCustomersTop20();
            // The tab 1 chart here comes from its own first-load query rather than from the first
            // five grid rows, unlike LoadCustomers.
            LoadChartMenu1Fisrt();

            LoadChartMenu2First();
            LoadProductsTop20();

            // Tab 3 opens on the month up to today; on the 15th of a month the range runs from the
            // 15th of the previous month.
            m3debegin.Text = DateTime.Now.AddMonths(-1).ToString("dd.MM.yyyy");
            m3deend.Text = DateTime.Now.ToString("dd.MM.yyyy");


            LoadChartMenu3();
            LoadChartEx();
            LoadChartInc();

            // Fills txtStateDate for the picker range, while LoadGainStateAll fills txtState for
            // all sales.
            LoadGainState();
            LoadGainStateAll();
        }

        /// <summary>
        /// The handle of the focused row is its index in the three-row table from LoadMenu, so 0, 1
        /// and 2 select the Menu1, Menu2 and Menu3 tabs.
        /// </summary>
        private void TableView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            var d = sender as TableView;

            selectedmenu = d.FocusedRowHandle;

            LoadMenuTab(selectedmenu);
        }

        /// <summary>
        /// Row order in this table sets the tab index that LoadMenuTab switches on: the first row
        /// opens tab 0, the second tab 1, the third tab 2.
        /// </summary>
        private void LoadMenu()
        {
            //image
            var imgpath = Path.Combine(Application.StartupPath, "Icon\\Menu\\");
            var img1path = imgpath + "Menu1.png";
            var img2path = imgpath + "Menu2.png";
            var img3path = imgpath + "Menu3.png";

            var imgdt = new DataTable();
            imgdt.Columns.Add("FullImgPath", typeof(string));
            imgdt.Rows.Add(img1path);
            imgdt.Rows.Add(img2path);
            imgdt.Rows.Add(img3path);


            gcReportMenu.ItemsSource = imgdt;
        }

        /// <summary>
        /// Shows one group box and hides the other two. gbMenu2 is widened to 1220 and gbMenu3 to
        /// 1350 only while each is visible, and they go back to 700 otherwise. Hidden keeps a box's
        /// layout space, so the reset widths still count in the layout. Any other index leaves
        /// everything as it is.
        /// </summary>
        private void LoadMenuTab(int s_menu)
        {
            switch (s_menu)
            {
                case 0:
                    gbMenu1.Visibility = Visibility.Visible;
                    gbMenu2.Visibility = Visibility.Hidden;
                    gbMenu3.Visibility = Visibility.Hidden;

                    gbMenu2.Width = 700;
                    gbMenu3.Width = 700;
                    break;
                case 1:
                    gbMenu1.Visibility = Visibility.Hidden;
                    gbMenu2.Visibility = Visibility.Visible;
                    gbMenu3.Visibility = Visibility.Hidden;

                    gbMenu2.Width = 1220;
                    gbMenu3.Width = 700;
                    break;
                case 2:
                    gbMenu1.Visibility = Visibility.Hidden;
                    gbMenu2.Visibility = Visibility.Hidden;
                    gbMenu3.Visibility = Visibility.Visible;

                    gbMenu2.Width = 700;
                    gbMenu3.Width = 1350;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Rebuilds both the tab 1 grid and its top-five chart for the picked date range.
        /// </summary>
        private void m1btnchartsearch_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            LoadCustomers();
        }

        /// <summary>
        /// Sorts the grid table in descending order by the column that matches the combo index (0
        /// ttl, 1 CstCount, 2 CstPrdctCode), binds the sorted table back to the grid and charts its
        /// first five rows. Each sort starts from whatever table the grid holds at that moment.
        /// Nothing happens while the grid holds no table or an empty one.
        /// </summary>
        private void m1cmbSelect_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (m1cmbSelect.SelectedIndex == 0)
            {
                var dt = (DataTable)gcMenu1.ItemsSource;
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        var dv = dt.DefaultView;
                        dv.Sort = "ttl desc";
                        // The cloned table is replaced at once; ToTable builds a new table whose
                        // rows follow the view's sort order.
                        var sortdt = dv.Table.Clone();
                        sortdt = dv.ToTable();
                        gcMenu1.ItemsSource = sortdt;


                        // The chart gets a copy so that trimming it leaves all rows in the grid
                        // table.
                        var d = sortdt.Copy();
                        // Deleting index 5 again and again keeps the first five rows: a table of 8
                        // rows loses three rows, each removal moving the next row into index 5.
                        while (d.Rows.Count > 5)
                        {
                            d.Rows.Remove(d.Rows[5]);
                        }
                        chartMenu1.DataSource = d;
                    }
                }
            }
            else if (m1cmbSelect.SelectedIndex == 1)
            {
                var dt = (DataTable)gcMenu1.ItemsSource;
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        var dv = dt.DefaultView;
                        // Same steps as the ttl branch, ranked by the number of sales per
                        // customer.
                        dv.Sort = "CstCount desc";
                        var sortdt = dv.Table.Clone();
                        sortdt = dv.ToTable();
                        gcMenu1.ItemsSource = sortdt;


                        var d = sortdt.Copy();
                        while (d.Rows.Count > 5)
                        {
                            d.Rows.Remove(d.Rows[5]);
                        }
                        chartMenu1.DataSource = d;
                    }
                }
            }
            else if (m1cmbSelect.SelectedIndex == 2)
            {
                var dt = (DataTable)gcMenu1.ItemsSource;
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        var dv = dt.DefaultView;
                        // Same steps again, ranked by the summed product count that LoadCustomers
                        // and LoadCustomersTop20 store in CstPrdctCode.
                        dv.Sort = "CstPrdctCode desc";
                        var sortdt = dv.Table.Clone();
                        sortdt = dv.ToTable();
                        gcMenu1.ItemsSource = sortdt;


                        var d = sortdt.Copy();
                        while (d.Rows.Count > 5)
                        {
                            d.Rows.Remove(d.Rows[5]);
                        }
                        chartMenu1.DataSource = d;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the focused customer's CustID and writes it as an integer under section Report,
        /// key custidsls, of settings.ini in the startup folder.
        /// </summary>
        private void btnm1Detail_Click(object sender, RoutedEventArgs e)
        {
            int CustID = (int)gcMenu1.GetFocusedRowCellValue("CustID");

            IniFile ini = new IniFile(Application.StartupPath + "\\settings.ini");
            ini.WriteInteger("Report", "custidsls", CustID);
        }

        private void btnm1accext_Click(object sender, RoutedEventArgs e)
        {
            int CustID = (int)gcMenu1.GetFocusedRowCellValue("CustID");

            // The focused CustID is saved as EditRow only when a C1UserData record exists;
            // otherwise nothing is written.
            C1UserData c1UsrData = C1UserData_Provider.GetC1UserData();
            if (c1UsrData != null)
            {
                c1UsrData.EditRow = CustID;
                C1UserData_Provider.UpdateC1UserData(c1UsrData);
            }
        }


        /// <summary>
        /// Builds the tab 1 customer table for the date range. The fallback applies only when both
        /// pickers are empty; if just one is filled, both DateTime values are still read. For each
        /// row it adds code and title, the number of sales in the range and the product count
        /// summed over those sales. A customer with two sales holding 3 and 4 products gets
        /// CstCount 2 and CstPrdctCode 7. Each row makes two calls plus one per sale.
        /// </summary>
        private void LoadCustomers()
        {
            string _begin = "";
            string _end = "";
            if (m1dechartbegin.Text == "" && m1dechartend.Text == "")
            {
                _begin = "01.01.1900";
                _end = DateTime.Now.ToString("dd.MM.yyyy");
            }
            else
            {
                _begin = m1dechartbegin.DateTime.ToString("dd.MM.yyyy");
                _end = m1dechartend.DateTime.ToString("dd.MM.yyyy");
            }


            DataTable minedt = C1Sales_Provider.GetC1SalesReportListMenu1(_begin, _end);
            if (minedt != null)
            {
                if (minedt.Rows.Count > 0)
                {
                    // Columns are added only when rows came back, so an empty table is bound
                    // without these display columns.
                    minedt.Columns.Add("CstCode", typeof(string));
                    minedt.Columns.Add("CstTitle", typeof(string));
                    minedt.Columns.Add("CstCount", typeof(int));
                    minedt.Columns.Add("CstPrdctCode", typeof(int));
                    for (int i = 0; i < minedt.Rows.Count; i++)
                    {
                        int CustID = (int)minedt.Rows[i]["CustID"];
                        var _c1cst = C1Customers_Provider.GetC1CustomersByID(CustID);
                        var _c1slslist = C1Sales_Provider.GetC1SalesByCustIDandSlsDate(CustID, _begin, _end);

                        // If the customer is not found, CstCode and CstTitle stay DBNull, but the
                        // counts are still filled.
                        if (_c1cst != null)
                        {
                            minedt.Rows[i]["CstCode"] = _c1cst.CustCode;
                            minedt.Rows[i]["CstTitle"] = _c1cst.CustTitle;
                        }
                        minedt.Rows[i]["CstCount"] = _c1slslist.Count;

                        int prdctcount = 0;
                        foreach (var item in _c1slslist)
                        {
                            int pt = C1SalesProductsRelation_Provider.GetC1SalesProductsRelationProductCountBySlsPrdctSID(item.ID);
                            prdctcount += pt;
                        }
                        minedt.Rows[i]["CstPrdctCode"] = prdctcount;
                    }
                }
            }
            // The grid is bound even when the query returned null, which clears it.
            gcMenu1.ItemsSource = minedt;

            if (minedt == null)
            {
                chartMenu1.DataSource = null;
                return;
            }
            // The chart shows the first five rows in provider order; it is not re-sorted by the
            // combo choice.
            var chartdata = minedt.Copy();
            while (chartdata.Rows.Count > 5)
            {
                chartdata.Rows.Remove(chartdata.Rows[5]);
            }
            chartMenu1.DataSource = chartdata;
        }

        /// <summary>
        /// Fills the first tab 1 grid from the provider's top-20 query and counts every sale up to
        /// today for each customer. Code and title are written straight from the lookup, so each
        /// CustID has to resolve to a customer. The chart is left to LoadChartMenu1Fisrt.
        /// </summary>
        private void LoadCustomersTop20()
        {
            DataTable minedt = C1Sales_Provider.GetC1SalesReportListMenu1Top20();
            if (minedt != null)
            {
                if (minedt.Rows.Count > 0)
                {
                    minedt.Columns.Add("CstCode", typeof(string));
                    minedt.Columns.Add("CstTitle", typeof(string));
                    minedt.Columns.Add("CstCount", typeof(int));
                    minedt.Columns.Add("CstPrdctCode", typeof(int));
                    for (int i = 0; i < minedt.Rows.Count; i++)
                    {
                        int CustID = (int)minedt.Rows[i]["CustID"];
                        var _c1cst = C1Customers_Provider.GetC1CustomersByID(CustID);
                        var _c1slslist = C1Sales_Provider.GetC1SalesByCustIDandSlsDate(CustID, "01.01.1900", DateTime.Now.ToString("dd.MM.yyyy"));

                        minedt.Rows[i]["CstCode"] = _c1cst.CustCode;
                        minedt.Rows[i]["CstTitle"] = _c1cst.CustTitle;
                        minedt.Rows[i]["CstCount"] = _c1slslist.Count;

                        int prdctcount = 0;
                        foreach (var item in _c1slslist)
                        {
                            int pt = C1SalesProductsRelation_Provider.GetC1SalesProductsRelationProductCountBySlsPrdctSID(item.ID);
                            prdctcount += pt;
                        }
                        minedt.Rows[i]["CstPrdctCode"] = prdctcount;
                    }
                }
            }
            gcMenu1.ItemsSource = minedt;
        }

        /// <summary>
        /// Builds the tab 1 chart table for the date range and adds a CstTitle label cut to its
        /// first 20 characters; a title of 26 characters keeps characters 0 to 19. The ttlstr
        /// column is added but not filled here.
        /// </summary>
        private void LoadChartMenu1()
        {
            string _begin = "";
            string _end = "";
            if (m1dechartbegin.Text == "" && m1dechartend.Text == "")
            {
                _begin = "01.01.1900";
                _end = DateTime.Now.ToString("dd.MM.yyyy");
            }
            else
            {
                _begin = m1dechartbegin.DateTime.ToString("dd.MM.yyyy");
                _end = m1dechartend.DateTime.ToString("dd.MM.yyyy");
            }

            DataTable dt = C1Sales_Provider.GetC1SalesReportChartMenu1(_begin, _end);
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    dt.Columns.Add("CstTitle", typeof(string));
                    dt.Columns.Add("ttlstr", typeof(string));
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        int CustID = (int)dt.Rows[i]["CustID"];
                        C1Customers c1cst = C1Customers_Provider.GetC1CustomersByID(CustID);
                        // Each CustID must resolve to a customer with a non-null title, because
                        // the title is read and measured directly.
                        string title = c1cst.CustTitle;
                        if (title.Length > 20)
                        {
                            title = title.Remove(20, title.Length - 20);
                        }
                        dt.Rows[i]["CstTitle"] = title;
                    }
                }
            }
            chartMenu1.DataSource = dt;
        }

        /// <summary>
        /// Same labeling as LoadChartMenu1, applied to the provider's no-argument first-load chart
        /// query.
        /// </summary>
        private void LoadChartMenu1Fisrt()
        {
            DataTable dt = C1Sales_Provider.GetC1SalesReportChartMenu1First();
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    dt.Columns.Add("CstTitle", typeof(string));
                    dt.Columns.Add("ttlstr", typeof(string));
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        int CustID = (int)dt.Rows[i]["CustID"];
                        C1Customers c1cst = C1Customers_Provider.GetC1CustomersByID(CustID);
                        string title = c1cst.CustTitle;
                        if (title.Length > 20)
                        {
                            title = title.Remove(20, title.Length - 20);
                        }
                        dt.Rows[i]["CstTitle"] = title;
                    }
                }
            }
            chartMenu1.DataSource = dt;
        }

        /// <summary>
        /// Passes the tab 2 grid's current table, as sorted and trimmed, to WaitWindowExcel with
        /// the key reportprdct and blocks until that window closes.
        /// </summary>
        private void m2btnReport_Click(object sender, RoutedEventArgs e)
        {
            DataTable dt = (DataTable)gcMenu2.ItemsSource;

            WaitWindowExcel w = new WaitWindowExcel(dt, "reportprdct");
            w.ShowDialog();
        }

        /// <summary>
        /// The chart and the grid each run their own query for the same range.
        /// </summary>
        private void m2btnchartsearch_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            LoadChartMenu2();
            LoadProducts();
        }

        /// <summary>
        /// Saves the focused product's ID as EditRow and the date range as begin and end joined by
        /// '-'. With empty pickers SearchWord becomes 01.01.1900- followed by today's date. Nothing
        /// is saved without a C1UserData record.
        /// </summary>
        private void btnm2Detail_Click(object sender, RoutedEventArgs e)
        {
            int PrdctID = (int)gcMenu2.GetFocusedRowCellValue("ID");

            C1UserData c1UsrData = C1UserData_Provider.GetC1UserData();
            if (c1UsrData != null)
            {
                c1UsrData.EditRow = PrdctID;

                //Search data
                string _begin = "";
                string _end = "";
                if (m2debegin.Text == "" && m2deend.Text == "")
                {
                    _begin = "01.01.1900";
                    _end = DateTime.Now.ToString("dd.MM.yyyy");
                }
                else
                {
                    _begin = m2debegin.DateTime.ToString("dd.MM.yyyy");
                    _end = m2deend.DateTime.ToString("dd.MM.yyyy");
                }
                c1UsrData.SearchWord = _begin + "-" + _end;



                C1UserData_Provider.UpdateC1UserData(c1UsrData);
            }
        }

        /// <summary>
        /// Builds the first tab 2 chart: product names cut to 10 characters, rows sorted by pcnt in
        /// descending order, and only the top 10 kept. A null query result clears the chart.
        /// </summary>
        private void LoadChartMenu2First()
        {
            DataTable dt = C1Sales_Provider.GetC1SalesReportChartMenu2();
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    dt.Columns.Add("PrdctName", typeof(string));
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        int SlsPrdctPID = (int)dt.Rows[i]["SlsPrdctPID"];
                        C1Products c1productlist = C1Products_Provider.GetC1ProductsByID(SlsPrdctPID);
                        string prdcrt = c1productlist.PrdctName;
                        if (prdcrt.Length > 10)
                        {
                            prdcrt = prdcrt.Remove(10, prdcrt.Length - 10);
                        }
                        dt.Rows[i]["PrdctName"] = prdcrt;
                    }
                }
            }

            if (dt == null)
            {
                chartMenu2.DataSource = null;
                return;
            }
            var dv = dt.DefaultView;
            dv.Sort = "pcnt desc";
            var sortdt = dv.Table.Clone();
            sortdt = dv.ToTable();

            // Repeatedly deleting index 10 of the sorted table keeps the ten largest pcnt rows.
            while (sortdt.Rows.Count > 10)
            {
                sortdt.Rows.Remove(sortdt.Rows[10]);
            }

            chartMenu2.DataSource = sortdt;
        }

        /// <summary>
        /// Same as LoadChartMenu2First but for the picked date range and without the ten-row limit,
        /// so every product in the range is charted.
        /// </summary>
        private void LoadChartMenu2()
        {
            //Search data
            string _begin = "";
            string _end = "";
            if (m2debegin.Text == "" && m2deend.Text == "")
            {
                _begin = "01.01.1900";
                _end = DateTime.Now.ToString("dd.MM.yyyy");
            }
            else
            {
                _begin = m2debegin.DateTime.ToString("dd.MM.yyyy");
                _end = m2deend.DateTime.ToString("dd.MM.yyyy");
            }


            DataTable dt = C1Sales_Provider.GetC1SalesReportChartMenu2(_begin, _end);
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    dt.Columns.Add("PrdctName", typeof(string));
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        int SlsPrdctPID = (int)dt.Rows[i]["SlsPrdctPID"];
                        C1Products c1productlist = C1Products_Provider.GetC1ProductsByID(SlsPrdctPID);
                        string prdcrt = c1productlist.PrdctName;
                        if (prdcrt.Length > 10)
                        {
                            prdcrt = prdcrt.Remove(10, prdcrt.Length - 10);
                        }
                        dt.Rows[i]["PrdctName"] = prdcrt;
                    }
                }
            }

            if (dt == null)
            {
                chartMenu2.DataSource = null;
                return;
            }
            var dv = dt.DefaultView;
            dv.Sort = "pcnt desc";
            var sortdt = dv.Table.Clone();
            sortdt = dv.ToTable();

            chartMenu2.DataSource = sortdt;
        }

        /// <summary>
        /// Fills the first tab 2 grid from the same no-argument query as the first chart. It adds
        /// the product fields, including ID, which btnm2Detail_Click later reads. It sorts by pcnt
        /// in descending order and keeps at most 20 rows. Names in the grid are also cut to 10
        /// characters.
        /// </summary>
        private void LoadProductsTop20()
        {
            DataTable dt = C1Sales_Provider.GetC1SalesReportChartMenu2();
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    dt.Columns.Add("PrdctName", typeof(string));
                    dt.Columns.Add("PrdctCode", typeof(string));
                    dt.Columns.Add("PrdctAmount", typeof(decimal));
                    dt.Columns.Add("PrdctStock", typeof(int));
                    dt.Columns.Add("ID", typeof(int));
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        int SlsPrdctPID = (int)dt.Rows[i]["SlsPrdctPID"];
                        // Each SlsPrdctPID must resolve to a product, because its fields are read
                        // without a check.
                        C1Products c1productlist = C1Products_Provider.GetC1ProductsByID(SlsPrdctPID);
                        string prdcrt = c1productlist.PrdctName;
                        if (prdcrt.Length > 10)
                        {
                            prdcrt = prdcrt.Remove(10, prdcrt.Length - 10);
                        }
                        dt.Rows[i]["PrdctName"] = prdcrt;
                        dt.Rows[i]["PrdctCode"] = c1productlist.PrdctCode;
                        dt.Rows[i]["PrdctAmount"] = c1productlist.PrdctAmount;
                        dt.Rows[i]["PrdctStock"] = c1productlist.PrdctStock;
                        dt.Rows[i]["ID"] = c1productlist.ID;
                    }
                }
            }


            if (dt == null)
            {
                gcMenu2.ItemsSource = null;
                return;
            }
            var dv = dt.DefaultView;
            dv.Sort = "pcnt desc";
            var sortdt = dv.Table.Clone();
            sortdt = dv.ToTable();

            while (sortdt.Rows.Count > 20)
            {
                sortdt.Rows.Remove(sortdt.Rows[20]);
            }

            gcMenu2.ItemsSource = sortdt;
        }

        /// <summary>
        /// Same as LoadProductsTop20 but for the picked date range, and every row is kept.
        /// </summary>
        private void LoadProducts()
        {
            //Search data
            string _begin = "";
            string _end = "";
            if (m2debegin.Text == "" && m2deend.Text == "")
            {
                _begin = "01.01.1900";
                _end = DateTime.Now.ToString("dd.MM.yyyy");
            }
            else
            {
                _begin = m2debegin.DateTime.ToString("dd.MM.yyyy");
                _end = m2deend.DateTime.ToString("dd.MM.yyyy");
            }


            DataTable dt = C1Sales_Provider.GetC1SalesReportChartMenu2(_begin, _end);
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    dt.Columns.Add("PrdctName", typeof(string));
                    dt.Columns.Add("PrdctCode", typeof(string));
                    dt.Columns.Add("PrdctAmount", typeof(decimal));
                    dt.Columns.Add("PrdctStock", typeof(int));
                    dt.Columns.Add("ID", typeof(int));
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        int SlsPrdctPID = (int)dt.Rows[i]["SlsPrdctPID"];
                        C1Products c1productlist = C1Products_Provider.GetC1ProductsByID(SlsPrdctPID);
                        string prdcrt = c1productlist.PrdctName;
                        if (prdcrt.Length > 10)
                        {
                            prdcrt = prdcrt.Remove(10, prdcrt.Length - 10);
                        }
                        dt.Rows[i]["PrdctName"] = prdcrt;
                        dt.Rows[i]["PrdctCode"] = c1productlist.PrdctCode;
                        dt.Rows[i]["PrdctAmount"] = c1productlist.PrdctAmount;
                        dt.Rows[i]["PrdctStock"] = c1productlist.PrdctStock;
                        dt.Rows[i]["ID"] = c1productlist.ID;
                    }
                }
            }



            if (dt == null)
            {
                gcMenu2.ItemsSource = null;
                return;
            }
            var dv = dt.DefaultView;
            dv.Sort = "pcnt desc";
            var sortdt = dv.Table.Clone();
            sortdt = dv.ToTable();


            gcMenu2.ItemsSource = sortdt;
        }

        private void m3btnReport_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Reloads everything on tab 3 that depends on dates; txtState keeps the all-time total
        /// from load time.
        /// </summary>
        private void m3btnchartsearch_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            LoadChartInc();
            LoadChartEx();
            LoadChartMenu3();
            LoadGainState();
        }

        /// <summary>
        /// Merges the income and expense rows into one table, sorts it by ttl in descending order
        /// and charts the six largest. With 4 income and 5 expense rows, 9 rows are merged and 3
        /// dropped. If the income query returns null, the expense table is used alone, and if that
        /// is also null the chart is cleared.
        /// </summary>
        private void LoadChartMenu3()
        {
            string _begin = "";
            string _end = "";
            if (m3debegin.Text == "" && m3deend.Text == "")
            {
                _begin = "01.01.1900";
                _end = DateTime.Now.ToString("dd.MM.yyyy");
            }
            else
            {
                _begin = m3debegin.DateTime.ToString("dd.MM.yyyy");
                _end = m3deend.DateTime.ToString("dd.MM.yyyy");
            }


            DataTable dt1 = C1Cashiering_Provider.GetChartInc(_begin, _end);
            DataTable dt2 = C1Cashiering_Provider.GetChartEx(_begin, _end);
            if (dt1 == null)
            {
                dt1 = dt2;
            }
            else
            {
                dt1.Merge(dt2);
            }
            if (dt1 == null)
            {
                chartMenu3.DataSource = null;
                return;
            }

            var dv = dt1.DefaultView;
            dv.Sort = "ttl desc";
            var sortdt = dv.Table.Clone();
            sortdt = dv.ToTable();

            while (sortdt.Rows.Count > 6)
            {
                sortdt.Rows.Remove(sortdt.Rows[6]);
            }

            chartMenu3.DataSource = sortdt;
        }

        /// <summary>
        /// Charts income rows for the range. CustID is taken as the text between the first and
        /// second '-' of CashExpType, so every value needs at least one '-'. For a value like
        /// A-12-x, CustID becomes 12, stored as text. The label column holds the whole value cut to
        /// 15 characters.
        /// </summary>
        private void LoadChartInc()
        {
            string _begin = "";
            string _end = "";
            if (m3debegin.Text == "" && m3deend.Text == "")
            {
                _begin = "01.01.1900";
                _end = DateTime.Now.ToString("dd.MM.yyyy");
            }
            else
            {
                _begin = m3debegin.DateTime.ToString("dd.MM.yyyy");
                _end = m3deend.DateTime.ToString("dd.MM.yyyy");
            }


            DataTable dt = C1Cashiering_Provider.GetChartInc(_begin, _end);
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    dt.Columns.Add("CustID", typeof(string));
                    dt.Columns.Add("CshExpType", typeof(string));
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        string data = dt.Rows[i]["CashExpType"].ToString();
                        string[] t = data.Split('-');
                        dt.Rows[i]["CustID"] = t[1];

                        if (data.Length > 15)
                        {
                            data = data.Remove(15, data.Length - 15);
                        }
                        dt.Rows[i]["CshExpType"] = data;
                    }
                }
            }
            chartMenu3inc.DataSource = dt;
        }

        /// <summary>
        /// Same derivation as LoadChartInc, applied to the expense query and bound to chartMenu3ex.
        /// </summary>
        private void LoadChartEx()
        {
            string _begin = "";
            string _end = "";
            if (m3debegin.Text == "" && m3deend.Text == "")
            {
                _begin = "01.01.1900";
                _end = DateTime.Now.ToString("dd.MM.yyyy");
            }
            else
            {
                _begin = m3debegin.DateTime.ToString("dd.MM.yyyy");
                _end = m3deend.DateTime.ToString("dd.MM.yyyy");
            }


            DataTable dt = C1Cashiering_Provider.GetChartEx(_begin, _end);
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    dt.Columns.Add("CustID", typeof(string));
                    dt.Columns.Add("CshExpType", typeof(string));
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        string data = dt.Rows[i]["CashExpType"].ToString();
                        string[] t = data.Split('-');
                        dt.Rows[i]["CustID"] = t[1];

                        if (data.Length > 15)
                        {
                            data = data.Remove(15, data.Length - 15);
                        }
                        dt.Rows[i]["CshExpType"] = data;
                    }
                }
            }
            chartMenu3ex.DataSource = dt;
        }

        /// <summary>
        /// Sums the gain of every sale in the range. For each sale it loads the customer's discount
        /// and, for each product line, subtracts that percentage from the unit gain and multiplies
        /// by the count. A gain of 50 with a 10 percent discount gives 45 per unit, so 3 units add
        /// 135. Sales whose customer is not found add nothing. The total is shown with
        /// decimal.ToString in the current culture.
        /// </summary>
        private void LoadGainState()
        {
            string _begin = "";
            string _end = "";
            if (m3debegin.Text == "" && m3deend.Text == "")
            {
                _begin = "01.01.1900";
                _end = DateTime.Now.ToString("dd.MM.yyyy");
            }
            else
            {
                _begin = m3debegin.DateTime.ToString("dd.MM.yyyy");
                _end = m3deend.DateTime.ToString("dd.MM.yyyy");
            }

            DataTable dt = C1Sales_Provider.GetC1SalesIDandCustIDBySlsDate(_begin, _end);
            decimal total = 0;
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    for (int k = 0; k < dt.Rows.Count; k++)
                    {
                        int custid = (int)dt.Rows[k]["CustID"];
                        int slsid = (int)dt.Rows[k]["ID"];

                        var c1customerslist = C1Customers_Provider.GetC1CustomersByID(custid);
                        if (c1customerslist != null)
                        {
                            // The discount is converted to a whole number and used as a percentage
                            // of each unit's gain.
                            int discount = Convert.ToInt32(c1customerslist.CustDiscount);
                            var c1slsprdctlist = C1SalesProductsRelation_Provider.GetC1SalesProductsRelationBySlsPrdctSIDReportMenu3(slsid);
                            foreach (DataRow item in c1slsprdctlist.Rows)
                            {
                                int pcount = (int)item["SlsPrdctPCount"];
                                decimal gainbuy = (decimal)item["PrdctGainAmount"];
                                decimal disc = (gainbuy * discount) / 100;
                                decimal unitgain = gainbuy - disc;
                                decimal gainpart = unitgain * pcount;
                                total = total + gainpart;
                            }
                        }
                    }
                }
            }

            txtStateDate.Text = total.ToString();
        }

        /// <summary>
        /// Same gain formula as LoadGainState, over every sale from 01.01.1900 to today, ignoring
        /// the pickers; the result goes to txtState.
        /// </summary>
        private void LoadGainStateAll()
        {
            string _begin = "";
            string _end = "";

            _begin = "01.01.1900";
            _end = DateTime.Now.ToString("dd.MM.yyyy");

            DataTable dt = C1Sales_Provider.GetC1SalesIDandCustIDBySlsDate(_begin, _end);
            decimal total = 0;
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    for (int k = 0; k < dt.Rows.Count; k++)
                    {
                        int custid = (int)dt.Rows[k]["CustID"];
                        int slsid = (int)dt.Rows[k]["ID"];

                        var c1customerslist = C1Customers_Provider.GetC1CustomersByID(custid);
                        if (c1customerslist != null)
                        {
                            int discount = Convert.ToInt32(c1customerslist.CustDiscount);
                            var c1slsprdctlist = C1SalesProductsRelation_Provider.GetC1SalesProductsRelationBySlsPrdctSIDReportMenu3(slsid);
                            foreach (DataRow item in c1slsprdctlist.Rows)
                            {
                                int pcount = (int)item["SlsPrdctPCount"];
                                decimal gainbuy = (decimal)item["PrdctGainAmount"];
                                decimal disc = (gainbuy * discount) / 100;
                                decimal unitgain = gainbuy - disc;
                                decimal gainpart = unitgain * pcount;
                                total = total + gainpart;
                            }
                        }
                    }
                }
            }

            txtState.Text = total.ToString();
        }
    }
}
