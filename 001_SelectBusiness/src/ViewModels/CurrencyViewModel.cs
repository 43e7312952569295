/*
 * Holds a currency's symbol, ISO code and a display name made of a [key.Currency_XXX] token plus
 * the code in brackets. LanguageProvider.GetTranslatedText can later turn the token into
 * translated text.
 */
using System.Globalization;

namespace SelectBusiness.ViewModels {
  public class CurrencyViewModel : ViewModelBase {

    public string DisplayName { get; set; }
    public string Symbol { get; set; }
    public string ThreeLetterISO { get; set; }

    public CurrencyViewModel(RegionInfo regionInfo) {
      // For EUR this gives "[key.Currency_EUR] (EUR)".
      DisplayName = string.Format("[key.Currency_{0}] ({0})", regionInfo.ISOCurrencySymbol);
      Symbol = regionInfo.CurrencySymbol;
      ThreeLetterISO = regionInfo.ISOCurrencySymbol;
      }

    public CurrencyViewModel(string threeLetterISO, string symbol) {
      Symbol = symbol;
      ThreeLetterISO = threeLetterISO;
      DisplayName = string.Format("[key.Currency_{0}] ({0})", threeLetterISO);
      }
    }
  }
