/*
 * Describes a product family by name, numeric id, kind letter, brand letter and a coded numeric
 * value, and derives classifications from them. The kind letter maps to a FamilyKind. The coded
 * value is split into a tens part (SetIndex) and a units digit (CategoryIndex). CategoryType
 * combines the kind with these parts to choose a category. Name, index, kind and brand have
 * private setters and Value is protected, so outside code cannot change them after construction,
 * and every derived property is recomputed from them on each read.
 */
using System;

namespace SelectBusiness.SelectObjects
{
    [Serializable]
    public class Family 
    {
        public FamilyKind FamilyKind
        {
            get
            {
                switch (kind)
                {
                    case 'C':
                    case 'H':
                        return FamilyKind.Compressor;
                    case 'U':
                        return FamilyKind.CondensingUnit;
                    default:
                        return FamilyKind.Unknown;
                }
            }
        }

        public Family(string aName, int anID, char compUnit, double value, char headerBrand)
        {
            name = aName;
            index = anID;
            kind = compUnit;
            Value = value;
            brand = headerBrand;
        }

        protected Double Value { get; set; }

        public Int32 SetIndex
        {
            // Removes the units digit, then divides by ten: Value 102 gives (102 - 2) / 10 = 10,
            // and 12.5 gives (12.5 - 2.5) / 10 = 1.
            get { return (Int32)((Value - Value % 10.0) / 10.0); }
        }

        public Int32 CategoryIndex
        {
            // Remainder after dividing by ten, truncated toward zero: 37 gives 7, and 12.5 gives
            // 2.
            get { return (Int32)(Value % 10.0); }
        }

        public Int32 CategoryValue
        {
            get { return (Int32)Value; }    
        }

        public CategoryType CategoryType
        {
            get
            {
                // This check comes before the kind, so 102 is HLR even for a compressor, where
                // CategoryIndex 2 with SetIndex 10 would otherwise give Valrerix.
                if ((Int32)Value == 102)
                    return CategoryType.HLR;

                if (FamilyKind == FamilyKind.Compressor)
                {
                    // For compressors, the units digit chooses a pair of categories, and a nonzero
                    // SetIndex picks the second of the pair: Value 2 gives Refrigeration, while
                    // Value 12 (SetIndex 1, CategoryIndex 2) gives Valrerix.
                    switch (CategoryIndex)
                    {
                        case 1:
                            return SetIndex != 0 ? CategoryType.Stream : CategoryType.AirCon;
                        case 2:
                            return SetIndex != 0 ? CategoryType.Valrerix : CategoryType.Refrigeration;
                        case 3:
                            return SetIndex != 0 ? CategoryType.ServiceCompressor : CategoryType.Heating;
                        case 4:
                            return SetIndex != 0 ? CategoryType.PreviousGen : CategoryType.Unknown; 
                        case 8:
                        case 18:
                            return CategoryType.Other;
                        case 9:
                        case 19:
                            return CategoryType.Competitor;
                        default:
                            return CategoryType.Unknown;
                    }
                }
                else if (FamilyKind == FamilyKind.CondensingUnit)
                {
                    // Condensing units match the whole truncated value rather than its digits, so
                    // 1 and 21 both give Indoor, while 11 gives Outdoor.
                    switch ((Int32)Value)
                    {
                        case 21:
                        case 1:
                            return CategoryType.Indoor;
                        case 102:
                        case 2:
                            return CategoryType.HLR;
                        case 11:
                            return CategoryType.Outdoor;
                        case 12:
                            return CategoryType.OutdoorNetwork;
                        case 9:
                        case 19:
                        case 29:
                            return CategoryType.Other;
                        default:
                            return CategoryType.Unknown;
                        
                    }
                }
                else
                    return CategoryType.Unknown;
            }
            
        }

        public String name { get; private set; }

        public Int32 index { get; private set; }

        public Char kind { get; private set; }

        public Char brand { get; private set; }

        public override string ToString()
        {
            return name;
        }
    }
}
