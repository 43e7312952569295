/*
 * Holds the header state of a selection: refrigerant, base model, neighbouring indices, the
 * display tab and preset flags.
 */
namespace SelectBusiness.ViewModels {
    public class SelectionHeaderViewModel : ViewModelBase {
        public string RefrigerantName { get; set; }
        public bool IsCondensingUnit { get; set; }
        /// <summary>
        /// The three indices are nullable, so null can stand apart from any set number.
        /// </summary>
        public int? BaseModelIndex { get; set; }
        public string BaseModelName { get; set; }
        public bool ValidForAsercomPreset { get; set; }
        public int? PreviousIndex { get; set; }
        public int? NextIndex { get; set; }
        public string DisplayTabId { get; set; }
        public bool OpCondsInAsercomEnvelope { get; set; }
        public bool AsercomPresetAvailable { get; set; }

        /// <summary>
        /// Only the two strings get empty defaults; the rest stay null or false.
        /// </summary>
        public SelectionHeaderViewModel() {
            BaseModelName = string.Empty;
            DisplayTabId = string.Empty;
        }
    }
}
