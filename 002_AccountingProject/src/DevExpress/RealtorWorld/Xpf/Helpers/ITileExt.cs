/*
 * Adds a readable and writable selection flag to the tile contract.
 */
namespace DevExpress.RealtorWorld.Xpf.Helpers {
    using System.Windows;  using DevExpress.Mvvm;
	using DevExpress.Xpf.LayoutControl;
	using DevExpress.Xpf.Editors;
	using DevExpress.Xpf.Core;


	public interface ITileExt: ITile {
		bool IsSelected { get; set; }
	}
}
