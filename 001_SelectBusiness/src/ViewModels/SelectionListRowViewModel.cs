/*
 * Holds one row of a selection list: the base model and its family type, error, warning and
 * preliminary-data flags, display colours, tooltip and one cell view model per column. The
 * constructor gives the base model and every cell a fresh instance and sets ToolTip to an empty
 * string, so readers of those members need no null check; the family type starts as Other.
 */
using SelectBusiness.SelectObjects;

namespace SelectBusiness.ViewModels
{
    public class SelectionListRowViewModel : ViewModelBase
    {
        public BaseModelViewModel BaseModel { get; set; }
        public CategoryType BaseModelFamilyType { get; set; }
        public bool IsErrorRow { get; set; }
        public bool IsWarningRow { get; set; }
        public bool IsPreliminaryData { get; set; }
        /// <summary>
        /// Both colour strings stay null until a caller sets them.
        /// </summary>
        public string BackgroundColour { get; set; }
        public string ToolTip { get; set; }
        public string ForegroundColour { get; set; }
        public SelectionListCellViewModel CondensingUnitName { get; set; }
        public SelectionListCellViewModel CompressorName { get; set; }
        public SelectionListCellViewModel SpeedHz { get; set; }
        public SelectionListCellViewModel PercentLoaded { get; set; }
        /// <summary>
        /// The six DataItem cells are generic columns; this class does not fix what each one shows.
        /// </summary>
        public SelectionListCellViewModel DataItem1 { get; set; }
        public SelectionListCellViewModel DataItem2 { get; set; }
        public SelectionListCellViewModel DataItem3 { get; set; }
        public SelectionListCellViewModel DataItem4 { get; set; }
        public SelectionListCellViewModel DataItem5 { get; set; }
        public SelectionListCellViewModel DataItem6 { get; set; }

        public SelectionListRowViewModel()
        {
            BaseModel = new BaseModelViewModel();
            BaseModelFamilyType = CategoryType.Other;
            CondensingUnitName = new SelectionListCellViewModel();
            CompressorName = new SelectionListCellViewModel();
            SpeedHz = new SelectionListCellViewModel();
            PercentLoaded = new SelectionListCellViewModel();
            DataItem1 = new SelectionListCellViewModel();
            DataItem2 = new SelectionListCellViewModel();
            DataItem3 = new SelectionListCellViewModel();
            DataItem4 = new SelectionListCellViewModel();
            DataItem5 = new SelectionListCellViewModel();
            DataItem6 = new SelectionListCellViewModel();
            ToolTip = string.Empty;
        }
    }
}
