/*
 * Builds WPF content in code: data tables as bordered grids of gradient header cells, coloured
 * value cells and invisible column splitters, and FlowDocuments from simple HTML. A table model
 * goes through GetTableContent, which renders it as one grid, or splits its rows at the first
 * transcritical header into two titled grids when the data is transcritical and not for a
 * condensing unit. Colours come from the dictionaries passed to the constructor, and titles and
 * tooltips come from the language provider for the saved language setting. The three HTML methods
 * rewrite a fixed set of tags into XAML by plain string replacement, share the table rewrite, and
 * parse the result with XamlReader.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Xml;
using SelectBusiness;
using SelectBusiness.Abstract;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using SelectDesktop.Extensions;
using SelectDesktop.ViewModels;

using SelectDesktop.Properties;

namespace SelectDesktop.Tools {
    public class XamlFactory {
        private ILanguageProvider LanguageTranslator { get; set; }
        /// <summary>
        /// Maps an error code string, as found in a row's error values, to a colour string the
        /// brush converter reads; codes without an entry fall back to red.
        /// </summary>
        private Dictionary<string, string> ErrorColour { get; set; }
        /// <summary>
        /// Maps a table's ViewParameter to a text colour string and must hold a "Default" entry,
        /// which is used for any view parameter without its own entry.
        /// </summary>
        private Dictionary<string, string> TableTextColour { get; set; }
        /// <summary>
        /// One converter, reused for every colour string, including the per-cell lookups.
        /// </summary>
        private BrushConverter CurrentBrushConverter { get; set; }
        
        /// <summary>
        /// Fixed brushes created once in the constructor and shared by every table and cell this
        /// instance builds.
        /// </summary>
        private Brush TableBorderBrush { get; set; }
        private Brush TableHeaderBorderBrush { get; set; }
        private Brush TableTitleBrush { get; set; }
        private LinearGradientBrush TableHeaderBrush { get; set; }

        public XamlFactory(ILanguageProvider languageTranslator, Dictionary<string, string> errorColour, Dictionary<string, string> tableTextColour) {
            this.LanguageTranslator = languageTranslator;
            this.ErrorColour = errorColour;
            this.TableTextColour = tableTextColour;
            this.CurrentBrushConverter = new BrushConverter();

            this.TableBorderBrush = (Brush) this.CurrentBrushConverter.ConvertFrom("#FFA0BBDB");
            this.TableHeaderBorderBrush = (Brush) this.CurrentBrushConverter.ConvertFrom("#FF2A5C99");
            this.TableTitleBrush = (Brush) this.CurrentBrushConverter.ConvertFrom("#FF325A8C");
            // StartPoint (0,0) and EndPoint (0,1) run the gradient from the top of each header
            // cell to its bottom, with the offset 0 stop at the top.
            this.TableHeaderBrush = new LinearGradientBrush() { StartPoint = new Point(0, 0), EndPoint = new Point(0,1) };
            this.TableHeaderBrush.GradientStops.Add(new GradientStop()
            {
                Color = Color.FromRgb(119, 165, 219),
                Offset = 0
            });
            this.TableHeaderBrush.GradientStops.Add(new GradientStop()
            {
                Color = Color.FromRgb(42, 92, 153),
                Offset = 1
            });
        }

        /// <summary>
        /// A condensing unit is never split, even when its data is transcritical; every other case
        /// returns the single grid inside a panel.
        /// </summary>
        public StackPanel GetTableContent(TableViewModel table) {
            if (table.IsTranscritical && !table.IsCondensingUnit) {
                return this.GetTranscriticalTableContent(table);
            }

            return new StackPanel() {
                Children = {
                    this.GetTable(table)
                }
            };
        }

        /// <summary>
        /// Both parts share the column headers, view parameter and subcooling of the source table,
        /// and only the rows and the operating-conditions marker are divided between them.
        /// </summary>
        private StackPanel GetTranscriticalTableContent(TableViewModel table) {
            // Last row index of the subcritical part. With the first transcritical header at row 5
            // the limit becomes 4, so rows 0 to 4 go to the first table and row 5, the header
            // itself, starts the second. With no header the limit stays 0 and only row 0 goes to
            // the first table; a header at row 0 gives -1 and an empty first table.
            int subCoolingTableRowLimit = 0;
            for (int tableRowNumber = 0; tableRowNumber < table.RowData.Count; tableRowNumber++) {
                if (table.RowData[tableRowNumber].IsTranscritHeader) {
                    subCoolingTableRowLimit = tableRowNumber - 1;
                    break;
                }
            }

            TableViewModel subCoolingTable = new TableViewModel();
            subCoolingTable.ViewParameter = table.ViewParameter;
            subCoolingTable.ColumnHeaders = table.ColumnHeaders;
            subCoolingTable.IsTranscritical = false;
            subCoolingTable.SubCooling = table.SubCooling;

            TableViewModel transcriticalTable = new TableViewModel();
            transcriticalTable.ViewParameter = table.ViewParameter;
            transcriticalTable.ColumnHeaders = table.ColumnHeaders;
            transcriticalTable.IsTranscritical = true;
            transcriticalTable.SubCooling = table.SubCooling;

            // Rows are added by reference in their original order, and the source row list is left
            // unchanged.
            for (int tableRowNumber = 0; tableRowNumber < table.RowData.Count; tableRowNumber++) {
                if (tableRowNumber <= subCoolingTableRowLimit) {
                    subCoolingTable.RowData.Add(table.RowData[tableRowNumber]);
                } else {
                    transcriticalTable.RowData.Add(table.RowData[tableRowNumber]);
                }
            }

            // The marked cell goes to whichever part holds its row, and rows in the transcritical
            // part are rebased. For example, with 5 subcritical rows, source row 7 becomes row 2.
            // When the source does not show the marker, neither part's marker fields are set here.
            if (table.ShowOpConds) {
                if (table.OpCondsRow < subCoolingTable.RowData.Count) {
                    subCoolingTable.OpCondsColumn = table.OpCondsColumn;
                    subCoolingTable.OpCondsRow = table.OpCondsRow;
                    subCoolingTable.ShowOpConds = true;

                    transcriticalTable.ShowOpConds = false;
                } else {
                    transcriticalTable.OpCondsColumn = table.OpCondsColumn;
                    transcriticalTable.OpCondsRow = table.OpCondsRow - subCoolingTable.RowData.Count;
                    transcriticalTable.ShowOpConds = true;

                    subCoolingTable.ShowOpConds = false;
                }
            }

            // The translated format string is filled with the subcooling to one decimal and the
            // temperature difference unit. The unit's HTML degree entity is turned into the degree
            // sign because a TextBlock shows entity text literally.
            TextBlock subTitle = this.GetTableTitle(string.Format(this.LanguageTranslator.GetTranslatedWord(Settings.Default.Language, "SubcriticalDataTable"), subCoolingTable.SubCooling.ToString("N1"), table.TempDiffUnit.Replace("&#176;", "°")));
            subTitle.Margin = new Thickness(0, 5, 0, 5);
            Border subTable = this.GetTable(subCoolingTable);

            TextBlock transTitle = this.GetTableTitle(this.LanguageTranslator.GetTranslatedWord(Settings.Default.Language, "TranscriticalDataTable"));
            transTitle.Margin = new Thickness(0, 15, 0, 5);
            Border transTable = this.GetTable(transcriticalTable);

            return new StackPanel() {
                Children = {
                    subTitle,
                    subTable,
                    transTitle,
                    transTable
                },
                Background = Brushes.Transparent
            };
        }

        private TextBlock GetTableTitle(string text) {
            return new TextBlock() {
                Text = text,
                FontSize = 14,
                HorizontalAlignment = HorizontalAlignment.Left,
                Foreground = this.TableTitleBrush
            };
        }

        /// <summary>
        /// Grid columns: 0 holds the row headers, 1 to N hold the N column headers, and a final
        /// auto-sized column follows. Grid rows: 0 holds the column headers, then one row per data
        /// row. The outer border draws only the top and left edges and each cell draws its own
        /// right and bottom edges, so neighbouring cells share single lines.
        /// </summary>
        private Border GetTable(TableViewModel table) {
            // Unknown view parameters use the "Default" entry; the indexer throws
            // KeyNotFoundException if that entry is missing too.
            string textColour = this.TableTextColour.ContainsKey(table.ViewParameter) ? this.TableTextColour[table.ViewParameter] : this.TableTextColour["Default"];

            Border tableBorder = new Border() {
                UseLayoutRounding = true,
                BorderThickness = new Thickness(1, 1, 0, 0),
                BorderBrush = this.TableHeaderBorderBrush,
                Background = Brushes.Transparent,
                HorizontalAlignment = HorizontalAlignment.Left
            };

            Grid grid = new Grid() {
                Background = Brushes.Transparent,
                UseLayoutRounding = true
            };
            tableBorder.Child = grid;

            // The loop runs N + 2 times. With 3 headers and ColumnWidths [80, 70], the widths are
            // 55, 80, 70, then 55 (no width given), then Auto. Data columns are held between 40
            // and 200 whether their width comes from ColumnWidths or from the 55 default.
            for (int colNum = 0; colNum <= table.ColumnHeaders.Count + 1; colNum++) {
                if (colNum == 0) {
                    grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(55) });
                } else if (colNum < table.ColumnHeaders.Count + 1) {
                    int columnWidth = 55;
                    if (colNum < table.ColumnWidths.Count + 1) {
                        columnWidth = table.ColumnWidths[colNum - 1];
                    }

                    grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(columnWidth), MinWidth = 40, MaxWidth = 200 });
                } else {
                    grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Auto) } );
                }
            }

            //Conds View/Calculation Type Corner Border
            grid.Children.Add(this.GetTopCornerCell(table.IsCondensingUnit, table.IsTranscritical));

            //Need to create Rows First!
            for (int rowNum = 0; rowNum <= table.RowData.Count; rowNum++) {
                // The header row is 26 high and data rows are 22 high, giving RowData.Count + 1
                // rows in all.
                grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(rowNum == 0 ? 26 : 22) });
            }

            //Add in all Column-Headers
            for (int colNum = 0; colNum < table.ColumnHeaders.Count; colNum++) {
                grid.Children.Add(this.GetTableHeaderCell(table.ColumnHeaders[colNum], colNum + 1, 0));
            }

            //Add in all Row-Headers
            for (int rowNum = 0; rowNum < table.RowData.Count; rowNum++) {
                grid.Children.Add(this.GetTableHeaderCell(table.RowData[rowNum].Header, 0, rowNum + 1));
            }

            //Add in all cell contents
            for (int rowNum = 0; rowNum < table.RowData.Count; rowNum++) {
                for (int colNum = 0; colNum < table.ColumnHeaders.Count; colNum++) {
                    // OpCondsColumn and OpCondsRow are zero-based data indexes, compared before
                    // the header offset is added, so at most one cell is marked.
                    bool showOpCondsPopup = table.ShowOpConds && table.OpCondsColumn == colNum && table.OpCondsRow == rowNum;

                    // Every row must hold at least as many RowValues and ErrorValues as there are
                    // column headers, or the indexing throws.
                    grid.Children.Add(this.GetTableCell(table.RowData[rowNum].RowValues[colNum],
                        table.RowData[rowNum].ErrorValues[colNum],
                        table.IsPreliminaryData,
                        colNum + 1, rowNum + 1,
                        textColour,
                        table.IsTranscritical,
                        showOpCondsPopup));
                }
            }

            //GridSplitters are put into the Table to allow the user to resize adjacent columns.
            for (int colNum = 1; colNum <= table.ColumnHeaders.Count; colNum++) {
                // One splitter per data column, at that column's right edge and spanning every
                // row. Its Tag holds the zero-based data column index used by ColumnWidths.
                // Opacity 0 hides it but leaves it draggable, and adding it after the cells places
                // it above them in the grid's drawing order.
                GridSplitter splitter = new GridSplitter() {
                    Width = 5,
                    HorizontalAlignment = HorizontalAlignment.Right,
                    VerticalAlignment = VerticalAlignment.Stretch,
                    Background = Brushes.Transparent,
                    Foreground = Brushes.Transparent,
                    Tag = colNum - 1,
                    Opacity = 0
                };

                grid.Children.Add(splitter);
                Grid.SetColumn(splitter, colNum);
                Grid.SetRowSpan(splitter, table.RowData.Count + 1);
            }

            return tableBorder;
        }

        /// <summary>
        /// The corner cell keeps the default grid position of row 0, column 0. Its vector is chosen
        /// by unit type, and a condensing unit takes precedence over a transcritical one.
        /// </summary>
        private Border GetTopCornerCell(bool isCondensingUnit, bool isTranscritical) {
            Border cellBorder = new Border() {
                UseLayoutRounding = true,
                BorderThickness = new Thickness(0, 0, 1, 1),
                BorderBrush = this.TableHeaderBorderBrush,
                Background = this.TableHeaderBrush
            };

            if (isCondensingUnit) {
                cellBorder.Child = this.GetTopCornerCellXaml("SelectDesktop;component/Vectors/TeTamb.xaml");
            } else if (isTranscritical) {
                cellBorder.Child = this.GetTopCornerCellXaml("SelectDesktop;component/Vectors/TeTgc.xaml");
            } else {
                cellBorder.Child = this.GetTopCornerCellXaml("SelectDesktop;component/Vectors/TeTc.xaml");
            }

            return cellBorder;
        }

        /// <summary>
        /// Parses a new element tree from the assembly resource on each call, so every table gets
        /// its own copy; a WPF element can have only one parent. The resource root must be a
        /// Viewbox, or the cast throws InvalidCastException.
        /// </summary>
        private Viewbox GetTopCornerCellXaml(string uri) {
            var resourceInfo = Application.GetResourceStream(new Uri(uri, UriKind.Relative));
            return (Viewbox)XamlReader.Load(new XmlTextReader(resourceInfo.Stream));
        }

        /// <summary>
        /// Null or empty content leaves the header cell with its border and gradient but no text.
        /// </summary>
        private Border GetTableHeaderCell(string cellContent, int columnIndex, int rowIndex) {
            Border cellBorder = new Border() {
                BorderThickness = new Thickness(0, 0, 1, 1),
                BorderBrush = this.TableHeaderBorderBrush,
                UseLayoutRounding = true,
                Background = this.TableHeaderBrush
            };

            cellBorder.SetValue(Grid.ColumnProperty, columnIndex);
            cellBorder.SetValue(Grid.RowProperty, rowIndex);

            if (!string.IsNullOrEmpty(cellContent)) {
                TextBlock contentBlock = new TextBlock() {
                    HorizontalAlignment = HorizontalAlignment.Stretch,
                    VerticalAlignment = VerticalAlignment.Center,
                    Text = cellContent,
                    Foreground = Brushes.White,
                    TextAlignment = TextAlignment.Center
                };

                cellBorder.Child = contentBlock;
            }

            return cellBorder;
        }

        /// <summary>
        /// The background is white with no error, and the mapped error colour or red when there is
        /// one. Selection blue replaces either, because it is applied last. A selected cell also
        /// gets white text in place of the view-parameter colour.
        /// </summary>
        private Border GetTableCell(string cellContent, string errorContent, bool isPrelim, int columnIndex, int rowIndex, string textColour, bool isTranscritical, bool isSelected) {
            if (isSelected) {
                textColour = "#FFFFFFFF";
            }

            DisplayTableCell cellBorder = new DisplayTableCell() {
                UseLayoutRounding = true,
                BorderThickness = new Thickness(0, 0, 1, 1),
                BorderBrush = this.TableBorderBrush
            };

            cellBorder.SetValue(Grid.ColumnProperty, columnIndex);
            cellBorder.SetValue(Grid.RowProperty, rowIndex);

            double inNumeric;
            bool isNumeric = !double.TryParse(cellContent, out inNumeric);

            if (!string.IsNullOrWhiteSpace(errorContent)) {
                // The tooltip key is built from the error code, so the code X reads the key
                // "Error_X_popup".
                cellBorder.ToolTip = this.LanguageTranslator.GetTranslatedWord(Settings.Default.Language, $"Error_{errorContent}_popup");

                if (this.ErrorColour.ContainsKey(errorContent)) {
                    cellBorder.Background = (Brush) this.CurrentBrushConverter.ConvertFrom(this.ErrorColour[errorContent]);
                } else {
                    cellBorder.Background = Brushes.Red;
                }
            } else {
                cellBorder.Background = Brushes.White;
            }

            // Null or empty content gives no TextBlock, but the background and tooltip set above
            // still apply.
            if (!string.IsNullOrEmpty(cellContent)) {
                TextBlock contentBlock = new TextBlock() {
                    HorizontalAlignment = HorizontalAlignment.Stretch,
                    VerticalAlignment = VerticalAlignment.Center,
                    TextAlignment = TextAlignment.Center,
                    Foreground = (Brush) this.CurrentBrushConverter.ConvertFrom(textColour),
                    Background = Brushes.Transparent
                };

                if (!isNumeric) {
                    contentBlock.Text = cellContent;
                    if (isPrelim) {
                        cellBorder.ToolTip = this.LanguageTranslator.GetTranslatedWord(Settings.Default.Language, "PreliminaryData_popup");
                    }

                    //Non-numeric cell values are due to missing/weird Table Data or calculation errors
                    //These must/should show a popup!
                    if (errorContent == ErrorCode.NotValidHvPressureRatio.ToString()) {
                        cellBorder.ToolTip = this.LanguageTranslator.GetTranslatedWord(Settings.Default.Language, $"Error_{errorContent}_popup");
                    }
                }

                cellBorder.Child = contentBlock;
            }

            if (isSelected) {
                cellBorder.Background = (Brush)this.CurrentBrushConverter.ConvertFrom("#ff3399ff");
            }

            // CellData keeps zero-based data indexes without the header offset, plus which part
            // the cell belongs to. In a split transcritical table the row index counts from the
            // start of that part.
            cellBorder.CellData = new TableCellDataViewModel() {
                ColumnIndex = columnIndex - 1,
                RowIndex = rowIndex - 1,
                IsTranscrit = isTranscritical
            };

            return cellBorder;
        }

        /// <summary>
        /// All text sits in one Paragraph inside a Section, and block tags close the current
        /// paragraph and open a new one. For example, "&lt;h1&gt;T&lt;/h1&gt;x" becomes an empty
        /// paragraph, a bold size-24 paragraph "T", and a paragraph "x". The empty paragraph is
        /// then removed. Ampersands are escaped first so the parser reads them as text, and none of
        /// the later replacements add one.
        /// </summary>
        public FlowDocument GetDocumentFromHtmlString(string html) {
            //Small amount of html processing to render it as correct Xaml
            html = (html ?? string.Empty).Replace("&", "&amp;");
            // Headings become bold paragraphs of sizes 24, 18, 16 and 14. Tags are matched as
            // exact lowercase strings, so a tag with attributes or in capitals reaches the parser
            // unchanged.
            html = html.Replace("<h1>", "</Paragraph><Paragraph FontSize=\"24\" FontWeight=\"Bold\">").Replace("</h1>", "</Paragraph><Paragraph>");
            html = html.Replace("<h2>", "</Paragraph><Paragraph FontSize=\"18\" FontWeight=\"Bold\">").Replace("</h2>", "</Paragraph><Paragraph>");
            html = html.Replace("<h3>", "</Paragraph><Paragraph FontSize=\"16\" FontWeight=\"Bold\">").Replace("</h3>", "</Paragraph><Paragraph>");
            html = html.Replace("<h4>", "</Paragraph><Paragraph FontSize=\"14\" FontWeight=\"Bold\">").Replace("</h4>", "</Paragraph><Paragraph>");
			html = html.Replace("<p>", "<Paragraph>").Replace("</p>", "</Paragraph>");
            html = html.Replace("<br>", "<LineBreak />").Replace("<br/>", "<LineBreak />").Replace("<br />", "<LineBreak />");
            html = html.Replace("<strong>", "<Bold>").Replace("</strong>", "</Bold>");
            html = html.Replace("<b>", "<Bold>").Replace("</b>", "</Bold>");
            html = html.Replace("<em>", "<Italic>").Replace("</em>", "</Italic>");
            html = html.Replace("<i>", "<Italic>").Replace("</i>", "</Italic>");
            html = html.Replace("<u>", "<Underline>").Replace("</u>", "</Underline>");
            // A List cannot sit inside a Paragraph, so the current paragraph is closed before the
            // list and reopened after it, and each item holds its own paragraph.
            html = html.Replace("<ul>", "</Paragraph><List>").Replace("</ul>", "</List><Paragraph>");
            html = html.Replace("<li>", "<ListItem><Paragraph>").Replace("</li>", "</Paragraph></ListItem>");

            html = this.ConvertTableHtmlToXaml(html);

            // The outer Paragraph is the one that the first heading, list or table closes; the
            // default xmlns resolves the element names to WPF document types.
            html = string.Format(@"<FlowDocument xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" xmlns:local=""clr-namespace:MARS""><Section><Paragraph>{0}</Paragraph></Section></FlowDocument>", html);
            // This is a single pass, so only one line break before each paragraph end is removed:
            // "a<LineBreak /><LineBreak /></Paragraph>" keeps one break.
            html = html.Replace("<Paragraph></Paragraph>", string.Empty).Replace("<LineBreak /></Paragraph>", "</Paragraph>");

            // XamlReader.Parse throws XamlParseException when the rewritten text is not valid
            // XAML, for example when it holds an HTML tag with no mapping.
            return (FlowDocument)XamlReader.Parse(html);
        }

        /// <summary>
        /// Head, body and foot groups all become TableRowGroups, and each cell gets a Paragraph for
        /// its text. Only these exact tags are handled, so &lt;th&gt; and tags with attributes are
        /// left as they are. Null input becomes an empty string.
        /// </summary>
        protected string ConvertTableHtmlToXaml(string html) {
            html = (html ?? string.Empty).Replace("<table>", "</Paragraph><Table>").Replace("</table>", "</Table><Paragraph>");
            html = html.Replace("<thead>", "<TableRowGroup>").Replace("</thead>", "</TableRowGroup>");
            html = html.Replace("<tbody>", "<TableRowGroup>").Replace("</tbody>", "</TableRowGroup>");
            html = html.Replace("<tfoot>", "<TableRowGroup>").Replace("</tfoot>", "</TableRowGroup>");
            html = html.Replace("<tr>", "<TableRow>").Replace("</tr>", "</TableRow>");
            html = html.Replace("<td>", "<TableCell><Paragraph>").Replace("</td>", "</Paragraph></TableCell>");
            return html;
        }

        /// <summary>
        /// Uses the same tag rewrite as GetDocumentFromHtmlString, but the converted markup goes
        /// straight into the FlowDocument with no enclosing Section or Paragraph. It therefore
        /// parses only when the markup already forms a sequence of blocks; for example,
        /// "&lt;p&gt;Hi&lt;/p&gt;" becomes one Paragraph directly under the document.
        /// </summary>
        public FlowDocument GetInfoDocumentFromHtmlString(string html) {
            //Small amount of html processing to render it as correct Xaml
            html = (html ?? string.Empty).Replace("&", "&amp;");
            html = html.Replace("<h1>", "</Paragraph><Paragraph FontSize=\"24\" FontWeight=\"Bold\">").Replace("</h1>", "</Paragraph><Paragraph>");
            html = html.Replace("<h2>", "</Paragraph><Paragraph FontSize=\"18\" FontWeight=\"Bold\">").Replace("</h2>", "</Paragraph><Paragraph>");
            html = html.Replace("<h3>", "</Paragraph><Paragraph FontSize=\"16\" FontWeight=\"Bold\">").Replace("</h3>", "</Paragraph><Paragraph>");
            html = html.Replace("<h4>", "</Paragraph><Paragraph FontSize=\"14\" FontWeight=\"Bold\">").Replace("</h4>", "</Paragraph><Paragraph>");
			html = html.Replace("<p>", "<Paragraph>").Replace("</p>", "</Paragraph>");
            html = html.Replace("<br>", "<LineBreak />").Replace("<br/>", "<LineBreak />").Replace("<br />", "<LineBreak />");
            html = html.Replace("<strong>", "<Bold>").Replace("</strong>", "</Bold>");
            html = html.Replace("<b>", "<Bold>").Replace("</b>", "</Bold>");
            html = html.Replace("<em>", "<Italic>").Replace("</em>", "</Italic>");
            html = html.Replace("<i>", "<Italic>").Replace("</i>", "</Italic>");
            html = html.Replace("<u>", "<Underline>").Replace("</u>", "</Underline>");
            html = html.Replace("<ul>", "</Paragraph><List>").Replace("</ul>", "</List><Paragraph>");
            html = html.Replace("<li>", "<ListItem><Paragraph>").Replace("</li>", "</Paragraph></ListItem>");

            html = this.ConvertTableHtmlToXaml(html);

            html = string.Format(@"<FlowDocument xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" xmlns:local=""clr-namespace:MARS"">{0}</FlowDocument>", html);
            html = html.Replace("<Paragraph></Paragraph>", string.Empty).Replace("<LineBreak /></Paragraph>", "</Paragraph>");

            return (FlowDocument)XamlReader.Parse(html);
        }

        /// <summary>
        /// Source line breaks are stripped so they neither turn into spaces in the text nor sit
        /// between a LineBreak and a paragraph end, which would stop the trailing-break cleanup
        /// below from matching. Paragraph tags add no element, so the notes are runs of text in the
        /// wrapping paragraph, split only by headings, lists and tables.
        /// </summary>
        public FlowDocument GetReleaseNotesDocumentFromHtmlString(string html) {
            //Small amount of html processing to render it as correct Xaml
            html = (html ?? string.Empty).Replace("&", "&amp;").Replace("\n", string.Empty).Replace("\r", string.Empty);
            html = html.Replace("<h1>", "</Paragraph><Paragraph FontSize=\"24\" FontWeight=\"Bold\">").Replace("</h1>", "</Paragraph><Paragraph>");
            html = html.Replace("<h2>", "</Paragraph><Paragraph FontSize=\"18\" FontWeight=\"Bold\">").Replace("</h2>", "</Paragraph><Paragraph>");
            html = html.Replace("<h3>", "</Paragraph><Paragraph FontSize=\"16\" FontWeight=\"Bold\">").Replace("</h3>", "</Paragraph><Paragraph>");
            html = html.Replace("<h4>", "</Paragraph><Paragraph FontSize=\"14\" FontWeight=\"Bold\">").Replace("</h4>", "</Paragraph><Paragraph>");
			// For example, "<p>a</p><p>b</p>" becomes "a<br /><br />b<br /><br />", and the next
			// line turns these into LineBreaks.
			html = html.Replace("<p>", string.Empty).Replace("</p>", "<br /><br />");
            html = html.Replace("<br>", "<LineBreak />").Replace("<br/>", "<LineBreak />").Replace("<br />", "<LineBreak />");
            html = html.Replace("<strong>", "<Bold>").Replace("</strong>", "</Bold>");
            html = html.Replace("<b>", "<Bold>").Replace("</b>", "</Bold>");
            html = html.Replace("<em>", "<Italic>").Replace("</em>", "</Italic>");
            html = html.Replace("<i>", "<Italic>").Replace("</i>", "</Italic>");
            html = html.Replace("<u>", "<Underline>").Replace("</u>", "</Underline>");
            html = html.Replace("<ul>", "</Paragraph><List>").Replace("</ul>", "</List><Paragraph>");
            html = html.Replace("<li>", "<ListItem><Paragraph>").Replace("</li>", "</Paragraph></ListItem>");

            html = this.ConvertTableHtmlToXaml(html);

            // The notes are the text of one paragraph, which each heading closes and opens again.
            html = string.Format(@"<FlowDocument xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" xmlns:local=""clr-namespace:MARS""><Paragraph>{0}</Paragraph></FlowDocument>", html);
            // Drops the empty paragraphs that headings, lists or tables leave at the very start or
            // end.
            html = html.Replace("<Paragraph></Paragraph>", string.Empty);
            // Repeats because each pass removes only one break per paragraph end: "b<LineBreak
            // /><LineBreak /></Paragraph>" needs two passes to become "b</Paragraph>".
            while (html.Contains("<LineBreak /></Paragraph>")) {
                html = html.Replace("<LineBreak /></Paragraph>", "</Paragraph>");
            }

            return (FlowDocument)XamlReader.Parse(html);
        }
    }
}
