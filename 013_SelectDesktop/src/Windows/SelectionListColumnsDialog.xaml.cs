/*
 * Dialog that lets the user choose the columns for a selection list. Construction translates the
 * available columns, drops any whose translation is blank, and builds exactly six selectors. Each
 * selector preselects the saved column at its position, or else the first available one. After
 * closing, callers read IsOkay and the comma-joined SelectedColumns.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using DevExpress.Xpf.Core;

using SelectBusiness.Abstract;
using SelectBusiness.Concrete;
using SelectBusiness.ViewModels;

using SelectDesktop.ViewModels;

namespace SelectDesktop.Windows
{
    public partial class SelectionListColumnsDialog : DXWindow
    {
        public ILanguageProvider LanguageTranslator { get; set; }

        /// <summary>
        /// Only the OK button sets this; Cancel or closing the window leaves it false.
        /// </summary>
        public bool IsOkay { get; private set; }

        public ObservableCollection<SLColumnSelectionViewModel> ColumnSelectors { get; set; }

        /// <summary>
        /// Names follow selector order, and a selector with no choice contributes "1". For example,
        /// choices A, none, B produce "A,1,B".
        /// </summary>
        public string SelectedColumns
        {
            get
            {
                StringBuilder columnsSelected = new StringBuilder();
                foreach (SLColumnSelectionViewModel lcvm in this.ColumnSelectors)
                {
                    if (columnsSelected.Length > 0) columnsSelected.Append(",");
                    if (lcvm.SelectedColumn != null)
                    {
                        columnsSelected.Append(lcvm.SelectedColumn.Name);
                    }
                    else
                    {
                        columnsSelected.Append(1);
                    }
                }
                return columnsSelected.ToString();
            }
        }

        public SelectionListColumnsDialog(SelectionListColumnsViewModel columns)
        {
            this.InitializeComponent();

            // Must be assigned before SetupComboBoxes, which calls it for every column's display
            // name.
            this.LanguageTranslator = LanguageProvider.GetInstance(LanguageDataProvider.Instance);

            this.SetupComboBoxes(columns);
            
            // Set last so bindings first read ColumnSelectors after it is filled, since that
            // property raises no change notification.
            this.DataContext = this;
        }

        protected void SetupComboBoxes(SelectionListColumnsViewModel columns)
        {
            this.ColumnSelectors = new ObservableCollection<SLColumnSelectionViewModel>();

            ObservableCollection<SelectionListColumnViewModel> allColumns = 
                new ObservableCollection<SelectionListColumnViewModel>();
            // Keys are internal column names and values are the words passed to the translator for
            // display.
            foreach (KeyValuePair<string, string> KVP in columns.AvailableColumns)
            {
                SelectionListColumnViewModel slcvm = new SelectionListColumnViewModel();
                slcvm.Name = KVP.Key;
                slcvm.DisplayName = this.LanguageTranslator.GetTranslatedWord(
                    Properties.Settings.Default.Language, KVP.Value);
                // A column with a blank translation is left out entirely, so a saved selection
                // naming it cannot match and falls back below.
                if (!String.IsNullOrWhiteSpace(slcvm.DisplayName))
                {
                    allColumns.Add(slcvm);
                }
            }

            // Always six selectors: saved entries beyond the sixth are ignored, and missing ones
            // use the fallback.
            for (int thisColSel = 0; thisColSel < 6; thisColSel++)
            {
                SLColumnSelectionViewModel slc = new SLColumnSelectionViewModel();
                slc.ColumnNumber = thisColSel + 1;
                // Every selector shares this one collection instance rather than holding its own
                // copy.
                slc.AvailableColumns = allColumns;
                if (thisColSel < columns.SelectedColumns.Count)
                {
                    foreach (SelectionListColumnViewModel slvm in slc.AvailableColumns)
                    {
                        // Matching is by exact Name at the same position, and the first match
                        // wins.
                        if (slvm.Name == columns.SelectedColumns[thisColSel])
                        {
                            slc.SelectedColumn = slvm;
                            break;
                        }
                    }
                }
                // When allColumns is empty, SelectedColumn stays null and that position reads as
                // "1" in SelectedColumns.
                if (slc.SelectedColumn == null && slc.AvailableColumns.Count > 0)
                {
                    slc.SelectedColumn = slc.AvailableColumns[0];
                }
                this.ColumnSelectors.Add(slc);
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.IsOkay = true;
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
