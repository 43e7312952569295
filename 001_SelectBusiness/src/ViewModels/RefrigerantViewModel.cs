using SelectBusiness.SelectObjects;

namespace SelectBusiness.ViewModels
{
    public class RefrigerantViewModel : ViewModelBase
    {
        /// <summary>
        /// Refrigierant name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Refrigierant index
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Is it a gliding refrigerant
        /// </summary>
        public bool IsGlide { get; set; }

        /// <summary>
        ///  Is the selected refrigerant CO2 (therefore CO2 Mode runs)
        /// </summary>
        public bool IsCO2 { get; set; }

        /// <summary>
        /// The critical temperature of the selected refrigerant 
        /// </summary>
        public double CritTemp { get; set; }

        /// <summary>
        /// The critical pressure of the selected refrigerant 
        /// </summary>
        public double CritPress { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public RefrigerantViewModel()
        {
            Name = string.Empty;
            // Index starts at -1 rather than the int default of 0, so an unfilled instance shows
            // as Index below zero. IsGlide, IsCO2 and the critical values keep their defaults of
            // false and 0.
            Index = -1;
        }
    }
}
