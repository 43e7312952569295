/*
 * Shows a wait window that turns a DataTable into an Excel report and offers it for saving. The
 * constructor stores the table and a report-type string in fields. Window_Loaded starts a
 * one-second DispatcherTimer, and its first tick stops the timer, picks one CreateExcel method by
 * the type string, then closes the window. Each CreateExcel method copies a template workbook from
 * the Excel folder under the startup path into Excel\Copy, fills it row by row through Excel
 * interop, saves it, quits Excel and asks the user where to put a copy. The Load methods build
 * three-column tables of income or expense types from a three-level type tree, and they overwrite
 * the same dt field the exports read.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.IO;
using System.Threading;
using System.Windows.Threading;
using AccountingProject.Facade;
using AccountingProject.Entity;
using System.Data;
using System.Globalization;

namespace AccountingProject.View
{
    /// <summary>
    /// System.Windows.Window sınıfından kalıtım alıyoruz. Yeni bir splash screen olduğundan.
    /// </summary>
    public partial class WaitWindowExcel : Window
    {
        /// <summary>
        /// Table handed in by the caller; the tick handler passes it to the chosen export. The Load
        /// methods also replace it with a table they build.
        /// </summary>
        DataTable dt = null;
        /// <summary>
        /// Picks the export in the tick handler. It must equal one of the exact, case-sensitive
        /// strings tested there; any other value exports nothing and the window just closes.
        /// </summary>
        string excltype = "";

        /// <summary>
        /// DispatcherTimer oluşturuyoruz. başlangıçta boş 
        /// bkz: http://msdn.microsoft.com/en-en/library/system.windows.threading.dispatchertimer(v=vs.110).aspx 
        /// </summary>
        DispatcherTimer dispatcherTimer = new DispatcherTimer();

        /// <summary>
        /// Sınıfa ilk girişte çalışacak.
        /// </summary>
        public WaitWindowExcel(DataTable dtt, string exceltype)
        {
            InitializeComponent();
            // Only stores the arguments; no export starts until the window's Loaded event starts
            // the timer.
            dt = dtt;
            excltype = exceltype;
        }

        /// <summary>
        /// Appşın başlaması burada sağlanıyor. 
        /// Dispatcher özelliği bize , messsagequeue olarak bilinen ,senkron olarak çalışan thread ler için gerekli görevleri mesaj olarak sıraya alıyor. 
        /// O zaman uı dan tetiklenen işler daha kolay tamamlanıyor.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //ticktan hemen sonra , buradan ilk mesaj yollanacak,
            dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            // With a one-second interval, the first tick, and so the export, comes about a second
            // after the window has loaded. This lets the window appear before the export blocks
            // the UI thread.
            dispatcherTimer.Interval = new TimeSpan(0, 0, 1);
            dispatcherTimer.Start();
            // bu mesaj tick ile dispatchertimer_tick metoduna yollanıyor.
        }

        /// <summary>
        /// Bu metot ticktan sonra çalışır.
        /// </summary>
        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            // dispatcher tick kapayın ve bunun için gerekli bütün kodlar burada çalışacak.
            dispatcherTimer.Stop();
            // The timer was stopped just above, so this chain runs once per window. String == is
            // ordinal and case-sensitive, so "Sales" would match nothing.
            if (excltype == "sales")
            {
                CreateExcelSales(dt);
            }
            else if (excltype == "cash")
            {
                CreateExcelCash(dt);
            }
            else if (excltype == "accstate")
            {
                CreateExcelAccState(dt);
            }
            else if (excltype == "exinctype")
            {
                CreateExcelExInc(dt);
            }
            else if (excltype == "chqvch")
            {
                CreateExcelChequeVoucher(dt);
            }
            else if (excltype == "reportprdct")
            {
                CreateExcelReportPrdct(dt);
            }
            //---
            Thread.Sleep(200);
            // The window closes after whichever export returns. The bool results are not checked,
            // so a cancelled save dialog closes it the same way. If an export throws, the
            // exception leaves the handler before this line is reached.
            Close();
        }

        /// <summary>
        /// Writes seven sales columns per row into a copy of ReportSales.xlsx, then copies the
        /// result to a path the user picks. It returns true only when the dialog is confirmed and
        /// that copy completes. dt must not be null, and it must have every column read below, or
        /// DataRow indexing throws.
        /// </summary>
        private bool CreateExcelSales(DataTable dt)
        {
            bool result = false;
            string pathSrc = "";
            string pathDest = "";
            // The paths are built from the running executable's folder, whatever the working
            // directory. The template must sit in Excel, and the filled copy goes to Excel\Copy.
            pathSrc = Path.Combine(System.Windows.Forms.Application.StartupPath, "Excel\\ReportSales.xlsx");
            pathDest = Path.Combine(System.Windows.Forms.Application.StartupPath, "Excel\\Copy\\ReportSales.xlsx");
            // File.Copy without an overwrite flag throws if the target exists, so the copy from
            // the last run is deleted first. The Excel\Copy folder itself must already exist, or
            // the copy throws.
            if (File.Exists(pathDest))
            {
                File.Delete(pathDest);
            }
            // The template is only read. Only this copy is filled and saved, so each export starts
            // from the unchanged template.
            File.Copy(pathSrc, pathDest);

            CultureInfo ci = new CultureInfo("en-US");
            // Sets the culture of the current UI thread, and it stays en-US after this method
            // returns. This affects later number and date formatting on that thread, including the
            // Load methods' ToString calls.
            System.Threading.Thread.CurrentThread.CurrentCulture = ci;
            // Creates a new COM instance for the class with this GUID and casts it to the Excel
            // interop Application. It runs hidden and is ended by Quit once the workbook is saved.
            Microsoft.Office.Interop.Excel.Application excelApp = (Microsoft.Office.Interop.Excel.Application)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("00024500-0000-0000-C000-000000000046")));
            excelApp.Visible = false;
            // Every optional Open parameter is passed as Missing.Value, so Excel uses its
            // defaults. The workbook opened is the fresh copy at pathDest.
            Microsoft.Office.Interop.Excel.Workbook excelWB = excelApp.Workbooks.Open(pathDest, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
            //---
            Microsoft.Office.Interop.Excel.Worksheet MySheet;
            // Rows go to whichever sheet is active when the copy opens, which is the sheet the
            // template was saved with as active.
            MySheet = (Microsoft.Office.Interop.Excel.Worksheet)excelApp.ActiveWorkbook.ActiveSheet;
            //---
            int rowIndex = 2;
            // Table row i lands on sheet row i + 2, leaving row 1 of the copy untouched; for 3
            // table rows, sheet rows 2 to 4 are written. An empty table writes nothing but still
            // saves the copy and offers it.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow myRow;
                myRow = dt.Rows[i];
                //---
                MySheet.Cells[rowIndex, 1] = myRow["CustCode"];
                MySheet.Cells[rowIndex, 2] = myRow["CustTitle"];
                MySheet.Cells[rowIndex, 3] = myRow["SlsInvoiceNo"];
                MySheet.Cells[rowIndex, 4] = myRow["SlsPayMethod"];
                MySheet.Cells[rowIndex, 5] = myRow["SlsIncType"];
                MySheet.Cells[rowIndex, 6] = myRow["SlsDate"];
                MySheet.Cells[rowIndex, 7] = myRow["SlsTTLGeneralAmount"];
                rowIndex++;
            }
            // Close(true) saves the filled copy in place at pathDest. Quit then ends the hidden
            // Excel before the dialog appears.
            excelWB.Close(true);//Save File
            excelApp.Quit();
            //---
            //---
            Microsoft.Win32.SaveFileDialog sfdFile = new Microsoft.Win32.SaveFileDialog();
            //---
            sfdFile.Filter = "Excel Dosyası|*.xlsx";
            //---
            if (sfdFile.ShowDialog() == true)
            {
                // ShowDialog returns a nullable bool, so only an explicit true counts. On cancel,
                // result stays false and the filled copy stays at pathDest until the next export
                // of this report deletes it.
                string sfdFileName = sfdFile.FileName;
                if (File.Exists(sfdFileName))
                {
                    // Deleted first because File.Copy here does not overwrite. The dialog has by
                    // then let the user confirm the replacement.
                    File.Delete(sfdFileName);
                }
                File.Copy(pathDest, sfdFileName);
                //---
                result = true;
            }
            //---
            return result;
        }

        /// <summary>
        /// Fills ReportExInc.xlsx with the expense types, then the income types, one row each
        /// (kind, name, detail), following the same copy, fill, save and ask steps as the sales
        /// export. The report page hands in no table, so the types are read here. Returns false
        /// when the dialog is cancelled.
        /// </summary>
        private bool CreateExcelExInc(DataTable dt)
        {
            bool result = false;
            string pathSrc = Path.Combine(System.Windows.Forms.Application.StartupPath, "Excel\\ReportExInc.xlsx");
            string pathDest = Path.Combine(System.Windows.Forms.Application.StartupPath, "Excel\\Copy\\ReportExInc.xlsx");
            if (File.Exists(pathDest))
            {
                File.Delete(pathDest);
            }
            File.Copy(pathSrc, pathDest);

            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            Microsoft.Office.Interop.Excel.Application excelApp = (Microsoft.Office.Interop.Excel.Application)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("00024500-0000-0000-C000-000000000046")));
            excelApp.Visible = false;
            Microsoft.Office.Interop.Excel.Workbook excelWB = excelApp.Workbooks.Open(pathDest, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
            Microsoft.Office.Interop.Excel.Worksheet MySheet = (Microsoft.Office.Interop.Excel.Worksheet)excelApp.ActiveWorkbook.ActiveSheet;
            int rowIndex = 2;
            // When dt is given, its rows are written as expense rows and must carry ExName and
            // ExDetail columns. When dt is null, the provider's full expense type table is read
            // instead.
            foreach (DataRow myRow in (dt ?? C1ExpenseType_Provider.GetAllC1ExpenseType()).Rows)
            {
                // Column 1 holds a fixed Turkish label for expense rows; the income rows below get
                // the income label instead.
                MySheet.Cells[rowIndex, 1] = "Gider";
                MySheet.Cells[rowIndex, 2] = myRow["ExName"];
                MySheet.Cells[rowIndex, 3] = myRow["ExDetail"];
                rowIndex++;
            }
            // Income rows follow only when the expense rows came from the provider; a caller's
            // table is written alone. rowIndex carries on from the last expense row, so with 4
            // expense types the first income row is sheet row 6.
            if (dt == null)
            {
                foreach (DataRow myRow in C1IncomeType_Provider.GetAllC1IncomeType().Rows)
                {
                    MySheet.Cells[rowIndex, 1] = "Gelir";
                    MySheet.Cells[rowIndex, 2] = myRow["IncName"];
                    MySheet.Cells[rowIndex, 3] = myRow["IncDetail"];
                    rowIndex++;
                }
            }
            // Saves the copy and ends Excel before asking for a target, as the sales export does.
            excelWB.Close(true);
            excelApp.Quit();

            Microsoft.Win32.SaveFileDialog sfdFile = new Microsoft.Win32.SaveFileDialog();
            sfdFile.Filter = "Excel Dosyası|*.xlsx";
            if (sfdFile.ShowDialog() == true)
            {
                if (File.Exists(sfdFile.FileName))
                {
                    File.Delete(sfdFile.FileName);
                }
                File.Copy(pathDest, sfdFile.FileName);
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Follows the same copy, fill, save and ask steps as the sales export, with seven
        /// cashiering columns (A to G) read from dt, which must not be null.
        /// </summary>
        private bool CreateExcelCash(DataTable dt)
        {
            bool result = false;
            //---
            string pathSrc = "";
            string pathDest = "";
            pathSrc = Path.Combine(System.Windows.Forms.Application.StartupPath, "Excel\\ReportCashiering.xlsx");
            pathDest = Path.Combine(System.Windows.Forms.Application.StartupPath, "Excel\\Copy\\ReportCashiering.xlsx");
            if (File.Exists(pathDest))
            {
                File.Delete(pathDest);
            }
            File.Copy(pathSrc, pathDest);

            CultureInfo ci = new CultureInfo("en-US");
            System.Threading.Thread.CurrentThread.CurrentCulture = ci;
            Microsoft.Office.Interop.Excel.Application excelApp = (Microsoft.Office.Interop.Excel.Application)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("00024500-0000-0000-C000-000000000046")));
            excelApp.Visible = false;
            Microsoft.Office.Interop.Excel.Workbook excelWB = excelApp.Workbooks.Open(pathDest, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
            //---
            Microsoft.Office.Interop.Excel.Worksheet MySheet;
            MySheet = (Microsoft.Office.Interop.Excel.Worksheet)excelApp.ActiveWorkbook.ActiveSheet;
            //---
            int rowIndex = 2;
            // The first table row goes to sheet row 2, so for a table of n rows the last written
            // sheet row is n + 1.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow myRow;
                myRow = dt.Rows[i];
                //---
                MySheet.Cells[rowIndex, 1] = myRow["CashCstCode"];
                MySheet.Cells[rowIndex, 2] = myRow["CashCstName"];
                MySheet.Cells[rowIndex, 3] = myRow["CashInvoiceNo"];
                MySheet.Cells[rowIndex, 4] = myRow["CashExpType"];
                MySheet.Cells[rowIndex, 5] = myRow["CashInvoiceDate"];
                MySheet.Cells[rowIndex, 6] = myRow["CashAmount"];
                MySheet.Cells[rowIndex, 7] = myRow["CashDetails"];
                rowIndex++;
            }
            excelWB.Close(true);//Save File
            excelApp.Quit();
            //---
            //---
            Microsoft.Win32.SaveFileDialog sfdFile = new Microsoft.Win32.SaveFileDialog();
            //---
            sfdFile.Filter = "Excel Dosyası|*.xlsx";
            //---
            if (sfdFile.ShowDialog() == true)
            {
                string sfdFileName = sfdFile.FileName;
                if (File.Exists(sfdFileName))
                {
                    File.Delete(sfdFileName);
                }
                File.Copy(pathDest, sfdFileName);
                //---
                result = true;
            }
            //---
            return result;
        }

        /// <summary>
        /// Writes nine columns per row. The first two come from a per-row customer lookup rather
        /// than straight from dt; the rest are read from dt.
        /// </summary>
        private bool CreateExcelAccState(DataTable dt)
        {
            bool result = false;
            //---
            string pathSrc = "";
            string pathDest = "";
            pathSrc = Path.Combine(System.Windows.Forms.Application.StartupPath, "Excel\\ReportAccState.xlsx");
            pathDest = Path.Combine(System.Windows.Forms.Application.StartupPath, "Excel\\Copy\\ReportAccState.xlsx");
            if (File.Exists(pathDest))
            {
                File.Delete(pathDest);
            }
            File.Copy(pathSrc, pathDest);

            CultureInfo ci = new CultureInfo("en-US");
            System.Threading.Thread.CurrentThread.CurrentCulture = ci;
            Microsoft.Office.Interop.Excel.Application excelApp = (Microsoft.Office.Interop.Excel.Application)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("00024500-0000-0000-C000-000000000046")));
            excelApp.Visible = false;
            Microsoft.Office.Interop.Excel.Workbook excelWB = excelApp.Workbooks.Open(pathDest, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
            //---
            Microsoft.Office.Interop.Excel.Worksheet MySheet;
            MySheet = (Microsoft.Office.Interop.Excel.Worksheet)excelApp.ActiveWorkbook.ActiveSheet;
            //---
            int rowIndex = 2;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow myRow;
                myRow = dt.Rows[i];
                //---
                int accCustID = (int)myRow["AccCustID"];
                // The unboxing cast above needs the column to hold an int; a DBNull or another
                // numeric type throws InvalidCastException and stops the export. Each row makes
                // its own lookup, so n rows mean n customer lookups.
                C1Customers c1Customers = C1Customers_Provider.GetC1CustomersByID(accCustID);
                //---
                if (c1Customers != null)
                {
                    MySheet.Cells[rowIndex, 1] = c1Customers.CustCode;
                    MySheet.Cells[rowIndex, 2] = c1Customers.CustTitle;
                }
                else
                {
                    // When no customer is found, the code column gets the text "0" and the title
                    // an empty string. The row is still written, so the later columns keep their
                    // places.
                    MySheet.Cells[rowIndex, 1] = "0";
                    MySheet.Cells[rowIndex, 2] = "";
                }
                // Columns 3 to 9 (C to I) come straight from dt and are written for every row,
                // whether or not the customer was found.
                MySheet.Cells[rowIndex, 3] = myRow["AccRecDate"];
                MySheet.Cells[rowIndex, 4] = myRow["AccPaymentPeriod"];
                MySheet.Cells[rowIndex, 5] = myRow["AccSttExIncType"];
                MySheet.Cells[rowIndex, 6] = myRow["AccPaymentDate"];
                MySheet.Cells[rowIndex, 7] = myRow["AccAmount"];
                MySheet.Cells[rowIndex, 8] = myRow["AccBalanceAmount"];
                MySheet.Cells[rowIndex, 9] = myRow["AccPaymentNote"];
                rowIndex++;
            }
            excelWB.Close(true);//Save File
            excelApp.Quit();
            //---
            //---
            Microsoft.Win32.SaveFileDialog sfdFile = new Microsoft.Win32.SaveFileDialog();
            //---
            sfdFile.Filter = "Excel Dosyası|*.xlsx";
            //---
            if (sfdFile.ShowDialog() == true)
            {
                string sfdFileName = sfdFile.FileName;
                if (File.Exists(sfdFileName))
                {
                    File.Delete(sfdFileName);
                }
                File.Copy(pathDest, sfdFileName);
                //---
                result = true;
            }
            //---
            return result;
        }

        /// <summary>
        /// Writes six columns per row. Column 6 is not copied from dt but turned into a paid or
        /// unpaid label.
        /// </summary>
        private bool CreateExcelChequeVoucher(DataTable dt)
        {
            bool result = false;
            //---
            string pathSrc = "";
            string pathDest = "";
            pathSrc = Path.Combine(System.Windows.Forms.Application.StartupPath, "Excel\\ReportChequeVoucher.xlsx");
            pathDest = Path.Combine(System.Windows.Forms.Application.StartupPath, "Excel\\Copy\\ReportChequeVoucher.xlsx");
            if (File.Exists(pathDest))
            {
                File.Delete(pathDest);
            }
            File.Copy(pathSrc, pathDest);

            CultureInfo ci = new CultureInfo("en-US");
            System.Threading.Thread.CurrentThread.CurrentCulture = ci;
            Microsoft.Office.Interop.Excel.Application excelApp = (Microsoft.Office.Interop.Excel.Application)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("00024500-0000-0000-C000-000000000046")));
            excelApp.Visible = false;
            Microsoft.Office.Interop.Excel.Workbook excelWB = excelApp.Workbooks.Open(pathDest, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
            //---
            Microsoft.Office.Interop.Excel.Worksheet MySheet;
            MySheet = (Microsoft.Office.Interop.Excel.Worksheet)excelApp.ActiveWorkbook.ActiveSheet;
            //---
            int rowIndex = 2;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow myRow;
                myRow = dt.Rows[i];
                //---
                MySheet.Cells[rowIndex, 1] = myRow["CVType"];
                MySheet.Cells[rowIndex, 2] = myRow["CVNo"];
                MySheet.Cells[rowIndex, 3] = myRow["CVVadeTarih"];
                MySheet.Cells[rowIndex, 4] = myRow["CVAmount"];
                MySheet.Cells[rowIndex, 5] = myRow["CVVerilisTarih"];
                // Only the exact text "1" counts as paid. An int 1 gives "1", while 0, a DBNull
                // (empty text) or any other value gets the unpaid label.
                string cvIsPayed = myRow["CVIsPayed"].ToString();
                if (cvIsPayed == "1")
                {
                    MySheet.Cells[rowIndex, 6] = "Ödendi";
                }
                else
                {
                    MySheet.Cells[rowIndex, 6] = "Ödenmedi";
                }
                rowIndex++;
            }
            excelWB.Close(true);//Save File
            excelApp.Quit();
            //---
            //---
            Microsoft.Win32.SaveFileDialog sfdFile = new Microsoft.Win32.SaveFileDialog();
            //---
            sfdFile.Filter = "Excel Dosyası|*.xlsx";
            //---
            if (sfdFile.ShowDialog() == true)
            {
                string sfdFileName = sfdFile.FileName;
                if (File.Exists(sfdFileName))
                {
                    File.Delete(sfdFileName);
                }
                File.Copy(pathDest, sfdFileName);
                //---
                result = true;
            }
            //---
            return result;
        }

        /// <summary>
        /// Writes five product columns per row, with the pcnt column copied as is into column 3. It
        /// follows the same steps as the sales export.
        /// </summary>
        private bool CreateExcelReportPrdct(DataTable dt)
        {
            bool result = false;
            //---
            string pathSrc = "";
            string pathDest = "";
            pathSrc = Path.Combine(System.Windows.Forms.Application.StartupPath, "Excel\\ReportPrdct.xlsx");
            pathDest = Path.Combine(System.Windows.Forms.Application.StartupPath, "Excel\\Copy\\ReportPrdct.xlsx");
            if (File.Exists(pathDest))
            {
                File.Delete(pathDest);
            }
            File.Copy(pathSrc, pathDest);

            CultureInfo ci = new CultureInfo("en-US");
            System.Threading.Thread.CurrentThread.CurrentCulture = ci;
            Microsoft.Office.Interop.Excel.Application excelApp = (Microsoft.Office.Interop.Excel.Application)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("00024500-0000-0000-C000-000000000046")));
            excelApp.Visible = false;
            Microsoft.Office.Interop.Excel.Workbook excelWB = excelApp.Workbooks.Open(pathDest, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
            //---
            Microsoft.Office.Interop.Excel.Worksheet MySheet;
            MySheet = (Microsoft.Office.Interop.Excel.Worksheet)excelApp.ActiveWorkbook.ActiveSheet;
            //---
            int rowIndex = 2;
            // The row index starts at 2 as in the other exports; dt must not be null.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow myRow;
                myRow = dt.Rows[i];
                //---
                MySheet.Cells[rowIndex, 1] = myRow["PrdctCode"];
                MySheet.Cells[rowIndex, 2] = myRow["PrdctName"];
                MySheet.Cells[rowIndex, 3] = myRow["pcnt"];
                MySheet.Cells[rowIndex, 4] = myRow["PrdctAmount"];
                MySheet.Cells[rowIndex, 5] = myRow["PrdctStock"];
                rowIndex++;
            }
            excelWB.Close(true);//Save File
            excelApp.Quit();
            //---
            //---
            Microsoft.Win32.SaveFileDialog sfdFile = new Microsoft.Win32.SaveFileDialog();
            //---
            sfdFile.Filter = "Excel Dosyası|*.xlsx";
            //---
            if (sfdFile.ShowDialog() == true)
            {
                string sfdFileName = sfdFile.FileName;
                if (File.Exists(sfdFileName))
                {
                    File.Delete(sfdFileName);
                }
                File.Copy(pathDest, sfdFileName);
                //---
                result = true;
            }
            //---
            return result;
        }

        /// <summary>
        /// Builds a table of income types down to three levels. Each row holds the type ID, its
        /// path of names and a formatted total, and the method returns a copy sorted by that path.
        /// Totals roll up: each row shows its own sum plus those of all its sub-types that are
        /// visited.
        /// </summary>
        private DataTable LoadIncData()
        {
            // Replaces the window's dt field with a fresh empty table, so once this runs the table
            // handed to the constructor is no longer held.
            dt = CreateDTINC();
            // Top-level types are those whose upper ID is 0. Types below the third level are never
            // visited, so their sums are not counted.
            List<C1IncomeType> c1IncomeTypes_INC = C1IncomeType_Provider.GetC1IncomeTypeByIncUpperID(0);
            foreach (C1IncomeType c1IncomeType in c1IncomeTypes_INC)
            {
                // Running total of all level-two rows under this top-level type; it is added to
                // the type's own sum at the end.
                decimal cscd = 0;
                int incid = c1IncomeType.ID;
                string incName = c1IncomeType.IncName;
                // The lookup key is the name, a spaced dash and the ID, so a type named Rent with
                // ID 7 gives "Rent - 7".
                string incidCode = incName + " - " + incid;

                List<C1IncomeType> c1IncomeTypes_SUBINC = C1IncomeType_Provider.GetC1IncomeTypeByIncUpperID(c1IncomeType.ID);
                // A top-level type with no sub-types skips this block, leaving cscd at 0, so its
                // row shows only its own sum.
                if (c1IncomeTypes_SUBINC.Count > 0)
                {
                    foreach (C1IncomeType c1IncomeTypeb in c1IncomeTypes_SUBINC)
                    {
                        // A level-two type with no sub-types keeps cscdb at 0, so its row shows
                        // just its own sum.
                        decimal cscdb = 0;
                        int subincid = c1IncomeTypeb.ID;
                        string subincName = c1IncomeTypeb.IncName;
                        string subincidCode = subincName + " - " + subincid;
                        // The display path uses a spaced backslash: top-level "Rent" with sub-type
                        // "Office" gives "Rent \ Office".
                        string incidNProp = incName + " \\ " + subincName;
                        //subinc in alt turleri varmi bakıyoruz
                        List<C1IncomeType> c1IncomeTypes_SUBSUBINC = C1IncomeType_Provider.GetC1IncomeTypeByIncUpperID(c1IncomeTypeb.ID);
                        if (c1IncomeTypes_SUBSUBINC.Count > 0)
                        {
                            foreach (C1IncomeType c1IncomeTypec in c1IncomeTypes_SUBSUBINC)
                            {
                                int incidss = c1IncomeTypec.ID;
                                string incNamess = c1IncomeTypec.IncName;
                                string incidCodess = incNamess + " - " + incidss;
                                string incidNPropss = incidNProp + " \\ " + incNamess;
                                // Level-three rows carry only their own sum, since nothing below
                                // them is read.
                                decimal tp = C1Cashiering_Provider.GetC1CashieringSumCashAmount_EnterByCashExpType(incidCodess);
                                cscdb += tp;
                                //---
                                if (tp != 0)
                                {
                                    // The format follows the thread's current culture: after any
                                    // export has set en-US, 1234.5 prints as "1,234.50 ₺". Zero
                                    // skips the format and takes the fixed text, because "#,#.00"
                                    // would render 0 as ".00".
                                    dt.Rows.Add(new object[] { incidss, incidNPropss, tp.ToString("#,#.00 ₺") });
                                }
                                else
                                {
                                    dt.Rows.Add(new object[] { incidss, incidNPropss, "0,00 ₺" });
                                }
                            }
                        }
                        //----
                        decimal pb = C1Cashiering_Provider.GetC1CashieringSumCashAmount_EnterByCashExpType(subincidCode);
                        // For example, sub-types summing 10 and 5 under a level-two type whose own
                        // sum is 20 give that row 35. That 35 is also added to the top-level
                        // running total.
                        decimal pbb = pb + cscdb;
                        cscd += pbb;
                        //---
                        if (pbb != 0)
                        {
                            // The level-two row is added after its children, so rows go in
                            // children before parents. The sort at the end reorders them by path.
                            dt.Rows.Add(new object[] { subincid, incidNProp, pbb.ToString("#,#.00 ₺") });
                        }
                        else
                        {
                            dt.Rows.Add(new object[] { subincid, incidNProp, "0,00 ₺" });
                        }
                    }
                }
                //-----
                decimal pbi = C1Cashiering_Provider.GetC1CashieringSumCashAmount_EnterByCashExpType(incidCode);
                // The top-level total is the type's own sum plus every level-two total. With an
                // own sum of 100 and the single level-two row of 35 above, the row shows 135.
                decimal pbii = pbi + cscd;
                //---
                if (pbii != 0)
                {
                    dt.Rows.Add(new object[] { incid, incName, pbii.ToString("#,#.00 ₺") });
                }
                else
                {
                    dt.Rows.Add(new object[] { incid, incName, "0,00 ₺" });
                }
            }
            //---
            DataView dv = dt.DefaultView;
            // Sorts on the path text, not on IDs. DataView comparison is culture-aware and, by the
            // table's default, case-insensitive.
            dv.Sort = "INCNAME asc";
            // ToTable copies the rows into a new table in view order, while the dt field keeps the
            // unsorted rows.
            DataTable dt2 = dv.ToTable();
            return dt2;
        }

        /// <summary>
        /// Mirrors LoadIncData over expense types, using the exit-side cashiering sum for each key.
        /// Totals roll up the same way, and the result is sorted by path.
        /// </summary>
        private DataTable LoadExData()
        {
            // Also overwrites the shared dt field. Calling this before the timer's tick would make
            // the export read this table instead of the caller's.
            dt = CreateDTINC();
            List<C1ExpenseType> c1ExpenseTypes_INC = C1ExpenseType_Provider.GetC1ExpenseTypeByExUpperID(0);
            foreach (C1ExpenseType c1ExpenseType in c1ExpenseTypes_INC)
            {
                decimal cscd = 0;
                int incid = c1ExpenseType.ID;
                string incName = c1ExpenseType.ExName;
                string incidCode = incName + " - " + incid;

                List<C1ExpenseType> c1ExpenseTypes_SUBINC = C1ExpenseType_Provider.GetC1ExpenseTypeByExUpperID(c1ExpenseType.ID);
                if (c1ExpenseTypes_SUBINC.Count > 0)
                {
                    foreach (C1ExpenseType c1ExpenseTypeb in c1ExpenseTypes_SUBINC)
                    {
                        decimal cscdb = 0;
                        int subincid = c1ExpenseTypeb.ID;
                        string subincName = c1ExpenseTypeb.ExName;
                        string subincidCode = subincName + " - " + subincid;
                        string incidNProp = incName + " \\ " + subincName;
                        //subinc in alt turleri varmi bakıyoruz
                        List<C1ExpenseType> c1ExpenseTypes_SUBSUBINC = C1ExpenseType_Provider.GetC1ExpenseTypeByExUpperID(c1ExpenseTypeb.ID);
                        if (c1ExpenseTypes_SUBSUBINC.Count > 0)
                        {
                            foreach (C1ExpenseType c1ExpenseTypec in c1ExpenseTypes_SUBSUBINC)
                            {
                                int incidss = c1ExpenseTypec.ID;
                                string incNamess = c1ExpenseTypec.ExName;
                                string incidCodess = incNamess + " - " + incidss;
                                string incidNPropss = incidNProp + " \\ " + incNamess;
                                // Level-three expense sums use the exit query, where the income
                                // version uses the enter query.
                                decimal tp = C1Cashiering_Provider.GetC1CashieringSumCashAmount_ExitByCashExpType(incidCodess);
                                cscdb += tp;
                                //---
                                if (tp != 0)
                                {
                                    dt.Rows.Add(new object[] { incidss, incidNPropss, tp.ToString("#,#.00 ₺") });
                                }
                                else
                                {
                                    dt.Rows.Add(new object[] { incidss, incidNPropss, "0,00 ₺" });
                                }
                            }
                        }
                        //----
                        decimal pb = C1Cashiering_Provider.GetC1CashieringSumCashAmount_ExitByCashExpType(subincidCode);
                        decimal pbb = pb + cscdb;
                        cscd += pbb;
                        //---
                        if (pbb != 0)
                        {
                            dt.Rows.Add(new object[] { subincid, incidNProp, pbb.ToString("#,#.00 ₺") });
                        }
                        else
                        {
                            dt.Rows.Add(new object[] { subincid, incidNProp, "0,00 ₺" });
                        }
                    }
                }
                //-----
                decimal pbi = C1Cashiering_Provider.GetC1CashieringSumCashAmount_ExitByCashExpType(incidCode);
                // Uses the same roll-up as income: the type's own sum plus the level-two totals
                // gathered in cscd.
                decimal pbii = pbi + cscd;
                //---
                if (pbii != 0)
                {
                    dt.Rows.Add(new object[] { incid, incName, pbii.ToString("#,#.00 ₺") });
                }
                else
                {
                    dt.Rows.Add(new object[] { incid, incName, "0,00 ₺" });
                }
            }
            //---
            DataView dv = dt.DefaultView;
            dv.Sort = "INCNAME asc";
            DataTable dt2 = dv.ToTable();
            return dt2;
        }

        /// <summary>
        /// Lists income types down to three levels, each row holding only its own sum, with no
        /// sub-type sums added into parents. Rows go in parent first, then each sub-type followed
        /// by its own sub-types, and the table is returned unsorted.
        /// </summary>
        private DataTable LoadIncDataOld()
        {
            dt = CreateDTINC();
            List<C1IncomeType> c1IncomeTypes_INC = C1IncomeType_Provider.GetC1IncomeTypeByIncUpperID(0);
            foreach (C1IncomeType c1IncomeType in c1IncomeTypes_INC)
            {
                int incid = c1IncomeType.ID;
                string incName = c1IncomeType.IncName;
                string incCode = incName + " - " + incid;
                //---
                decimal ip = C1Sales_Provider.GetC1SalesSumSlsTTLGeneralAmountBySlsIncType(incCode);
                if (ip != 0)
                {
                    dt.Rows.Add(new object[] { incid, incName, ip.ToString("#,#.00 ₺") });
                }
                else
                {
                    dt.Rows.Add(new object[] { incid, incName, "0,00 ₺" });
                }
                //---
                List<C1IncomeType> c1IncomeTypes_SUBINC = C1IncomeType_Provider.GetC1IncomeTypeByIncUpperID(c1IncomeType.ID);
                if (c1IncomeTypes_SUBINC.Count > 0)
                {
                    //---
                    foreach (C1IncomeType c1IncomeTypeb in c1IncomeTypes_SUBINC)
                    {
                        int subIncId = c1IncomeTypeb.ID;
                        string subIncName = c1IncomeTypeb.IncName;
                        string subIncCode = subIncName + " - " + subIncId;
                        string subIncNProp = incName + " \\ " + subIncName;
                        decimal sip = C1Sales_Provider.GetC1SalesSumSlsTTLGeneralAmountBySlsIncType(subIncCode);
                        if (sip != 0)
                        {
                            dt.Rows.Add(new object[] { subIncId, subIncNProp, sip.ToString("#,#.00 ₺") });
                        }
                        else
                        {
                            dt.Rows.Add(new object[] { subIncId, subIncNProp, "0,00 ₺" });
                        }
                        List<C1IncomeType> c1IncomeTypes_SUBSUBINC = C1IncomeType_Provider.GetC1IncomeTypeByIncUpperID(c1IncomeTypeb.ID);
                        if (c1IncomeTypes_SUBSUBINC.Count > 0)
                        {
                            //---
                            foreach (C1IncomeType c1IncomeTypec in c1IncomeTypes_SUBSUBINC)
                            {
                                int subIncIdd = c1IncomeTypec.ID;
                                string subIncNamee = c1IncomeTypec.IncName;
                                string subIncCodee = subIncNamee + " - " + subIncIdd;
                                // The third-level path extends the second-level one: "Rent \
                                // Office" plus "Power" gives "Rent \ Office \ Power".
                                string subIncNPropp = subIncNProp + " \\ " + subIncNamee;
                                decimal sipp = C1Sales_Provider.GetC1SalesSumSlsTTLGeneralAmountBySlsIncType(subIncCodee);
                                if (sipp != 0)
                                {
                                    dt.Rows.Add(new object[] { subIncIdd, subIncNPropp, sipp.ToString("#,#.00 ₺") });
                                }
                                else
                                {
                                    dt.Rows.Add(new object[] { subIncIdd, subIncNPropp, "0,00 ₺" });
                                }
                            }
                        }
                    }
                }
            }
            // Returns the field itself rather than a copy, so the window's dt and the returned
            // table are the same object.
            return dt;
        }

        /// <summary>
        /// Walks expense types in the same parent-first, three-level order as LoadIncDataOld, one
        /// row per type with no roll-up. It fills and returns the shared dt table.
        /// </summary>
        private DataTable LoadExDataOld()
        {
            dt = CreateDTINC();
            List<C1ExpenseType> c1ExpenseTypes_EXP = C1ExpenseType_Provider.GetC1ExpenseTypeByExUpperID(0);
            foreach (C1ExpenseType c1ExpenseType in c1ExpenseTypes_EXP)
            {
                int incid = c1ExpenseType.ID;
                string incName = c1ExpenseType.ExName;
                string incCode = incName + " - " + incid;
                //---
                decimal ip = C1Sales_Provider.GetC1SalesSumSlsTTLGeneralAmountBySlsIncType(incCode);
                if (ip != 0)
                {
                    dt.Rows.Add(new object[] { incid, incName, ip.ToString("#,#.00 ₺") });
                }
                else
                {
                    dt.Rows.Add(new object[] { incid, incName, "0,00 ₺" });
                }
                //---
                List<C1ExpenseType> c1ExpenseTypes_SUBEX = C1ExpenseType_Provider.GetC1ExpenseTypeByExUpperID(c1ExpenseType.ID);
                if (c1ExpenseTypes_SUBEX.Count > 0)
                {
                    //---
                    foreach (C1ExpenseType c1ExpenseTypeb in c1ExpenseTypes_SUBEX)
                    {
                        int subIncId = c1ExpenseTypeb.ID;
                        string subIncName = c1ExpenseTypeb.ExName;
                        string subIncCode = subIncName + " - " + subIncId;
                        string subIncNProp = incName + " \\ " + subIncName;
                        decimal sip = C1Sales_Provider.GetC1SalesSumSlsTTLGeneralAmountBySlsIncType(subIncCode);
                        if (sip != 0)
                        {
                            dt.Rows.Add(new object[] { subIncId, subIncNProp, sip.ToString("#,#.00 ₺") });
                        }
                        else
                        {
                            dt.Rows.Add(new object[] { subIncId, subIncNProp, "0,00 ₺" });
                        }
                        List<C1ExpenseType> c1ExpenseTypes_SUBSUBEX = C1ExpenseType_Provider.GetC1ExpenseTypeByExUpperID(c1ExpenseTypeb.ID);
                        if (c1ExpenseTypes_SUBSUBEX.Count > 0)
                        {
                            //---
                            foreach (C1ExpenseType c1ExpenseTypec in c1ExpenseTypes_SUBSUBEX)
                            {
                                int subIncIdd = c1ExpenseTypec.ID;
                                string subIncNamee = c1ExpenseTypec.ExName;
                                string subIncCodee = subIncNamee + " - " + subIncIdd;
                                string subIncNPropp = subIncNProp + " \\ " + subIncNamee;
                                decimal sipp = C1Sales_Provider.GetC1SalesSumSlsTTLGeneralAmountBySlsIncType(subIncCodee);
                                if (sipp != 0)
                                {
                                    dt.Rows.Add(new object[] { subIncIdd, subIncNPropp, sipp.ToString("#,#.00 ₺") });
                                }
                                else
                                {
                                    dt.Rows.Add(new object[] { subIncIdd, subIncNPropp, "0,00 ₺" });
                                }
                            }
                        }
                    }
                }
            }
            // The returned table is the dt field itself, unsorted.
            return dt;
        }

        /// <summary>
        /// Defines the table shape every Load method uses: an int ID and two string columns. The
        /// amount column therefore holds formatted text rather than a number, and sorting on it
        /// would be textual.
        /// </summary>
        private DataTable CreateDTINC()
        {
            DataTable newTable = new DataTable();
            newTable.Columns.Add("DTID", typeof(int));
            // INCNAME is the column the sorted loaders order by, so renaming it means changing
            // their Sort strings too.
            newTable.Columns.Add("INCNAME", typeof(string));
            newTable.Columns.Add("INCAMONT", typeof(string));
            return newTable;
        }
    }
}
