/*
 * Turns view models into delimited text: CSV for polynomials, tables, selection lists and annual
 * running cost, plus TSV of a selection list for the clipboard. Each CSV method comes as a pair,
 * and the longer form adds a softwareVersion string after dataVersion. Results are returned as
 * strings, and writing them out is left to the caller.
 */
using SelectBusiness.ViewModels;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.Abstract
{
   public interface ISpreadsheetGenerator
   {
      string GeneratePolynomialsCsv(PolynomialsViewModel polynomials, bool isGlide, string dataVersion);
      string GeneratePolynomialsCsv(PolynomialsViewModel polynomials, bool isGlide, string dataVersion, string softwareVersion);

      string GenerateTablesReportCsv(TablesViewModel tables, ConditionsSettingsViewModel conditions, BaseModelViewModel model, string dataVersion);
      string GenerateTablesReportCsv(TablesViewModel tables, ConditionsSettingsViewModel conditions, BaseModelViewModel model, string dataVersion, string softwareVersion);

      string GenerateSelectionListReportCsv(SelectionListViewModel selectionList, ConditionsSettingsViewModel conditions, string dataVersion);
      string GenerateSelectionListReportCsv(SelectionListViewModel selectionList, ConditionsSettingsViewModel conditions, string dataVersion, string softwareVersion);

      /// <summary>
      /// In the longer overload softwareVersion sits between dataVersion and units, so positional
      /// calls must keep that order.
      /// </summary>
      string GenerateAnnualRunningCostReportCsv(AnnualRunningCostViewModel annualRunningCost, AnnualRunningCostViewModel comparison, ConditionsSettingsViewModel conditions, string dataVersion, MeasurementUnits units);
      string GenerateAnnualRunningCostReportCsv(AnnualRunningCostViewModel annualRunningCost, AnnualRunningCostViewModel comparison, ConditionsSettingsViewModel conditions, string dataVersion, string softwareVersion, MeasurementUnits units);

      string GenerateSelectionListTsvForClipboard(SelectionListViewModel selectionList);
      /// <summary>
      /// This overload adds an int sortColumn to the clipboard output.
      /// </summary>
      string GenerateSelectionListTsvForClipboard(SelectionListViewModel selectionList, int sortColumn);
   }
}
