/*
 * Gives the grid a fixed Turkish group-panel prompt and, for every other string id, just the enum
 * member's name as its text.
 */
using DevExpress.Utils.Localization;
using DevExpress.Xpf.Grid;

namespace AccountingProject.Controls
{
    /// <summary>
    /// The grid's texts in the program's language.
    /// </summary>
    public class CustomGridLocalizer : XtraLocalizer<GridControlStringId>
    {
        public override string GetLocalizedString(GridControlStringId id)
        {
            return id == GridControlStringId.GridGroupPanelText ? "Gruplamak için bir sütun başlığını buraya sürükleyin" : id.ToString();
        }
    }
}
