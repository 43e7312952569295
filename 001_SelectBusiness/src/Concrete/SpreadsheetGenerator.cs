/*
 * Builds delimited text exports from selection view models: polynomial coefficients, performance
 * tables, selection lists, annual running cost reports, and a tab-separated copy of the selection
 * list. The constructor picks a decimal separator and a cell delimiter from a culture matched by
 * two-letter language code, and the CSV generators read those two values for their numbers and
 * cells. Each public export has a shorter overload that passes null for the software version. Each
 * one appends lines to a StringBuilder and hands repeated shapes, such as coefficient rows, table
 * rows and selection list rows, to helpers. Labels are written as literal [key.…] tokens, and most
 * values are wrapped in double quotes so a separator inside a value stays in one cell.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using SelectBusiness.Abstract;

namespace SelectBusiness.Concrete
{
    /// <summary>
    /// Implements ISpreadsheetGenerator. The two separator properties are set only in the
    /// constructor, so one instance keeps the same decimal mark and CSV delimiter for its whole
    /// life; to switch language, build a new instance.
    /// </summary>
    public class SpreadsheetGenerator : ISpreadsheetGenerator
    {
        /// <summary>
        /// Passed to ToRoundedString for most numeric values in the polynomial, tables and
        /// selection list exports. The annual running cost output calls ToRoundedString without it,
        /// and the N0 and plain ToString calls format with the thread's current culture instead.
        /// </summary>
        private string DecimalSeparator { get; set; }
        /// <summary>
        /// Written between cells in every CSV export. The clipboard export does not use it and
        /// writes tabs instead.
        /// </summary>
        private string CsvDelimiter { get; set; }

        /// <summary>
        /// Resolves both separators from one culture so they come from the same locale data. A null
        /// language, or a code that matches no culture, falls back to "." for decimals and ","
        /// between cells.
        /// </summary>
        public SpreadsheetGenerator(string language)
        {
            if (language != null)
            {
                // Takes the first culture, in enumeration order, whose two-letter code equals the
                // argument. The == comparison is ordinal and case-sensitive, so "DE" does not
                // match a culture that reports "de" and falls back to the defaults.
                var languageInfo = CultureInfo.GetCultures(CultureTypes.AllCultures)
                .FirstOrDefault(c => c.TwoLetterISOLanguageName == language);
                // Both ternaries repeat the null test, so an unmatched code gives the same
                // defaults as a null language.
                DecimalSeparator = languageInfo != null ? languageInfo.NumberFormat.NumberDecimalSeparator : ".";
                CsvDelimiter = languageInfo != null ? languageInfo.TextInfo.ListSeparator : ",";
            }
            else
            {
                // Same defaults as an unmatched code, so callers get one consistent fallback.
                DecimalSeparator = ".";
                CsvDelimiter = ",";
            }
        }

        /// <summary>
        /// Passing null for the software version leaves the version cell holding only the data
        /// version.
        /// </summary>
        public string GeneratePolynomialsCsv(PolynomialsViewModel polynomials, bool isGlide, string dataVersion)
        {
            return GeneratePolynomialsCsv(polynomials, isGlide, dataVersion, null);
        }

        /// <summary>
        /// Writes the export in a fixed order: model and refrigerant, version, operating
        /// conditions, the coefficient grid, the formula, and the meaning of X, S and D. Condition
        /// values sit in the third column because each label is followed by two delimiters.
        /// </summary>
        public string GeneratePolynomialsCsv(PolynomialsViewModel polynomials, bool isGlide, string dataVersion, string softwareVersion)
        {
            StringBuilder output = new StringBuilder();

            // The doubled delimiter leaves an empty second cell. With "," the model "M" and
            // refrigerant "R" give "M",,"R".
            output.AppendLine(string.Format("\"{0}\"{2}{2}\"{1}\"", polynomials.ModelName, polynomials.RefrigerantName, CsvDelimiter));
            // The quote opened here is closed after the data version, so the optional software
            // version lands in the same cell. Software "A" and data "B" give [key.Version],"A /
            // B"; without software the result is [key.Version],"B".
            output.AppendFormat("[key.Version]{0}\"", CsvDelimiter);
            if (softwareVersion != null)
            {
                output.Append(string.Format("{0} / ", softwareVersion));
            }
            output.AppendLine(string.Format("{0}\"", dataVersion));
            // Two empty lines separate the header block from the conditions block. The same pair
            // comes again before the coefficient grid.
            output.AppendLine();
            output.AppendLine();
            // "&#176;" is the HTML character reference for the degree sign. Units carrying it are
            // converted so the spreadsheet shows "°" and not the raw entity.
            output.AppendLine(string.Format("[key.LiquidSubcooling]{2}{2}\"{0} {1}\"", polynomials.LiquidSubcooling.ToRoundedString(2, DecimalSeparator), polynomials.TempDiffUnit.Replace("&#176;", "°"), CsvDelimiter));
            // Same two-place rounding and separator as the subcooling line. The "V" suffix is
            // joined to the number without a space.
            output.AppendLine(string.Format("[key.Voltage]{1}{1}\"{0}V\"", polynomials.Voltage.ToRoundedString(2, DecimalSeparator), CsvDelimiter));
            output.AppendLine(string.Format("[key.PowerSupply]{1}{1}\"{0}\"", polynomials.PowerSupplyName, CsvDelimiter));
            // UseSGR picks a suction return temperature, with an absolute temperature unit and no
            // space before it, or a superheat, with a temperature difference unit and a space.
            // Exactly one of the two lines is written.
            if (polynomials.UseSGR)
                output.AppendLine(string.Format("[key.SuctionReturnTemperature]{2}{2}\"{0}{1}\"", polynomials.SuctionReturnTemp.ToRoundedString(2, DecimalSeparator), polynomials.TemperatureUnit.Replace("&#176;", "°"), CsvDelimiter));
            else
                output.AppendLine(string.Format("[key.SuctionSuperheat]{2}{2}\"{0} {1}\"", polynomials.SuctionSuperheat.ToRoundedString(2, DecimalSeparator), polynomials.TempDiffUnit.Replace("&#176;", "°"), CsvDelimiter));
            // N0 formats with the current thread culture, not DecimalSeparator, and rounds to a
            // whole number; for example, 75.4 becomes "75". The quotes keep any group separator
            // inside the cell.
            if (polynomials.IsDigital)
                output.AppendLine(string.Format("[key.PercentLoaded]{1}{1}\"{0}\"", polynomials.PercentLoaded.ToString("N0"), CsvDelimiter));
            // Speed uses the same N0 formatting, followed by " Hz" inside the quoted cell.
            if (polynomials.IsVariableSpeed)
                output.AppendLine(string.Format("[key.Speed]{1}{1}\"{0} Hz\"", polynomials.Speed.ToString("N0"), CsvDelimiter));
            // For glide refrigerants only a label token is written; no value follows it.
            if (isGlide)
                output.AppendLine("[key.DewPoint]");
            output.AppendLine();
            output.AppendLine();

            // polynomials
            output.AppendLine(string.Format("{0}C0{0}C1{0}C2{0}C3{0}C4{0}C5{0}C6{0}C7{0}C8{0}C9", CsvDelimiter));
            // Each coefficient row is followed by an empty line, so the grid alternates data lines
            // and blank lines.
            foreach (var row in polynomials.CoefficientRows)
            {
                output.AppendLine(GeneratePolynomialsRowCsv(row));
                output.AppendLine();
            }

            // The formula sits in the second column. It shows X as a cubic in S and D: a constant,
            // two linear terms, three quadratic terms and four cubic terms, with C0 to C9 in that
            // order.
            output.AppendLine(string.Format("{0}X = C0 + C1*S + C2*D + C3*S^2 + C4*S*D + C5*D^2 + C6*S^3 + C7*D*S^2 +C8*S*D^2 + C9*D^3", CsvDelimiter));
            output.AppendLine();
            // X, S and D are appended as they stand, each inside quotes after an empty first cell.
            output.AppendFormat("{0}\"X = ", CsvDelimiter);
            output.Append(polynomials.X);
            output.AppendLine("\"");
            output.AppendFormat("{0}\"S = ", CsvDelimiter);
            output.Append(polynomials.S);
            output.AppendLine("\"");
            output.AppendFormat("{0}\"D = ", CsvDelimiter);
            output.Append(polynomials.D);
            output.AppendLine("\"");
            output.AppendLine();
            // Closing token after the variables block; nothing follows it in the output.
            output.AppendLine("[key.CoefficientsWarning]");

            return output.ToString();
        }

        /// <summary>
        /// Writes the title cell plus exactly ten coefficient cells, so every row lines up under C0
        /// to C9. Missing coefficients leave empty cells, and coefficients past the tenth are
        /// dropped. Three coefficients give title,"c0","c1","c2" followed by seven bare delimiters.
        /// </summary>
        private string GeneratePolynomialsRowCsv(PolynomialsRowViewModel row)
        {
            StringBuilder output = new StringBuilder();

            //title
            output.Append("[key.");
            // The title becomes a [key.…] token, and the unit follows it after a space in the same
            // unquoted first cell.
            output.Append(row.Title);
            output.Append("] ");
            output.Append(row.Unit);

            // coefficients
            for (int i = 0; i < 10; ++i)
            {
                output.Append(CsvDelimiter);
                // The delimiter above is written even when this check fails, so a short row still
                // yields ten cell positions.
                if (row.Coefficients.Length > i)
                {
                    output.Append("\"");
                    // Twelve places keep the coefficients' precision. The culture's decimal
                    // separator is used, and the surrounding quotes keep it in the cell when it is
                    // the same character as the delimiter.
                    output.Append(row.Coefficients[i].ToRoundedString(12, DecimalSeparator));
                    output.Append("\"");
                }
            }

            return output.ToString();
        }

        /// <summary>
        /// Passes null for the software version, so the version cell holds only the data version.
        /// </summary>
        public string GenerateTablesReportCsv(TablesViewModel tables, ConditionsSettingsViewModel conditions, BaseModelViewModel model, string dataVersion)
        {
            return GenerateTablesReportCsv(tables, conditions, model, dataVersion, null);
        }

        /// <summary>
        /// Writes the conditions block that produced the tables, then each table in turn. Nullable
        /// condition values go through GetValueOrDefault, so a missing value is formatted as zero
        /// instead of throwing.
        /// </summary>
        public string GenerateTablesReportCsv(TablesViewModel tables, ConditionsSettingsViewModel conditions, BaseModelViewModel model, string dataVersion, string softwareVersion)
        {
            StringBuilder output = new StringBuilder();
            
            output.AppendLine();
            output.Append(string.Format("[key.Version]{0}\"", CsvDelimiter));
            if (softwareVersion != null)
            {
                output.Append(string.Format("{0} / ", softwareVersion));
            }
            // Closes the version cell. Three delimiters then put the export date two empty cells
            // further right. DateTime.Now is local time, and the dd-MMM-yy month abbreviation
            // follows the current culture.
            output.AppendLine(string.Format("{0}\"{2}{2}{2}{1}", dataVersion, DateTime.Now.ToString("dd-MMM-yy"), CsvDelimiter));
            output.AppendLine();
            // A missing primary refrigerant prints an empty quoted cell. A missing power supply
            // name prints "?".
            output.AppendLine(string.Format("[key.Refrigerant]{1}\"{0}\"", conditions.PrimaryRefrigerant != null ? conditions.PrimaryRefrigerant.Name : string.Empty, CsvDelimiter));
            output.AppendLine(string.Format("[key.PowerSupply]{1}\"{0}\"", conditions.PowerSupplyName ?? "?", CsvDelimiter));
            // Same choice as in the polynomial export, except that here the value and the unit are
            // joined with no space in both branches.
            if (conditions.UseSgr)
                output.AppendLine(string.Format("[key.SuctionReturnTemperature]{2}\"{0}{1}\"", conditions.SGR.GetValueOrDefault().ToRoundedString(2, DecimalSeparator), conditions.TemperatureUnit.Replace("&#176;", "°"), CsvDelimiter));
            else
                output.AppendLine(string.Format("[key.SuctionSuperheat]{2}\"{0}{1}\"", conditions.Superheat.GetValueOrDefault().ToRoundedString(2, DecimalSeparator), conditions.TempDiffUnit.Replace("&#176;", "°"), CsvDelimiter));
            // && binds tighter than ||, so this reads: not the condensing unit view, or a base
            // model that exists and is HLR. Those cases report a liquid condition; a plain
            // condensing unit view reports the unit name instead.
            if (!conditions.IsCondensingUnitView || conditions.BaseModel != null && conditions.BaseModel.IsHLR)
            {
                if (conditions.UseLiq)
                    output.AppendLine(string.Format("[key.LiquidTemperature]{2}\"{0}{1}\"", conditions.LiquidTemp.GetValueOrDefault().ToRoundedString(2, DecimalSeparator), conditions.TemperatureUnit.Replace("&#176;", "°"), CsvDelimiter));
                else
                    output.AppendLine(string.Format("[key.LiquidSubcooling]{2}\"{0}{1}\"", conditions.Subcooling.GetValueOrDefault().ToRoundedString(2, DecimalSeparator), conditions.TempDiffUnit.Replace("&#176;", "°"), CsvDelimiter));
                // The blank line comes after the liquid row here but before the condensing unit
                // row in the other branch. In both cases the compressor line follows a data line
                // directly.
                output.AppendLine();
            }
            else
            {
                output.AppendLine();
                output.AppendLine(string.Format("[key.CondensingUnit]{1}\"{0}\"", conditions.CondensingUnitName ?? "?", CsvDelimiter));
            }
            output.AppendLine(string.Format("[key.Compressor]{1}\"{0}\"", conditions.CompressorName ?? "?", CsvDelimiter));
            // The loading and speed lines depend on the model's flags, not on the conditions. The
            // percent loaded cell has a space after the delimiter, and SpeedHz is printed without
            // rounding.
            if (model.IsDigital)
                output.AppendLine(string.Format("[key.PercentLoaded]{1} \"{0}\"", conditions.PercentLoaded, CsvDelimiter));
            if (model.IsVariableSpeed)
                output.AppendLine(string.Format("[key.Speed]{1}\"{0}Hz\"", conditions.SpeedHz, CsvDelimiter));
            output.AppendLine();
            // Each table from GenerateTableCsv is followed by an empty line.
            foreach (var row in tables.Tables)
            {
                output.AppendLine(GenerateTableCsv(row));
                output.AppendLine();
            }
            return output.ToString();
        }

        /// <summary>
        /// Passes null for the software version, so only the data version is printed.
        /// </summary>
        public string GenerateSelectionListReportCsv(SelectionListViewModel selectionList, ConditionsSettingsViewModel conditions, string dataVersion)
        {
            return GenerateSelectionListReportCsv(selectionList, conditions, dataVersion, null);
        }

        /// <summary>
        /// Writes the selection list export in three parts. First comes the conditions block, then
        /// a header row whose columns depend on the view and the list's flags, then one row per
        /// valid compressor.
        /// </summary>
        public string GenerateSelectionListReportCsv(SelectionListViewModel selectionList, ConditionsSettingsViewModel conditions, string dataVersion, string softwareVersion)
        {
            StringBuilder output = new StringBuilder();

            // Transcritical mode needs all of the following: a view that reports liquid
            // conditions, the IsTranscrit flag, and a CO2 primary refrigerant. It also needs a
            // condensing value at or above the refrigerant's critical value, compared as a
            // temperature or a pressure according to CondIsTemp. A lifted nullable comparison
            // returns false when the value is null, so a missing value never qualifies. For
            // example, a CondensingTemp of 35 against a CritTemp of 31 qualifies; null does not.
            bool isTrans = (!conditions.IsCondensingUnitView || (conditions.BaseModel != null && conditions.BaseModel.IsHLR)) && conditions.IsTranscrit && conditions.PrimaryRefrigerant.IsCO2 &&
                ((conditions.CondIsTemp && conditions.CondensingTemp >= conditions.PrimaryRefrigerant.CritTemp && conditions.CondensingTemp != null) ||
                (!conditions.CondIsTemp && conditions.CondensingPressure >= conditions.PrimaryRefrigerant.CritPress && conditions.CondensingPressure != null));

            output.AppendLine();
            output.AppendFormat("[key.Version]{0}\"", CsvDelimiter);
            if (softwareVersion != null)
            {
                output.Append(string.Format("{0} / ", softwareVersion));
            }
            // Same version and date layout as the tables report.
            output.AppendLine(string.Format("{0}\"{2}{2}{2}{1}", dataVersion, DateTime.Now.ToString("dd-MMM-yy"), CsvDelimiter));
            output.AppendLine();
            // Unlike the tables report, this prints RefrigerantNames, and it has no fallback when
            // that is null.
            output.AppendLine(string.Format("[key.Refrigerant]{1}\"{0}\"", conditions.RefrigerantNames, CsvDelimiter));
            output.AppendLine(string.Format("[key.PowerSupply]{1}\"{0}\"", conditions.PowerSupplyName ?? "?", CsvDelimiter));
            // The evaporating condition is a temperature or a pressure. Pressure units are printed
            // as given, after a space, and skip the degree substitution.
            if (conditions.EvapIsTemp)
                output.AppendLine(string.Format("[key.EvaporatingTemperature]{2}\"{0}{1}\"", conditions.EvaporatingTemp.GetValueOrDefault().ToRoundedString(2, DecimalSeparator), conditions.TemperatureUnit.Replace("&#176;", "°"), CsvDelimiter));
            else
                output.AppendLine(string.Format("[key.EvaporatingPressure]{2}\"{0} {1}\"", conditions.EvaporatingPressure.GetValueOrDefault().ToRoundedString(2, DecimalSeparator), conditions.PressureUnit, CsvDelimiter));
            // Four-way choice for the condensing side; the first match wins. A plain condensing
            // unit view prints the ambient temperature. Otherwise, transcritical mode prints a
            // discharge pressure taken from CondensingPressure. Otherwise the temperature or the
            // pressure is printed according to CondIsTemp.
            if (conditions.IsCondensingUnitView && (conditions.BaseModel == null || !conditions.BaseModel.IsHLR))
                output.AppendLine(string.Format("[key.Ambient]{2}\"{0}{1}\"", conditions.Ambient.GetValueOrDefault().ToRoundedString(2, DecimalSeparator), conditions.TemperatureUnit.Replace("&#176;", "°"), CsvDelimiter));
            else if (isTrans)
                output.AppendLine(string.Format("[key.DischargePressure]{2}\"{0} {1}\"", conditions.CondensingPressure.GetValueOrDefault().ToRoundedString(2, DecimalSeparator), conditions.PressureUnit, CsvDelimiter));
            else if (conditions.CondIsTemp)
                output.AppendLine(string.Format("[key.CondensingTemperature]{2}\"{0}{1}\"", conditions.CondensingTemp.GetValueOrDefault().ToRoundedString(2, DecimalSeparator), conditions.TemperatureUnit.Replace("&#176;", "°"), CsvDelimiter));
            else
                output.AppendLine(string.Format("[key.CondensingPressure]{2}\"{0} {1}\"", conditions.CondensingPressure.GetValueOrDefault().ToRoundedString(2, DecimalSeparator), conditions.PressureUnit, CsvDelimiter));
            // Suction condition, formatted exactly as in the tables report.
            if (conditions.UseSgr)
                output.AppendLine(string.Format("[key.SuctionReturnTemperature]{2}\"{0}{1}\"", conditions.SGR.GetValueOrDefault().ToRoundedString(2, DecimalSeparator), conditions.TemperatureUnit.Replace("&#176;", "°"), CsvDelimiter));
            else
                output.AppendLine(string.Format("[key.SuctionSuperheat]{2}\"{0}{1}\"", conditions.Superheat.GetValueOrDefault().ToRoundedString(2, DecimalSeparator), conditions.TempDiffUnit.Replace("&#176;", "°"), CsvDelimiter));
            // This is the inverse of the ambient test above, so liquid-side lines appear only when
            // no ambient line was written. In transcritical mode CoolGasTemp replaces both liquid
            // options.
            if (!conditions.IsCondensingUnitView || (conditions.BaseModel != null && conditions.BaseModel.IsHLR))
            {
                if (isTrans)
                    output.AppendLine(string.Format("[key.CoolGasTemp]{2}\"{0}{1}\"", conditions.CoolGasTemp.GetValueOrDefault().ToRoundedString(2, DecimalSeparator), conditions.TemperatureUnit.Replace("&#176;", "°"), CsvDelimiter));
                else if (conditions.UseLiq)
                    output.AppendLine(string.Format("[key.LiquidTemperature]{2}\"{0}{1}\"", conditions.LiquidTemp.GetValueOrDefault().ToRoundedString(2, DecimalSeparator), conditions.TemperatureUnit.Replace("&#176;", "°"), CsvDelimiter));
                else
                    output.AppendLine(string.Format("[key.LiquidSubcooling]{2}\"{0}{1}\"", conditions.Subcooling.GetValueOrDefault().ToRoundedString(2, DecimalSeparator), conditions.TempDiffUnit.Replace("&#176;", "°"), CsvDelimiter));
            }
            output.AppendLine();
            // The required capacity is printed as given, without rounding. The loading and speed
            // lines that follow use the same list flags that add the matching header and row cells
            // below.
            output.AppendLine(string.Format("[key.RequiredCapacity]{1}\"{0}\"", conditions.Requirement, CsvDelimiter));
            if (selectionList.HasLoadingColumn)
                output.AppendLine(string.Format("[key.PercentLoaded]{1}\"{0}\"", conditions.PercentLoaded, CsvDelimiter));
            if (selectionList.HasSpeedColumn)
                output.AppendLine(string.Format("[key.Speed]{1}\"{0}Hz\"", conditions.SpeedHz, CsvDelimiter));

            output.AppendLine();
            // header row
            if (conditions.IsCondensingUnitView && (conditions.BaseModel == null || !conditions.BaseModel.IsHLR))
                output.AppendFormat("[key.CondensingUnit]{0}", CsvDelimiter);
            if (conditions.BaseModel != null && conditions.BaseModel.IsHLR)
                output.Append("[key.CondensingUnit]");
            else
                output.Append("[key.Compressor]");
            // The optional column headers are added in the same order the row writer adds
            // refrigerant, loading and speed cells.
            if (selectionList.HasRefrigerantColumn)
                output.AppendFormat("{0}[key.Refrigerant]", CsvDelimiter);
            if (selectionList.HasLoadingColumn)
                output.AppendFormat("{0}[key.PercentLoaded]", CsvDelimiter);
            if (selectionList.HasSpeedColumn)
                output.AppendFormat("{0}[key.Speed]", CsvDelimiter);
            // Headers and sub-headers are read by the same index, so DataColumnSubHeaders needs at
            // least as many entries as DataColumnHeaders. Each cell reads "[key.Header]
            // SubHeader".
            for (int i = 0; i < selectionList.DataColumnHeaders.Count; ++i)
            {
                output.AppendFormat("{0}[key.", CsvDelimiter);
                output.Append(selectionList.DataColumnHeaders[i]);
                output.Append("] ");
                output.Append(selectionList.DataColumnSubHeaders[i]);
            }
            output.AppendLine();

            // Only ValidCompressors are exported here, with the CSV delimiter and an empty string
            // for blank data cells.
            foreach (var row in selectionList.ValidCompressors)
            {
                // The row writer receives the same three column flags that shaped the header,
                // which keeps the cell counts equal.
                output.AppendLine(GenerateSelectionListRow(row, selectionList.HasLoadingColumn, selectionList.HasSpeedColumn, selectionList.HasRefrigerantColumn, CsvDelimiter, string.Empty));
            }

            return output.ToString();
        }

        /// <summary>
        /// Used by both the CSV export and the clipboard export; only the delimiter and the
        /// emptyCell text differ. It writes the base model name unquoted, then the optional
        /// compressor, refrigerant, loading and speed cells, then one quoted cell per RowData
        /// entry.
        /// </summary>
        protected string GenerateSelectionListRow(SelectionListItemViewModel row, bool hasLoadingColumn, bool hasSpeedColumn, bool multipleRefrigerants, string delimiter, string emptyCell)
        {
            StringBuilder output = new StringBuilder();

            output.Append(row.BaseModelName);
            // A row that is neither a compressor nor HLR gets its compressor name as the second
            // cell. This matches the extra condensing unit header column.
            if (!row.IsCompressor && !row.IsHLR)
            {
                // condensing unit
                output.Append(delimiter);
                output.Append("\"");
                output.Append(row.CompressorName);
                output.Append("\"");
            }
            if (multipleRefrigerants)
            {
                output.Append(delimiter);
                output.Append("\"");
                output.Append(row.RefrigerantName);
                output.Append("\"");
            }

            // loading
            if (hasLoadingColumn)
            {
                // The delimiter is written whenever the column exists, even for rows without
                // digital loading. The empty cell keeps later data under the right header; the
                // speed block below works the same way.
                output.Append(delimiter);
                if (row.IsDigital)
                {
                    output.Append("\"");
                    output.Append(row.Loading);
                    output.Append("\"");
                }
            }

            // speed
            if (hasSpeedColumn)
            {
                output.Append(delimiter);
                if (row.IsVariableSpeed)
                {
                    output.Append("\"");
                    output.Append(row.Speed);
                    output.Append("\"");
                }
            }

            // data
            foreach (var item in row.RowData)
            {
                // Null or whitespace values are replaced by emptyCell inside the quotes. The CSV
                // export passes "", giving "", and the clipboard export passes "-", giving "-".
                output.Append(delimiter);
                output.Append("\"");
                if (string.IsNullOrWhiteSpace(item)) 
                    output.Append(emptyCell);
                else
                    output.Append(item);
                output.Append("\"");
            }
            return output.ToString();
        }

        /// <summary>
        /// Builds a short header block: the data version with the export date, the refrigerant
        /// names, and the power supply. It takes no software version.
        /// </summary>
        protected string GenerateReportHeaderCsv(ConditionsSettingsViewModel conditions, string dataVersion)
        {
            StringBuilder output = new StringBuilder();

            output.AppendLine();
            output.AppendLine(string.Format("[key.Version],\"{0}\"{2}{2}{2}{1}", dataVersion, DateTime.Now.ToString("dd-MMM-yy"), CsvDelimiter));
            output.AppendLine();
            output.AppendLine(string.Format("[key.Refrigerant]{1}\"{0}\"", conditions.RefrigerantNames, CsvDelimiter));
            output.AppendLine(string.Format("[key.PowerSupply]{1}\"{0}\"", conditions.PowerSupplyName ?? "?", CsvDelimiter));

            return output.ToString();
        }

        /// <summary>
        /// Writes one table: a header line, then one line per row from GenerateTableRowCsv.
        /// </summary>
        protected string GenerateTableCsv(TableViewModel table)
        {
            StringBuilder output = new StringBuilder();

            // This delimiter, plus the one written before each header, puts the first header in
            // the third column. Two headers give ,,"h1","h2", which lines up with the title and
            // row-header cells written by GenerateTableRowCsv.
            output.Append(CsvDelimiter);

            // header
            foreach (var item in table.ColumnHeaders)
            {
                output.Append(CsvDelimiter);
                output.Append("\"");
                // Column headers get the same degree-sign substitution as the units in the
                // conditions block.
                output.Append(item.Replace("&#176;", "°"));
                output.Append("\"");
            }

            output.AppendLine();

            for (int i = 0; i < table.RowData.Count; ++i)
            {
                // A row flagged as a transcritical header is preceded by an extra line with "Tgc"
                // in the second cell.
                if (table.RowData[i].IsTranscritHeader)
                {
                    output.AppendLine(string.Format("{0}Tgc", CsvDelimiter));
                } 
                string rowtitle = string.Empty;
                // Only the fourth row (index 3) carries the table name and unit, so a table with
                // fewer than four rows gets no title text. The degree replacement runs on the
                // formatted title, so an entity in the unit is converted.
                if (i == 3)
                {
                    rowtitle = string.Format("[key.{0}] {1}",
                        table.DisplayName,
                        table.Unit).Replace("&#176;", "°");
                }
                output.AppendLine(GenerateTableRowCsv(table.RowData[i], rowtitle));
            }

            return output.ToString();
        }

        /// <summary>
        /// Writes "title","header" followed by one quoted cell per value. Values rejected by
        /// double.TryParse under the current culture, including null, become empty quoted cells;
        /// for example, "n/a" becomes "". Accepted values keep their original text and are not
        /// reformatted.
        /// </summary>
        protected string GenerateTableRowCsv(TableRowViewModel row, string rowTitle)
        {
            StringBuilder output = new StringBuilder();

            // The opening quote here and the quote at the start of the format below enclose the
            // title. The header cell is closed after row.Header.
            output.Append("\"");

            // title
            output.Append(rowTitle);
            output.AppendFormat("\"{0}\"", CsvDelimiter);

            output.Append(row.Header);
            output.Append("\"");

            // values
            foreach (var item in row.RowValues)
            {
                output.AppendFormat("{0}\"", CsvDelimiter);
                double value;
                bool isNumericData = double.TryParse(item, out value);
                if (isNumericData)
                {
                    output.Append(item ?? string.Empty);
                }
                else
                {
                    output.Append(string.Empty);
                }
                output.Append("\"");
            }

            return output.ToString();
        }

        /// <summary>
        /// Passes null for the software version, so the header shows only the data version.
        /// </summary>
        public string GenerateAnnualRunningCostReportCsv(AnnualRunningCostViewModel annualRunningCost, AnnualRunningCostViewModel comparison, ConditionsSettingsViewModel conditions, string dataVersion, MeasurementUnits units)
        {
            return GenerateAnnualRunningCostReportCsv(annualRunningCost, comparison, conditions, dataVersion, null, units);
        }

        /// <summary>
        /// Assembles the report from the shared header, the load and unit lines, the electricity
        /// costs and the default case table. A comparison header and table in the same layout
        /// follow only when comparison is non-null. Loads and costs are rounded to two places
        /// without passing DecimalSeparator.
        /// </summary>
        public string GenerateAnnualRunningCostReportCsv(AnnualRunningCostViewModel annualRunningCost, AnnualRunningCostViewModel comparison, ConditionsSettingsViewModel conditions, string dataVersion, string softwareVersion, MeasurementUnits units)
        {
            StringBuilder output = new StringBuilder();
            output.Append(GetAnnualRunningCostHeaderCsv(conditions, dataVersion, softwareVersion, units));
            output.AppendLine(string.Format("[key.Load]{1}\"{0}kW\"", annualRunningCost.Load.ToRoundedString(2), CsvDelimiter));
            output.AppendLine(string.Format("[key.Nightload]{1}\"{0}kW\"", annualRunningCost.NightLoad.ToRoundedString(2), CsvDelimiter));
            // Only IsCondensingUnitView chooses between the condensing unit and compressor lines
            // here, with no HLR check. The condensing unit cell has a space after the delimiter.
            if (conditions.IsCondensingUnitView)
                output.AppendLine(string.Format("[key.CondensingUnit]{1} \"{0}\"", conditions.CondensingUnitName, CsvDelimiter));
            else
                output.AppendLine(string.Format("[key.Compressor]{1}\"{0}\"", conditions.CompressorName, CsvDelimiter));
            output.AppendLine();
            // The currency is appended straight after the rounded cost, inside the same quoted
            // cell.
            output.AppendLine(string.Format("[key.DayElectricityCost]{2}\"{0}{1}\"", conditions.DayElectricityCost.ToRoundedString(2), conditions.Currency, CsvDelimiter));
            output.AppendLine(string.Format("[key.NightElectricityCost]{2}\"{0}{1}\"", conditions.NightElectricityCost.ToRoundedString(2), conditions.Currency, CsvDelimiter));
            output.AppendLine();
            output.AppendLine();
            output.AppendLine(GetAnnualRunningCostTableCsv(annualRunningCost, conditions.Currency, "[key.DefaultCase]"));

            // The comparison block uses the same currency from conditions but has its own
            // refrigerant, evaporating and superheat lines.
            if (comparison != null)
            {
                output.AppendLine();
                output.AppendLine();
                output.AppendLine("[key.ComparisonCase]");
                output.AppendLine();
                output.AppendLine(GetAnnualRunningCostComparisonHeaderCsv(comparison));
                output.AppendLine(GetAnnualRunningCostTableCsv(comparison, conditions.Currency, "[key.ComparisonCase]"));
            }

            return output.ToString();
        }

        /// <summary>
        /// Converts condition values to SI through UnitConversions with the caller's units, so this
        /// header prints °C and K whatever units the conditions hold. Suction and discharge line
        /// drops and useful superheat appear only in the system view.
        /// </summary>
        private string GetAnnualRunningCostHeaderCsv(ConditionsSettingsViewModel conditions, string dataVersion, string softwareVersion, MeasurementUnits units)
        {
            StringBuilder output = new StringBuilder();

            output.AppendLine();
            output.Append(string.Format("[key.Version]{0}\"", CsvDelimiter));
            if (softwareVersion != null)
            {
                output.Append(string.Format("{0} / ", softwareVersion));
            }
            output.AppendLine(string.Format("{0}\"{2}{2}{2}{1}", dataVersion, DateTime.Now.ToString("dd-MMM-yy"), CsvDelimiter));
            output.AppendLine();
            output.AppendLine(string.Format("[key.Refrigerant]{1}\"{0}\"", conditions.PrimaryRefrigerant != null ? conditions.PrimaryRefrigerant.Name : string.Empty, CsvDelimiter));
            output.AppendLine(string.Format("[key.PowerSupply]{1}\"{0}\"", conditions.PowerSupplyName ?? "?", CsvDelimiter));
            output.AppendLine(string.Format("[key.Location]{1}\"{0}\"", conditions.Location, CsvDelimiter));
            output.AppendLine();
            if (conditions.SystemView)
            {
                output.AppendLine(string.Format("[key.SuctionLinePd]{1}\"{0}K\"", UnitConversions.ConvertToSI(conditions.SuctionLinePd.GetValueOrDefault(), Params.TempDiff, units).ToRoundedString(2), CsvDelimiter));
                output.AppendLine(string.Format("[key.DischargeLinePd]{1}\"{0}K\"", UnitConversions.ConvertToSI(conditions.DischargeLinePd.GetValueOrDefault(), Params.TempDiff, units).ToRoundedString(2), CsvDelimiter));
                output.AppendLine(string.Format("[key.UsefulSuperheat]{1}\"{0}K\"", UnitConversions.ConvertToSI(conditions.UsefulSuperheat.GetValueOrDefault(), Params.TempDiff, units).ToRoundedString(2), CsvDelimiter));
                // Vapour injection models add a liquid line temperature rise. It is written as one
                // quoted cell holding both label and value, and it is not passed through
                // UnitConversions.
                if (conditions.BaseModel.IsVapourInjection)
                {
                    output.AppendLine(string.Format("\"[key.LiquidLineTempRise] {0}K\"", (conditions.LiquidLineTempRise.GetValueOrDefault()).ToRoundedString(2))); ;
                }

            }
            output.AppendLine();
            // The evaporating temperature is converted with Params.CondTemp and the superheat with
            // Params.TempDiff. The closing token then ends the header block.
            output.AppendLine(string.Format("[key.EvaporatingTemperature]{1}\"{0}°C\"", UnitConversions.ConvertToSI(conditions.EvaporatingTemp.GetValueOrDefault(), Params.CondTemp, units).ToRoundedString(2), CsvDelimiter));
            output.AppendLine(string.Format("[key.SuctionSuperheat]{1}\"{0}K\"", UnitConversions.ConvertToSI(conditions.Superheat.GetValueOrDefault(), Params.TempDiff, units).ToRoundedString(2), CsvDelimiter));
            output.AppendLine("[key.LiquidSubcoolingIncluded]");
            output.AppendLine();
            return output.ToString();
        }

        /// <summary>
        /// Prints the comparison case's values as stored, under fixed °C and K labels and with no
        /// unit conversion.
        /// </summary>
        private string GetAnnualRunningCostComparisonHeaderCsv(AnnualRunningCostViewModel comparison)
        {
            StringBuilder output = new StringBuilder();

            output.AppendLine(string.Format("[key.Refrigerant]{1}\"{0}\"", comparison.RefrigerantName, CsvDelimiter));
            output.AppendLine(string.Format("[key.EvaporatingTemperature]{1}\"{0}°C\"", comparison.EvapTemp.ToRoundedString(2), CsvDelimiter));
            output.AppendLine(string.Format("[key.SuctionSuperheat]{1}\"{0}K\"", comparison.SuctionSuperheat.ToRoundedString(2), CsvDelimiter));
            output.AppendLine("[key.LiquidSubcoolingIncluded]");
            output.AppendLine();
            return output.ToString();
        }

        /// <summary>
        /// Writes a grid with one column per Details entry and a final total column. The title row
        /// numbers the entries from 1, so three entries give title,1,2,3,[key.Total]. Rows built as
        /// delimiter-then-value stop after the last entry and leave the total cell empty. Rows
        /// built as value-then-delimiter end with the matching TotalColumn figure under
        /// [key.Total].
        /// </summary>
        private string GetAnnualRunningCostTableCsv(AnnualRunningCostViewModel annualRunningCost, string currency, string title)
        {
            StringBuilder output = new StringBuilder();

            output.Append(title);
            output.Append(CsvDelimiter);
            // The loop starts at 1 so the numbering is one-based; with no Details the row is just
            // the title, a delimiter and the total label.
            for (int i = 1; i <= annualRunningCost.Details.Count; i++)
            {
                output.Append(i);
                output.Append(CsvDelimiter);
            }
            output.AppendLine("[key.Total]");

            output.Append("[key.Ambient] °C");
            foreach (var column in annualRunningCost.Details)
            {
                output.Append(CsvDelimiter);
                // Errored entries keep their delimiter but leave the cell empty, so later values
                // stay under their column numbers.
                if (!column.IsError)
                {
                    output.Append("\"");
                    output.Append(column.AmbientTemperature.ToRoundedString(0));
                    output.Append("\"");
                }
            }
            output.AppendLine();

            output.Append("[key.CondensingTemperature] °C");
            foreach (var column in annualRunningCost.Details)
            {
                output.Append(CsvDelimiter);
                if (!column.IsError)
                {
                    output.Append("\"");
                    output.Append(column.CondensingTemperature.ToRoundedString(0));
                    output.Append("\"");
                }
            }
            output.AppendLine();

            output.Append("[key.Capacity] kW");
            foreach (var column in annualRunningCost.Details)
            {
                output.Append(CsvDelimiter);
                if (!column.IsError)
                {
                    output.Append("\"");
                    output.Append(column.Capacity.ToRoundedString(2));
                    output.Append("\"");
                }
            }
            output.AppendLine();

            output.Append("[key.Power] kW");
            foreach (var column in annualRunningCost.Details)
            {
                output.Append(CsvDelimiter);
                if (!column.IsError)
                {
                    output.Append("\"");
                    output.Append(column.Power.ToRoundedString(2));
                    output.Append("\"");
                }
            }
            output.AppendLine();

            output.Append("[key.HeatRejection] kW");
            foreach (var column in annualRunningCost.Details)
            {
                output.Append(CsvDelimiter);
                if (!column.IsError)
                {
                    output.Append("\"");
                    output.Append(column.HeatRejection.ToRoundedString(2));
                    output.Append("\"");
                }
            }
            output.AppendLine();

            // The day section repeats the per-entry rows with daytime figures. Totals are written
            // only for hours, capacity hours, input and heat rejection.
            output.AppendLine("[key.Daytime]");
            output.AppendFormat("[key.Hours]{0}", CsvDelimiter);
            foreach (var column in annualRunningCost.Details)
            {
                if (!column.IsError)
                {
                    output.Append("\"");
                    output.Append(column.DayHours.ToString());
                    output.Append("\"");
                }
                output.Append(CsvDelimiter);
            }
            // The hours total is written unquoted, using plain ToString.
            output.AppendLine(annualRunningCost.TotalColumn.DayHours.ToString());

            output.Append("[key.Load] kW");
            foreach (var column in annualRunningCost.Details)
            {
                output.Append(CsvDelimiter);
                if (!column.IsError)
                {
                    output.Append("\"");
                    output.Append(column.DayLoad.ToRoundedString(1));
                    output.Append("\"");
                }
            }
            output.AppendLine();

            // Run time percentages are rounded to whole numbers and have no total cell.
            output.Append("[key.PercentageRunTime]");
            foreach (var column in annualRunningCost.Details)
            {
                output.Append(CsvDelimiter);
                if (!column.IsError)
                {
                    output.Append("\"");
                    output.Append(column.DayRunTimePercentage.ToRoundedString(0));
                    output.Append("\"");
                }
            }
            output.AppendLine();

            // The label already includes the first delimiter, so each value is followed by a
            // delimiter and the total lands in the last column.
            output.AppendFormat("[key.CapacityHours] kWh{0}", CsvDelimiter);
            foreach (var column in annualRunningCost.Details)
            {
                if (!column.IsError)
                {
                    output.Append("\"");
                    output.Append(column.DayCapacityHours.ToRoundedString(0));
                    output.Append("\"");
                }
                output.Append(CsvDelimiter);
            }
            output.AppendLine(annualRunningCost.TotalColumn.DayCapacityHours.ToRoundedString(0));

            output.AppendFormat("[key.Input] kWh{0}", CsvDelimiter);
            foreach (var column in annualRunningCost.Details)
            {
                if (!column.IsError)
                {
                    output.Append("\"");
                    output.Append(column.DayInputKWH.ToRoundedString(0));
                    output.Append("\"");
                }
                output.Append(CsvDelimiter);
            }
            output.AppendLine(annualRunningCost.TotalColumn.DayInputKWH.ToRoundedString(0));

            output.AppendFormat("[key.HeatRejection] kWh{0}", CsvDelimiter);
            foreach (var column in annualRunningCost.Details)
            {
                if (!column.IsError)
                {
                    output.Append("\"");
                    output.Append(column.DayHeatRejectionKWH.ToRoundedString(0));
                    output.Append("\"");
                }
                output.Append(CsvDelimiter);
            }
            output.AppendLine(annualRunningCost.TotalColumn.DayHeatRejectionKWH.ToRoundedString(0));

            // The night section mirrors the day section row for row, using the night fields of
            // each entry and of TotalColumn.
            output.AppendLine("[key.Nighttime]");
            output.AppendFormat("[key.Hours]{0}", CsvDelimiter);
            foreach (var column in annualRunningCost.Details)
            {
                if (!column.IsError)
                {
                    output.Append("\"");
                    output.Append(column.NightHours.ToString());
                    output.Append("\"");
                }
                output.Append(CsvDelimiter);
            }
            output.AppendLine(annualRunningCost.TotalColumn.NightHours.ToString());

            output.Append("[key.Load] kW");
            foreach (var column in annualRunningCost.Details)
            {
                output.Append(CsvDelimiter);
                if (!column.IsError)
                {
                    output.Append("\"");
                    output.Append(column.NightLoad.ToRoundedString(1));
                    output.Append("\"");
                }
            }
            output.AppendLine();

            output.Append("[key.PercentageRunTime]");
            foreach (var column in annualRunningCost.Details)
            {
                output.Append(CsvDelimiter);
                if (!column.IsError)
                {
                    output.Append("\"");
                    output.Append(column.NightRunTimePercentage.ToRoundedString(0));
                    output.Append("\"");
                }
            }
            output.AppendLine();

            output.AppendFormat("[key.CapacityHours] kWh{0}", CsvDelimiter);
            foreach (var column in annualRunningCost.Details)
            {
                if (!column.IsError)
                {
                    output.Append("\"");
                    output.Append(column.NightCapacityHours.ToRoundedString(0));
                    output.Append("\"");
                }
                output.Append(CsvDelimiter);
            }
            output.AppendLine(annualRunningCost.TotalColumn.NightCapacityHours.ToRoundedString(0));

            output.AppendFormat("[key.Input] kWh{0}", CsvDelimiter);
            foreach (var column in annualRunningCost.Details)
            {
                if (!column.IsError)
                {
                    output.Append("\"");
                    output.Append(column.NightInputKWH.ToRoundedString(0));
                    output.Append("\"");
                }
                output.Append(CsvDelimiter);
            }
            output.AppendLine(annualRunningCost.TotalColumn.NightInputKWH.ToRoundedString(0));

            output.AppendFormat("[key.HeatRejection] kWh{0}", CsvDelimiter);
            foreach (var column in annualRunningCost.Details)
            {
                if (!column.IsError)
                {
                    output.Append("\"");
                    output.Append(column.NightHeatRejectionKWH.ToRoundedString(0));
                    output.Append("\"");
                }
                output.Append(CsvDelimiter);
            }
            output.Append("\"");
            output.Append(annualRunningCost.TotalColumn.NightHeatRejectionKWH.ToRoundedString(0));
            output.Append("\"");
            output.AppendLine();

            // The summary lines appear only when the whole case has no error; otherwise the error
            // tooltip text is written on a line by itself. Each summary value passes through
            // RemoveThousandsSeparator before it is quoted.
            if (!annualRunningCost.IsError)
            {
                output.AppendLine(string.Format("[key.AnnualRunningCost] {0}{2}\"{1}\"", currency, annualRunningCost.AnnualRunningCost.RemoveThousandsSeparator(), CsvDelimiter));
                output.AppendLine(string.Format("[key.AnnualInput] kWh{1}\"{0}\"", annualRunningCost.AnnualInput.RemoveThousandsSeparator(), CsvDelimiter));
                output.AppendLine(string.Format("[key.SeasonalEfficiency]{1}\"{0}\"", annualRunningCost.SeasonalEfficiency.RemoveThousandsSeparator(), CsvDelimiter));
                output.AppendLine(string.Format("[key.HeatRejection] kWh{1}\"{0}\"", annualRunningCost.AnnualHeatRejection.RemoveThousandsSeparator(), CsvDelimiter));
            }
            else
            {
                output.AppendLine(annualRunningCost.ErrorToolTip);
            }

            return output.ToString();
        }

        /// <summary>
        /// The default sort column is -1, which matches no sorting branch, so rows keep the order
        /// of AllCompressors.
        /// </summary>
        public string GenerateSelectionListTsvForClipboard(SelectionListViewModel selectionList)
        {
            return GenerateSelectionListTsvForClipboard(selectionList, -1);
        }

        /// <summary>
        /// Builds tab-separated text of the selection list: a header, then every row of
        /// AllCompressors, not only the valid ones, ordered by the chosen column. Rows come from
        /// GenerateSelectionListRow with a tab delimiter and "-" for blank cells, so the cells
        /// still carry double quotes.
        /// </summary>
        public string GenerateSelectionListTsvForClipboard(SelectionListViewModel selectionList, int sortColumn)
        {
            StringBuilder output = new StringBuilder();
            // header row
            if (selectionList.IsCondensingUnitView)
                output.Append("[key.CondensingUnit]\t");
            output.Append("[key.Compressor]");
            if (selectionList.HasRefrigerantColumn)
                output.Append("\t[key.Refrigerant]");
            if (selectionList.HasLoadingColumn)
                output.Append("\t[key.PercentLoaded]");
            if (selectionList.HasSpeedColumn)
                output.Append("\t[key.Speed]");
            for (int i = 0; i < selectionList.DataColumnHeaders.Count; ++i)
            {
                output.Append("\t[key.");
                output.Append(selectionList.DataColumnHeaders[i]);
                output.Append("] ");
                output.Append(selectionList.DataColumnSubHeaders[i]);
            }
            output.AppendLine();

            // order the rows as per the datagrid
            List<SelectionListItemViewModel> sortedRows = new List<SelectionListItemViewModel>();
            sortedRows.AddRange(selectionList.AllCompressors);
            // Sort indexes follow the grid's column positions. Index 0 is the base model. Index 1
            // is the base model in compressor view, or the compressor name in condensing unit
            // view. Indexes 2, 3 and 4 are refrigerant, loading and speed, each applied only when
            // that column exists. Indexes 5 to 10 are the data columns. OrderBy is stable and
            // ascending, and an index that matches no branch leaves the order unchanged.
            if (sortColumn == 0 || (sortColumn == 1 && !selectionList.IsCondensingUnitView))
                sortedRows = sortedRows.OrderBy(m => m.BaseModelName).ToList();
            if (sortColumn == 1 && selectionList.IsCondensingUnitView)
                sortedRows = sortedRows.OrderBy(m => m.CompressorName).ToList();
            if (sortColumn == 2 && selectionList.HasRefrigerantColumn)
                sortedRows = sortedRows.OrderBy(m => m.RefrigerantName).ToList();
            if (sortColumn == 3 && selectionList.HasLoadingColumn)
                sortedRows = sortedRows.OrderBy(m => m.Loading).ToList();
            if (sortColumn == 4 && selectionList.HasSpeedColumn)
                sortedRows = sortedRows.OrderBy(m => m.Speed).ToList();
            // The first five grid columns come before the data columns, so the index is shifted by
            // five. For example, a sortColumn of 7 sorts by RowSortData[2], the third data column.
            if (sortColumn > 4 && sortColumn <= 10)
                sortedRows = sortedRows.OrderBy(m => m.RowSortData[sortColumn - 5]).ToList();
            // data rows
            foreach (var row in sortedRows)
            {
                // Each row gets the same column flags as the header, with a tab between cells and
                // "-" in place of blank data.
                output.AppendLine(GenerateSelectionListRow(row, selectionList.HasLoadingColumn, selectionList.HasSpeedColumn, selectionList.HasRefrigerantColumn, "\t", "-"));
            }

            return output.ToString();
        }
    }
}
