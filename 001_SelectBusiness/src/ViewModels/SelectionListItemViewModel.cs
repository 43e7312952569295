/*
 * Describes one row of a selection list: the base model it refers to, status flags such as
 * preliminary, fatal error or warning, and display cells with matching sort values and permanence
 * flags.
 */
using System.Collections.Generic;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.ViewModels
{
	public class SelectionListItemViewModel : ViewModelBase
	{
		public int BaseModelIndex { get; set; }

		public bool IsCompressor { get; set; }

		public string BaseModelName { get; set; }

		public CategoryType BaseModelFamilyType { get; set; }

		public string CompressorName { get; set; }

		public string RefrigerantName { get; set; }

		public bool IsPreliminary { get; set; }

		public bool IsFatalError { get; set; }

		public bool IsDigital { get; set; }

		public bool IsInverter { get; set; }

		public bool IsVariableSpeed { get; set; }

		public bool IsHLR { get; set; }

		public string ErrorCode { get; set; }

		public double Loading { get; set; }

		public double Speed { get; set; }

		public List<string> RowData { get; set; }

		public List<double> RowSortData { get; set; }

		public List<bool> RowDataIsPermanent { get; set; }

		public bool IsWarning { get; set; }		

		/// <summary>
		/// Strings start empty rather than null, and the three row lists start empty.
		/// BaseModelIndex starts at -1 rather than the int default of 0, and the family type starts
		/// at CategoryType.Other.
		/// </summary>
		public SelectionListItemViewModel()
		{
			BaseModelIndex = -1;
			BaseModelName = string.Empty;
			BaseModelFamilyType = CategoryType.Other;
			CompressorName = string.Empty;
			RefrigerantName = string.Empty;
			ErrorCode = string.Empty;
			RowData = new List<string>();
			RowSortData = new List<double>();
			RowDataIsPermanent = new List<bool>();
		}
	}
}
