/*
 * Serializable record of which table is selected, by Guid, and the units it is shown in.
 */
using System;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.ViewModels
{
    [Serializable]
    public class SelectedTableViewModel : ViewModelBase
    {
        public MeasurementUnits Units { get; set; }
        public Guid SelectedTableId { get; set; }
    }
}
