using System.Windows.Controls;

namespace AccountingProject.Controls
{
    /// <summary>
    /// An editable combo box whose list finds the items that begin with the text typed.
    /// </summary>
    public class FilteredComboBox : ComboBox
    {
        public FilteredComboBox()
        {
            IsEditable = true;
            IsTextSearchEnabled = true;
        }
    }
}
