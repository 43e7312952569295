/*
 * A user's named collection of model view models. Adding skips duplicates, and a filtered,
 * name-sorted view is provided for display.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace SelectBusiness.ViewModels
{
    public class CustomFamilyViewModel : ViewModelBase
    {
        public Guid ID { get; set; }
        public Guid UserId { get; set; }
        public string Name { get; set; }

        public IEnumerable<BaseModelViewModel> AllModels
        {
            get { return _models; }
        }

        private List<BaseModelViewModel> _models;

        public CustomFamilyViewModel()
        {
            _models = new List<BaseModelViewModel>();
        }

        /// <summary>
        /// Contains uses the view model's equality, so the same instance, or an equal one if Equals
        /// is overridden, is not added twice.
        /// </summary>
        public void AddModel(BaseModelViewModel model)
        {
            if (!_models.Contains(model))
            {
                _models.Add(model);
            }
        }

        public void RemoveModel(BaseModelViewModel model)
        {
            if (_models.Contains(model))
            {
                _models.Remove(model);
            }
        }

        public bool ContainsModelWithIndex(int index)
        {
            return _models.Any(model => model.Index == index);
        }

        /// <summary>
        /// Returns a new list of the models matching both the refrigerant and power supply indexes,
        /// sorted by Name. A model whose Refrigerant is null throws here.
        /// </summary>
        public List<BaseModelViewModel> DisplayModels(int refrigerantIndex, int powerSupplyIndex)
        {
            return _models.Where(m => m.Refrigerant.Index == refrigerantIndex && m.PowerSupplyIndex == powerSupplyIndex).OrderBy(m => m.Name).ToList();
        }
    }
}
