/*
 * Builds reports and exports for the current project and translates them. The output must hold the
 * selected model and the user's units and language, and it must not hold any untranslated "[key."
 * placeholder. Report HTML comes from a ReportHtmlGenerator made per language, and CSV or TSV text
 * comes from a SpreadsheetGenerator whose language sets the separators. The German running cost
 * test splits its CSV on semicolons to check that every row has the expected number of cells.
 */
using System;
using System.IO;
using System.Linq;
using SelectBusiness.Concrete;
using SelectBusiness.SelectObjects;
using Xunit;

namespace Select.Tests
{
    /// <summary>
    /// Reports and exports as MainViewModel's Export methods make them: generated, then translated
    /// with the language of the settings.
    /// </summary>
    public class ReportAndExportTests
    {
        readonly Chain chain = new Chain();

        /// <summary>
        /// xUnit makes a new instance per test, so this runs before each test and every test starts
        /// on base model 2.
        /// </summary>
        public ReportAndExportTests()
        {
            chain.ProjectManager.SetSelectedBaseModel(chain.UserId, 2);
        }

        ReportHtmlGenerator Reports(string language) =>
            new ReportHtmlGenerator(chain.ViewModelFactory, chain.VersionManager, chain.UserManager, "8.0.0.0", language);

        /// <summary>
        /// The generators emit placeholders of the form "[key.Name]", which are only replaced here,
        /// for the given language.
        /// </summary>
        string Translated(string language, string text) => chain.LanguageTranslator.GetTranslatedText(language, text);

        [Fact]
        public void ReportHoldsTheSelectedModelsPerformanceInTheUsersUnits()
        {
            // The user's units go into the user store, which outlives this Chain. The finally
            // block puts them back to SI so that later tests see SI values.
            var user = chain.UserManager.GetUserDetails(chain.UserId);
            user.Units = MeasurementUnits.Imperial;
            chain.UserManager.SaveUserDetails(user, chain.UserId);
            try
            {
                var generator = Reports("en");
                string header = Translated("en", generator.GenerateReportPageHeader("V") + generator.GenerateReportPageFooter());
                string html = Translated("en", generator.GenerateReportHtml(chain.UserId, true));

                Assert.Contains("ZS30K4E-TFD", html);
                // 9.03 kW is 30.81 kBtu/h
                Assert.Contains("30.8", html);
                Assert.Contains("Evaporating temperature", html);
                // The page header carries the data version as VersionManager reports it.
                Assert.Contains("8.50 / 12", header);
                Assert.DoesNotContain("[key.", html + header);
                // The cover comes back as bytes, and a PDF file begins with the ASCII marker
                // "%PDF".
                Assert.StartsWith("%PDF", System.Text.Encoding.ASCII.GetString(generator.GetReportCover(), 0, 4));
            }
            finally
            {
                user.Units = MeasurementUnits.SI;
                chain.UserManager.SaveUserDetails(user, chain.UserId);
            }
        }

        [Fact]
        public void DataSheetPackAndSeprReportsAreTranslated()
        {
            var generator = Reports("de");
            // The selection list is built before the pack, as in the jobs test, so the models
            // carry calculated performance.
            chain.ViewModelFactory.GetSelectionListForCurrentProject(chain.UserId, 0, false);
            var pack = chain.ViewModelFactory.GetPackForCurrentProject(chain.UserId, 20, 5, 3, 2);

            // The data sheet and pack report are made while the compressor model is selected. Only
            // afterwards does the project move to the condensing unit view for the SEPR report.
            string dataSheet = Translated("de", generator.GenerateDataSheetPageHeader(chain.UserId, false, "V") + generator.GenerateDataSheetHtml(chain.UserId, false));
            string packReport = Translated("de", generator.GeneratePackReportHtml(chain.UserId, pack, 20, false));
            chain.ProjectManager.SetCurrentProjectCondensingUnitView(chain.UserId, true);
            chain.ProjectManager.SetCondensingUnitFamilies(chain.UserId, new System.Collections.Generic.List<int> { 101 });
            // Base model index 2 now refers to the condensing unit list, so the SEPR report names
            // a condensing unit model.
            chain.ProjectManager.SetSelectedBaseModel(chain.UserId, 2);
            string sepr = Translated("de", generator.GenerateSeprReportPageHeader() + generator.GenerateSeprReportHtml(chain.UserId));

            Assert.Contains("ZS30K4E-TFD", dataSheet);
            Assert.Contains("ZS21K4E-TFD", packReport);
            Assert.Contains("OMZ-30-TFD", sepr);
            // German text from either report shows that its keys were translated with the German
            // file.
            Assert.Contains("Verdampfungs Temperatur", dataSheet + sepr);
            Assert.DoesNotContain("[key.", dataSheet + packReport + sepr);
        }

