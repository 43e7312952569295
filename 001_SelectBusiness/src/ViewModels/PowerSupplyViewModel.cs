/*
 * Names a power supply and its index, which stays -1 until set.
 */
namespace SelectBusiness.ViewModels {
    public class PowerSupplyViewModel : ViewModelBase {

        public string Name { get; set; }
        public int Index { get; set; }

        public PowerSupplyViewModel() {
            Name = string.Empty;
            Index = -1;
        }
    }
}
