/*
 * Carries one titled numeric value with its unit, all set by the constructor and still settable
 * afterwards.
 */
namespace SelectBusiness.ViewModels {
  public class RefrigerantDetailsItemViewModel : ViewModelBase {
    public string Title { get; set; }
    public double Value { get; set; }
    public string Unit { get; set; }

    public RefrigerantDetailsItemViewModel(string title, double value, string unit) {
      Title = title;
      Value = value;
      Unit = unit;
      }
    }
  }
