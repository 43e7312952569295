/*
 * Extends the tile layout control contract so callers can set one extended tile's selection state.
 */
namespace DevExpress.RealtorWorld.Xpf.Helpers {
    using System.Windows;  using DevExpress.Mvvm;
	using DevExpress.Xpf.LayoutControl;
	using DevExpress.Xpf.Editors;
	using DevExpress.Xpf.Core;


	public interface ITileLayoutControlExt : ITileLayoutControl {
		void SetTileIsSelected(ITileExt tile, bool isSelected);
    }
}
