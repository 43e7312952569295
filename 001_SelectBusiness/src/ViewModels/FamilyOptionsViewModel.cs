/*
 * Holds family view models sorted into named lists for display. There are three groups by prefix:
 * Scroll, semi-hermetic and Unit, plus AllFamilies for the full set. All lists start empty, and
 * nothing in this class fills them or keeps them consistent with each other.
 */
using System.Collections.Generic;

namespace SelectBusiness.ViewModels
{
    public class FamilyOptionsViewModel : ViewModelBase
    {
        /// <summary>
        /// Nothing here ties this list to the grouped lists below, so a family in a group need not
        /// appear here, and a family can sit in several lists.
        /// </summary>
        public List<FamilyViewModel> AllFamilies { get; set; }

        /// <summary>
        /// The Scroll lists form one group, with ScrollFamilies as its top list and the rest as
        /// named subsets.
        /// </summary>
        public List<FamilyViewModel> ScrollFamilies { get; set; }
        public List<FamilyViewModel> ScrollRefrigFamilies { get; set; }
        public List<FamilyViewModel> ScrollAcFamilies { get; set; }
        public List<FamilyViewModel> ScrollHeatFamilies { get; set; }
        public List<FamilyViewModel> ScrollCompetitorFamilies { get; set; }
        public List<FamilyViewModel> ScrollOtherFamilies { get; set; }

        /// <summary>
        /// SemiFamilies heads the semi-hermetic lists, and the six SemiHermetic lists after it are
        /// its named subsets.
        /// </summary>
        public List<FamilyViewModel> SemiFamilies { get; set; }
        public List<FamilyViewModel> SemiHermeticStreamFamilies { get; set; }
        public List<FamilyViewModel> SemiHermeticValrerixFamilies { get; set; }
        public List<FamilyViewModel> SemiHermeticSCFamilies { get; set; }
        public List<FamilyViewModel> SemiHermeticPreviousGenFamilies { get; set; }
        public List<FamilyViewModel> SemiHermeticCompetitorFamilies { get; set; }
        public List<FamilyViewModel> SemiHermeticOtherFamilies { get; set; }

        /// <summary>
        /// The Unit lists hold scroll, EasyCool/EazyCool, Dwm and semi sub-lists; the two spellings
        /// are separate properties and must be used as written.
        /// </summary>
        public List<FamilyViewModel> UnitScrollFamilies { get; set; }
        public List<FamilyViewModel> UnitEasyCoolFamilies { get; set; }
        public List<FamilyViewModel> UnitDwmFamilies { get; set; }
        public List<FamilyViewModel> UnitScrollIndoorFamilies { get; set; }
        public List<FamilyViewModel> UnitScrollHLRFamilies { get; set; }
        public List<FamilyViewModel> UnitScrollOtherFamilies { get; set; }
        public List<FamilyViewModel> UnitEazyCoolOutdoorFamilies { get; set; }
        public List<FamilyViewModel> UnitEazyCoolOutdoorNetworkFamilies { get; set; }
        public List<FamilyViewModel> UnitEazyCoolOtherFamilies { get; set; }
        public List<FamilyViewModel> UnitSemiIndoorFamilies { get; set; }
        public List<FamilyViewModel> UnitSemiOtherFamilies { get; set; }

        /// <summary>
        /// Makes an empty list for every property, so code reading them right after construction
        /// can add or enumerate without null checks. The public setters can still replace any of
        /// them later, including with null.
        /// </summary>
        public FamilyOptionsViewModel()
        {
            AllFamilies = new List<FamilyViewModel>();
            ScrollFamilies = new List<FamilyViewModel>();
            ScrollRefrigFamilies = new List<FamilyViewModel>();
            ScrollAcFamilies = new List<FamilyViewModel>();
            ScrollHeatFamilies = new List<FamilyViewModel>();
            ScrollCompetitorFamilies = new List<FamilyViewModel>();
            ScrollOtherFamilies = new List<FamilyViewModel>();

            SemiFamilies = new List<FamilyViewModel>();
            SemiHermeticStreamFamilies = new List<FamilyViewModel>();
            SemiHermeticValrerixFamilies = new List<FamilyViewModel>();
            SemiHermeticSCFamilies = new List<FamilyViewModel>();
            SemiHermeticPreviousGenFamilies = new List<FamilyViewModel>();
            SemiHermeticCompetitorFamilies = new List<FamilyViewModel>();
            SemiHermeticOtherFamilies = new List<FamilyViewModel>();

            UnitScrollFamilies = new List<FamilyViewModel>();
            UnitEasyCoolFamilies = new List<FamilyViewModel>();
            UnitDwmFamilies = new List<FamilyViewModel>();
            UnitScrollIndoorFamilies = new List<FamilyViewModel>();
            UnitScrollHLRFamilies = new List<FamilyViewModel>();
            UnitScrollOtherFamilies = new List<FamilyViewModel>();
            UnitEazyCoolOutdoorFamilies = new List<FamilyViewModel>();
            UnitEazyCoolOutdoorNetworkFamilies = new List<FamilyViewModel>();
            UnitEazyCoolOtherFamilies = new List<FamilyViewModel>();
            UnitSemiIndoorFamilies = new List<FamilyViewModel>();
            UnitSemiOtherFamilies = new List<FamilyViewModel>();
        }
    }
}
