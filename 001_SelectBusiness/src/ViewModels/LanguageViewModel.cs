/*
 * Pairs a display name with a language code, defaulting to an empty name and code "En".
 */
namespace SelectBusiness.ViewModels
{
	public class LanguageViewModel : ViewModelBase
	{
		public string DisplayName { get; set; }

		public string Code { get; set; }

		#region Constructors

		public LanguageViewModel()
		{
			DisplayName = string.Empty;
			Code = "En";
		}

		#endregion
	}
}
