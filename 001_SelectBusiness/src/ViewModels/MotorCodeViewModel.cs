/*
 * Holds the text fields of one motor code entry with an integer index. The constructor starts
 * Index at -1 and every string at empty, so a new instance holds no null strings.
 */
using System;

namespace SelectBusiness.ViewModels
{
    public class MotorCodeViewModel : ViewModelBase
    {
        public int Index { get; set; }

        public string MotorCode { get; set; }

        public string PowerSupply { get; set; }

        public string NominalVoltage { get; set; }

        public string StartConnection { get; set; }

        public string DolConnection { get; set; }

        public string AmpsFactor { get; set; }

        public MotorCodeViewModel()
        {
            this.Index = -1;
            this.MotorCode = string.Empty;
            this.PowerSupply = string.Empty;
            this.NominalVoltage = string.Empty;
            this.StartConnection = string.Empty;
            this.DolConnection = string.Empty;
            this.AmpsFactor = string.Empty;
        }
    }
}
