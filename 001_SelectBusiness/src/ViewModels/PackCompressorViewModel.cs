/*
 * View model for one compressor choice in a pack, holding its capacity, power input, count in the
 * pack, EVI flag and refrigerant.
 */
namespace SelectBusiness.ViewModels
{
    public class PackCompressorViewModel : ViewModelBase
    {
        public int Index { get; set; }
        public string Name { get; set; }
        public double Capacity { get; set; }
        public double PowerInput { get; set; }
        public int NumberInPack { get; set; }
        public bool IsEvi { get; set; }
        public double TotalCapacity
        {
            // Capacity per unit times count, e.g. 12.5 × 3 = 37.5.
            get { return Capacity * NumberInPack; }
        }

        public bool IsInPack
        {
            // Zero or negative counts mean the model is not in the pack.
            get { return NumberInPack > 0; }
        }

        public RefrigerantViewModel Refrigerant { get; set; }

        public PackCompressorViewModel()
        {
            Name = string.Empty;
        }
    }
}
