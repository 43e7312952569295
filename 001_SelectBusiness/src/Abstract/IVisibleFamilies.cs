/*
 * Nine read-write flags, one per family group, that are passed to
 * IViewModelFactory.GetAvailableBaseModels. IWebProjectSettings carries the same nine names.
 */
namespace SelectBusiness.Abstract
{
   public interface IVisibleFamilies
   {
      bool ShowScrolls { get; set; }

      bool ShowScrollAirCon { get; set; }

      bool ShowScrollRefrigeration { get; set; }

      bool ShowScrollHeating { get; set; }

      bool ShowSemiHermetics { get; set; }

      bool ShowCuScroll { get; set; }

      bool ShowCuEasyCool { get; set; }

      bool ShowCuDwm { get; set; }

      bool ShowCustomFamilies { get; set; }
   }
}
