/*
 * View model for a compressor pack built from a list of candidate models, each with a count. Most
 * totals and checks are computed on every read from Models: compressor count, number of distinct
 * models in use, capacity, power, EVI mix, refrigerant mix and the room left to add compressors.
 * Only models with a positive count take part in ModelsInPack, the model count and the EVI/non-EVI
 * and refrigerant mix checks. The sums use every entry, where a zero count adds nothing.
 */
using System.Collections.Generic;
using System.Linq;

namespace SelectBusiness.ViewModels
{
    public class PackViewModel : ViewModelBase
    {
        #region Properties

        public List<PackCompressorViewModel> Models { get; set; }

        public List<PackCompressorViewModel> ModelsInPack
        {
            // Builds a new list on each read, so changes to it do not affect Models.
            get { return Models.Where(m => m.NumberInPack > 0).ToList(); }
        }

        public bool IsCustomPack { get; set; }

        public bool IsValidPack { get; set; }

        public int TotalNumberOfCompressors
        {
            get { return Models.Sum(model => model.NumberInPack); }
        }

        public int TotalNumberOfModels
        {
            get { return Models.Count(model => model.NumberInPack > 0); }
        }

        public double TotalPackageCapacity
        {
            // Sum of count × capacity, e.g. 2 × 10 + 1 × 5 = 25.
            get { return Models.Sum(model => model.NumberInPack * model.Capacity); }
        }

        public double TotalPackagePowerInput
        {
            get { return Models.Sum(model => model.NumberInPack * model.PowerInput); }
        }

        public bool ContainsEviModels
        {
            // Looks at every entry in Models, including those with a zero count, unlike the mix
            // check below.
            get { return Models.Any(model => model.IsEvi); }
        }

        /// <summary>
        /// True only when at least one counted model is EVI and at least one counted model is not.
        /// </summary>
        public bool ContainsEviAndNonEviModels
        {
            get
            {
                bool hasEviModels = false;
                bool hasNonEviModels = false;

                foreach (PackCompressorViewModel model in Models.Where(model => model.NumberInPack > 0))
                {
                    if (model.IsEvi)
                    {
                        hasEviModels = true;
                    }

                    else
                    {
                        hasNonEviModels = true;
                    }
                }

                return hasEviModels && hasNonEviModels;
            }
        }

        /// <summary>
        /// Compares Refrigerant.Index across counted models and stops at the second distinct index;
        /// every counted model needs a non-null Refrigerant.
        /// </summary>
        public bool ContainsMixedRefrigerants
        {
            get
            {
                var refrigerants = new List<int>();

                foreach (PackCompressorViewModel model in ModelsInPack)
                {
                    if ( refrigerants.Contains(model.Refrigerant.Index) == false ) refrigerants.Add(model.Refrigerant.Index);
                    if ( refrigerants.Count > 1 ) break;
                }

                return refrigerants.Count > 1;
            }
        }

        public double MinimumCapacity { get; set; }

        public decimal MinimumCapacityMax { get; set; }

        public double RequiredCapacity { get; set; }

        public bool CanAddAdditionalCompressors
        {
            // The pack is capped below 99 compressors in total: 98 allows another, 99 does not.
            get { return TotalNumberOfCompressors < 99; }
        }

        public string CapacityUnit { get; set; }

        #endregion

        #region Constructor

        public PackViewModel()
        {
            Models = new List<PackCompressorViewModel>();
        }

        #endregion
    }
}
