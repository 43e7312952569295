/*
 * Describes a product family and builds the resource key used for its title.
 */
using System;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.ViewModels
{
    public class FamilyViewModel : ViewModelBase
    {
        public Int32 Index { get; set; }
        public String Name { get; set; }
        public CategoryType CategoryType { get; set; }
        public FamilyKind FamilyKind { get; set; }
        public Int32 SetIndex { get; set; }
        public Boolean IsUniqueSelection { get; set; }
        public Boolean IsHlr { get; set; }

        public FamilyViewModel()
        {
            Name = string.Empty;
        }

        /// <summary>
        /// Condensing units subtract 100 from Index, so Index 105 gives "[key.FamilyNameUnit_5]".
        /// Other kinds use Index as it is, so Index 12 gives "[key.FamilyNameComp_12]".
        /// </summary>
        public string TitleKey
        {
            get
            {
                if (FamilyKind == FamilyKind.CondensingUnit)
                {
                    return string.Format("[key.FamilyNameUnit_{0}]", Index - 100);
                }
                else
                {
                    return string.Format("[key.FamilyNameComp_{0}]", Index);
                }
            }
        }
    }
}