        [Fact]
        public void CsvExportsUseTheLanguagesSeparators()
        {
            var polynomials = chain.ViewModelFactory.GetPolynomialsForCurrentProject(chain.UserId, false, false);

            string english = Translated("en", new SpreadsheetGenerator("en").GeneratePolynomialsCsv(polynomials, true, chain.VersionManager.GetDatabaseRevisionVersion(), "8.0"));
            string german = Translated("de", new SpreadsheetGenerator("de").GeneratePolynomialsCsv(polynomials, true, chain.VersionManager.GetDatabaseRevisionVersion(), "8.0"));

            // English ends cells with a comma and writes a decimal point. German uses a semicolon
            // and a decimal comma, so 22.4 reads 22,4.
            Assert.Contains("Capacity kW,", english);
            Assert.Contains("22.4", english);
            Assert.Contains("Kälteleistung kW;", german);
            Assert.Contains("22,4", german);
            Assert.DoesNotContain("[key.", english + german);
        }

        [Fact]
        public void TablesSelectionListAndRunningCostExports()
        {
            var generator = new SpreadsheetGenerator("en");
            var conditions = chain.ViewModelFactory.GetConditionsSettingsForCurrentProject(chain.UserId);
            var model = chain.ViewModelFactory.GetBaseModel(conditions.BaseModelIndex.GetValueOrDefault(), conditions.IsCondensingUnitView);
            string version = chain.VersionManager.GetDatabaseRevisionVersion();

            // The default export parameters restrict the tables, so exporting all tables must give
            // longer text.
            string tables = generator.GenerateTablesReportCsv(chain.ViewModelFactory.GetTablesForCurrentProject(chain.UserId,
                chain.ViewModelFactory.GetDefaultExportParamsForCurrentProject(chain.UserId)), conditions, model, version, "8.0");
            string allTables = generator.GenerateTablesReportCsv(chain.ViewModelFactory.GetTablesForCurrentProject(chain.UserId), conditions, model, version, "8.0");
            var list = chain.ViewModelFactory.GetSelectionListForCurrentProject(chain.UserId, 0, false);
            string selection = generator.GenerateSelectionListReportCsv(list, conditions, version, "8.0");
            // With all columns, the capacity cell follows the model name as a quoted string,
            // ",\"9.03\"".
            string allColumns = generator.GenerateSelectionListReportCsv(chain.ViewModelFactory.GetSelectionListForCurrentProjectWithAllColumns(chain.UserId, 0), conditions, version, "8.0");
            // The clipboard form separates cells with tabs.
            string clipboard = generator.GenerateSelectionListTsvForClipboard(list);
            var cost = chain.ViewModelFactory.GetAnnualRunningCostDetailsForCurrentProject(chain.UserId, 10, 25, 5, 50);
            string running = generator.GenerateAnnualRunningCostReportCsv(cost, null, conditions, version, "8.0", MeasurementUnits.SI);

            Assert.Contains("9.03", tables);
            Assert.True(allTables.Length > tables.Length);
            Assert.Contains("ZS21K4E-TFD", selection);
            Assert.Contains("ZS30K4E-TFD,\"9.03\"", allColumns);
            Assert.Contains("ZS21K4E-TFD\t", clipboard);
            // The running cost CSV holds the total day input rounded to a whole number.
            Assert.Contains(Math.Round(cost.TotalColumn.DayInputKWH).ToString(), running);
        }

        [Fact]
        public void RunningCostCsvInGermanKeepsEachCellInItsColumn()
        {
            var conditions = chain.ViewModelFactory.GetConditionsSettingsForCurrentProject(chain.UserId);
            var cost = chain.ViewModelFactory.GetAnnualRunningCostDetailsForCurrentProject(chain.UserId, 10, 25, 5, 50);
            string csv = new SpreadsheetGenerator("de").GenerateAnnualRunningCostReportCsv(cost, null, conditions, "12", "8.0", MeasurementUnits.SI);

            // Rows are split on Environment.NewLine, and empty lines are kept so the indexes stay
            // in step with the text.
            var lines = csv.Split(new[] { Environment.NewLine }, StringSplitOptions.None).ToList();
            // The table runs from the row starting with the default-case key up to the annual
            // running cost key, keeping only lines that hold a separator.
            var table = lines.Skip(lines.FindIndex(l => l.StartsWith("[key.DefaultCase]")))
                .TakeWhile(l => !l.StartsWith("[key.AnnualRunningCost]")).Where(l => l.Contains(";")).ToList();
            // Fourteen cells are a title, twelve months and a total.
            var rowsWithTotal = table.Where(l => l.Split(';').Length == 14).ToList();
            // the title row and the hours, capacity-hours, input and heat-rejection rows of day and night
            Assert.Equal(9, rowsWithTotal.Count);
            // The remaining rows have a title and twelve months. Because German decimals use
            // commas, a count other than 13 would show that a value has spilled across a
            // separator.
            Assert.All(table.Except(rowsWithTotal), l => Assert.Equal(13, l.Split(';').Length));
            var capacityHours = rowsWithTotal.Where(l => l.StartsWith("[key.CapacityHours]")).Select(l => l.Split(';').Last());
            // The last cells of the two capacity-hours rows must be the day total and then the
            // night total, each rounded to a whole number.
            Assert.Equal(new[] { cost.TotalColumn.DayCapacityHours, cost.TotalColumn.NightCapacityHours }.Select(h => Math.Round(h).ToString()), capacityHours);
            // The last total row ends with a closing quote.
            Assert.EndsWith("\"", rowsWithTotal.Last());
        }
    }
}
