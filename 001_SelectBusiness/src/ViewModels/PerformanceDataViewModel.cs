/*
 * Carries one named performance value for display, with a flag that keeps it out of reports.
 */
namespace SelectBusiness.ViewModels
{
    public class PerformanceDataViewModel : ViewModelBase
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public bool HideInReport { get; set; }

        public PerformanceDataViewModel()
        {
            Name = string.Empty;
            Value = string.Empty;
        }

        /// <summary>
        /// HideInReport stays false here, and name and value are stored as passed, including null,
        /// unlike the empty defaults of the parameterless constructor.
        /// </summary>
        public PerformanceDataViewModel(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public PerformanceDataViewModel(string name, string value, bool hideInReport)
        {
            Name = name;
            Value = value;
            HideInReport = hideInReport;
        }
    }
}
