using System;
using System.ComponentModel;

namespace SelectBusiness.ViewModels
{
	/// <summary>
	/// A base class for all our model objects to implement.
	/// </summary>
	[Serializable]
	public class ViewModelBase : INotifyPropertyChanged
	{
		#region INotifyPropertyChanged Members

		/// <summary>
		/// Nothing here raises this event; derived classes that need change notification must raise
		/// it themselves.
		/// </summary>
		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		#endregion

	}
}
