/*
 * PerformanceViewModel groups PerformanceDataViewModel rows into separate lists for the header,
 * main data, vapour injection and the SeprLt and SeprMt sections. It adds names, flags, a drawing
 * and text keys. PolynomialsRowViewModel is a titled row of ten coefficients with a unit, matching
 * the ten-entry coefficient arrays in PerformanceData.
 */
using System.Collections.Generic;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.ViewModels
{
    public class PerformanceViewModel : ViewModelBase
    {
        public bool IsCondensingUnit { get; set; }
        public string CondensingUnitName { get; set; }
        public string CompressorName { get; set; }
        public bool IsHlr { get; set; }
        public bool IsMidPoint { get; set; }
        public string SpecifiedPoint { get; set; }
        public List<PerformanceDataViewModel> CuHeader { get; set; }
        public List<PerformanceDataViewModel> PerformanceData { get; set; }
        public List<PerformanceDataViewModel> VapourInjectionData { get; set; }
        public List<PerformanceDataViewModel> SeprLtData { get; set; }
        public List<PerformanceDataViewModel> SeprMtData { get; set; }
        /// <summary>
        /// These flags read the list counts, so they throw if the lists are replaced with null.
        /// </summary>
        public bool HasLtSepr { get { return SeprLtData.Count > 0; } }
        public bool HasMtSepr { get { return SeprMtData.Count > 0; } }
        public DrawingViewModel PhotoRealismDrawing { get; set; }
        public string SparePartsKey { get; set; }
        public string DocumentationUrl { get; set; }
        public string OverviewTextKey { get; set; }

        /// <summary>
        /// Starts every list empty so the Has flags return false rather than throwing.
        /// </summary>
        public PerformanceViewModel()
        {
            SpecifiedPoint = string.Empty;
            CuHeader = new List<PerformanceDataViewModel>();
            PerformanceData = new List<PerformanceDataViewModel>();
            VapourInjectionData = new List<PerformanceDataViewModel>();
            SeprLtData = new List<PerformanceDataViewModel>();
            SeprMtData = new List<PerformanceDataViewModel>();
        }
    }

    public class PolynomialsRowViewModel : ViewModelBase
    {
        public string Title { get; set; }
        public double[] Coefficients { get; set; }
        public string Unit { get; set; }

        /// <summary>
        /// Ten coefficients, all starting at zero.
        /// </summary>
        public PolynomialsRowViewModel()
        {
            Title = string.Empty;
            Coefficients = new double[10];
        }
    }
}
