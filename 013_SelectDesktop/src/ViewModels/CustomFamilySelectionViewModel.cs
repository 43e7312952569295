/*
 * Keeps the state of a custom-family editor. It holds five observable lists for a view and the
 * three selections that fill them: choosing a family refills FamilyModels, and choosing a
 * refrigerant or power supply refills AvailableModels from the view-model factory. Each change
 * (create, add or remove models, delete) goes to the custom data manager and is saved with
 * SaveCustomFamilyData. The family list is then reloaded, so the selection and its models show the
 * stored state. AvailableModels stays empty while either the refrigerant or the power supply is
 * null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Mvvm;
using SelectBusiness.Abstract;
using SelectBusiness.ViewModels;
using SelectDesktop.Tools;

namespace SelectDesktop.ViewModels
{
    /// <summary>
    /// The user's custom families, the one selected and its models, and the models of the chosen
    /// refrigerant and power supply that can be added to it. Every change is saved at once.
    /// </summary>
    public class CustomFamilySelectionViewModel : BindableBase
    {
        protected IViewModelFactory ViewModelFactory { get; private set; }
        protected ICustomDataManager CustomDataManager { get; private set; }

        private CustomFamilyViewModel _selectedFamily;
        private RefrigerantViewModel _selectedRefrigerant;
        private PowerSupplyViewModel _selectedPowerSupply;
        private double _customFamiliesWidth;

        public CustomFamilySelectionViewModel(IViewModelFactory viewModelFactory, ICustomDataManager customDataManager)
        {
            ViewModelFactory = viewModelFactory;
            CustomDataManager = customDataManager;
            AvailableRefrigerants = new ObservableCollection<RefrigerantViewModel>();
            AvailablePowerSupplies = new ObservableCollection<PowerSupplyViewModel>();
            CustomFamilies = new ObservableCollection<CustomFamilyViewModel>();
            AvailableModels = new ObservableCollection<BaseModelViewModel>();
            FamilyModels = new ObservableCollection<BaseModelViewModel>();
        }

        public ObservableCollection<RefrigerantViewModel> AvailableRefrigerants { get; private set; }
        public ObservableCollection<PowerSupplyViewModel> AvailablePowerSupplies { get; private set; }
        public ObservableCollection<CustomFamilyViewModel> CustomFamilies { get; private set; }
        public ObservableCollection<BaseModelViewModel> AvailableModels { get; private set; }
        public ObservableCollection<BaseModelViewModel> FamilyModels { get; private set; }

        /// <summary>
        /// The setter refills FamilyModels even when the same family is set again, because
        /// SetProperty's result is ignored; a reload that sets the fresh instance of the same
        /// family therefore still shows its current models.
        /// </summary>
        public CustomFamilyViewModel SelectedFamily
        {
            get { return _selectedFamily; }
            set
            {
                SetProperty(ref _selectedFamily, value, () => SelectedFamily);
                PopulateFamilyModels();
            }
        }

        /// <summary>
        /// Changing either the refrigerant or the power supply through its setter refills
        /// AvailableModels.
        /// </summary>
        public RefrigerantViewModel SelectedRefrigerant
        {
            get { return _selectedRefrigerant; }
            set
            {
                SetProperty(ref _selectedRefrigerant, value, () => SelectedRefrigerant);
                PopulateAvailableModels();
            }
        }

        public PowerSupplyViewModel SelectedPowerSupply
        {
            get { return _selectedPowerSupply; }
            set
            {
                SetProperty(ref _selectedPowerSupply, value, () => SelectedPowerSupply);
                PopulateAvailableModels();
            }
        }

        public double CustomFamiliesWidth
        {
            get { return _customFamiliesWidth; }
            set { SetProperty(ref _customFamiliesWidth, value, () => CustomFamiliesWidth); }
        }

        public void PopulateAvailableRefrigerants()
        {
            Refill(AvailableRefrigerants, ViewModelFactory.GetAvailableRefrigerants());
            // The field is set directly so the setter's PopulateAvailableModels call does not run.
            // The property change is still raised for the view, and AvailableModels stays as it
            // was until PopulateAvailableModels is called.
            _selectedRefrigerant = AvailableRefrigerants.FirstOrDefault();
            RaisePropertyChanged(() => SelectedRefrigerant);
        }

        public void PopulateAvailablePowerSupplies()
        {
            Refill(AvailablePowerSupplies, ViewModelFactory.GetAvailablePowerSupplies());
            _selectedPowerSupply = AvailablePowerSupplies.FirstOrDefault();
            RaisePropertyChanged(() => SelectedPowerSupply);
        }

        /// <summary>
        /// Reloads the user's families and selects the one of the same ID as before, else the first.
        /// </summary>
        public void PopulateCustomFamilies(Guid userId)
        {
            // The ID is read before the reload because the list then holds new objects. With no
            // selection, Guid.Empty is used, which falls through to the first family unless a
            // family has an empty ID.
            var selectedId = SelectedFamily != null ? SelectedFamily.ID : Guid.Empty;
            Refill(CustomFamilies, ViewModelFactory.GetCustomFamiliesForUser(userId));
            // For example, with families A and B and B selected, a reload chooses B again. If B
            // was deleted, A is chosen. On an empty list the selection becomes null and
            // FamilyModels empties.
            SelectedFamily = CustomFamilies.FirstOrDefault(f => f.ID == selectedId) ?? CustomFamilies.FirstOrDefault();
        }

        /// <summary>
        /// The compressors of the selected refrigerant and power supply.
        /// </summary>
        public void PopulateAvailableModels()
        {
            if (SelectedRefrigerant == null || SelectedPowerSupply == null)
                AvailableModels.Clear();
            else
                Refill(AvailableModels, ViewModelFactory.GetAvailableBaseModels(SelectedRefrigerant.Index, SelectedPowerSupply.Index, false));
        }

        public void PopulateFamilyModels()
        {
            Refill(FamilyModels, SelectedFamily != null ? SelectedFamily.AllModels : Enumerable.Empty<BaseModelViewModel>());
        }

        public bool CustomFamilyNameExists(string name)
        {
            // Case is ignored, so "Main" and "MAIN" count as the same name; the text is compared
            // as given, without trimming.
            return CustomFamilies.Any(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public void AddNewCustomFamily(Guid userId, string name)
        {
            var family = new CustomFamilyViewModel { ID = Guid.NewGuid(), UserId = userId, Name = name };
            CustomDataManager.CreateCustomFamilyForUser(userId, family);
            CustomDataManager.SaveCustomFamilyData();
            PopulateCustomFamilies(userId);
            // PopulateCustomFamilies kept the old selection, so the new family is selected here.
            // If the reload did not return it, the selection becomes null.
            SelectedFamily = CustomFamilies.FirstOrDefault(f => f.ID == family.ID);
        }

        public void AddModelsToCustomFamily(Guid userId, List<BaseModelViewModel> models)
        {
            // Needs a selected family: when SelectedFamily is null, reading its ID throws. Models
            // are sent by their Index values.
            CustomDataManager.AddModelsToCustomFamily(userId, SelectedFamily.ID, models.Select(m => m.Index).ToArray());
            CustomDataManager.SaveCustomFamilyData();
            // The reload selects the same family again by ID, and its setter refills FamilyModels
            // with the stored models.
            PopulateCustomFamilies(userId);
        }

        public void RemoveModelsFromCustomFamily(Guid userId, List<BaseModelViewModel> models)
        {
            CustomDataManager.RemoveModelsFromCustomFamily(userId, SelectedFamily.ID, models.Select(m => m.Index).ToArray());
            CustomDataManager.SaveCustomFamilyData();
            PopulateCustomFamilies(userId);
        }

        public void DeleteCustomFamily(Guid userId, CustomFamilyViewModel family)
        {
            CustomDataManager.DeleteCustomFamily(userId, family.ID);
            CustomDataManager.SaveCustomFamilyData();
            // If the deleted family was the selected one, the reload selects the first family
            // left, or null if none remain.
            PopulateCustomFamilies(userId);
        }

        private static void Refill<T>(ObservableCollection<T> collection, IEnumerable<T> items)
        {
            // Clear raises a reset and AddRange raises one Add notification per item, so a bound
            // view sees the list empty and then grow.
            collection.Clear();
            collection.AddRange(items);
        }
    }
}
