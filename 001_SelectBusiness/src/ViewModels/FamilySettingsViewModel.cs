/*
 * Flags choosing which compressor and condensing unit family groups are shown, plus the chosen
 * built-in families (int) and custom families (Guid). All flags default to false, and the
 * constructor creates both lists empty, so a new instance shows and selects nothing.
 */
using System;
using System.Collections.Generic;

namespace SelectBusiness.ViewModels
{
    public class FamilySettingsViewModel : ViewModelBase
    {
        public bool IsCondensingUnitView { get; set; }
        
        /// <summary>
        /// Group-level toggles sit alongside the finer flags below. This class does not link a
        /// group toggle to its sub-flags, so callers must keep them consistent.
        /// </summary>
        public bool ShowScrolls { get; set; }
        public bool ShowSemiHermetics { get; set; }

        public bool ShowScrollAirCon { get; set; }
        public bool ShowScrollRefrigeration { get; set; }
        public bool ShowScrollHeating { get; set; }
        public bool ShowScrollCompetitors { get; set; }
        public bool ShowScrollOthers { get; set; }

        public bool ShowSemiHermeticStream { get; set; }
        public bool ShowSemiHermeticValrerix { get; set; }
        public bool ShowSemiHermeticSC { get; set; }
        public bool ShowSemiHermeticPreviousGen { get; set; }
        public bool ShowSemiHermeticOthers { get; set; }
        public bool ShowSemiHermeticCompetitors { get; set; }

        /// <summary>
        /// These flags cover condensing units and are kept separately from the compressor flags
        /// above.
        /// </summary>
        public bool ShowCondensingUnitScroll { get; set; }
        public bool ShowCondensingUnitEasyCool { get; set; }
        public bool ShowCondensingUnitDWM { get; set; }

        public bool ShowUnitScrollIndoor { get; set; }
        public bool ShowUnitScrollHLR { get; set; }
        public bool ShowUnitScrollOther { get; set; }

        public bool ShowUnitEazyCoolOutdoor { get; set; }
        public bool ShowUnitEazyCoolOutdoorNetwork { get; set; }
        public bool ShowUnitEazyCoolOther { get; set; }

        /// <summary>
        /// Only two flags exist for this unit group, with no competitor flag.
        /// </summary>
        public bool ShowUnitSemiIndoor { get; set; }
        public bool ShowUnitSemiOther { get; set; }
        
        public bool ShowCustomFamilies { get; set; }

        /// <summary>
        /// Built-in families are chosen by int, while SelectedCustomFamilyIndexes holds Guid values
        /// rather than positions.
        /// </summary>
        public List<int> SelectedFamilyIndexes { get; set; }
        public List<Guid> SelectedCustomFamilyIndexes { get; set; }

        public FamilySettingsViewModel()
        {
            this.SelectedFamilyIndexes = new List<int>();
            this.SelectedCustomFamilyIndexes = new List<Guid>();
        }
    }
}
