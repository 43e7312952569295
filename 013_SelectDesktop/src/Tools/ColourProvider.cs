/*
 * Supplies two lookup tables of colour strings in #AARRGGBB form, all fully opaque. One is keyed
 * by error condition name and the other by table quantity name. Each call builds a new dictionary,
 * so a caller may change its copy without affecting other callers.
 */
using System.Collections.Generic;

namespace SelectDesktop.Tools
{
    public static class ColourProvider
    {
        public static Dictionary<string, string> GetErrorColours()
        {
            // Keys use the default case-sensitive comparer, so a lookup must match the spelling
            // exactly, and reading an unknown key through the indexer throws KeyNotFoundException.
            Dictionary<string, string> errorColours = new Dictionary<string, string>();
            // Assignment through the indexer rather than Add means a repeated key would overwrite
            // the earlier entry instead of throwing.
            errorColours["NoError"] = "#ffffffff";
            errorColours["NeedsFan"] = "#fffdD5FB";
            errorColours["LowSuperheatRiskZone"] = "#fff5deb7";
            errorColours["Engineering"] = "#ffffff00";
            errorColours["NeedsMaxSup"] = "#ffAFD2E7";
            errorColours["HighSuperheat"] = "#ffBAFCD8";
            // Several conditions share a colour, as here with HighSuperheat, so a colour alone
            // cannot identify which condition it came from.
            errorColours["FirstFatalError"] = "#ffBAFCD8";
            errorColours["LowSuperheat"] = "#ffF7FBBB";
            errorColours["HighCond"] = "#ffAFD2E7";
            errorColours["LowCond"] = "#ffff0000";
            errorColours["HighEvap"] = "#ffF8D6BE";
            errorColours["LowEvap"] = "#ffF8D6BE";
            errorColours["HighSubcooling"] = "#ffD5FCBA";
            errorColours["LowLiquidTemp"] = "#ffAFD2E7";
            errorColours["HighLiquidTemp"] = "#ffAFD2E7";
            errorColours["HighDischargeTemp"] = "#ffd6d6FF";
            errorColours["LowDischargePressure"] = "#ffd7e6FF";
            errorColours["HighPower"] = "#ff00FFFF";
            errorColours["LowCondRating"] = "#ffD0EFC7";
            errorColours["LowPressureDiff"] = "#ffBBC8FB";
            errorColours["HighUsefulSht"] = "#ffFF00FF";
            errorColours["NoApplication"] = "#ffc0ffff";
            errorColours["NoEnvelope"] = "#ff800080";
            errorColours["HighIterations"] = "#ffC1F4CA";
            errorColours["NoData"] = "#ff99DDFF";
            errorColours["PreliminaryData"] = "#ff00fc00";
            errorColours["HighSpeed"] = "#ffF5D4AD";
            errorColours["LowSpeed"] = "#ffDBADF5";
            errorColours["LowLoading"] = "#ffAFEAF5";
            errorColours["LowCapacity"] = "#ffffc0c0";
            errorColours["WetInjection"] = "#ffD7D5FF";
            return errorColours;
        }

        public static Dictionary<string, string> GetTableTextColours()
        {
            Dictionary<string, string> textColours = new Dictionary<string, string>();
            // Default is black. Capacity, EvaporatorCapacity and HeatRejection share one dark red,
            // and COP and EER share one green.
            textColours["Default"] = "#ff000000";
            textColours["Capacity"] = "#ff800000";
            textColours["EvaporatorCapacity"] = "#ff800000";
            textColours["Power"] = "#ff800080";
            textColours["COP"] = "#ff008000";
            textColours["EER"] = "#ff008000";
            textColours["Current"] = "#ff000080";
            textColours["HeatRejection"] = "#ff800000";
            textColours["DischargeTemp"] = "#ffff0000";
            textColours["Pfactor"] = "#ff0000bb";
            return textColours;
        } 
    }
}
