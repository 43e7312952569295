/*
 * Holds column choices for a selection list: a string-to-string map of available columns and a
 * list of selected column strings.
 */
using System.Collections.Generic;
using SelectBusiness.ViewModels;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.ViewModels
{
    public class SelectionListColumnsViewModel : ViewModelBase
    {
        public Dictionary<string, string> AvailableColumns { get; set; }
        public List<string> SelectedColumns { get; set; }

        /// <summary>
        /// Both collections start empty rather than null.
        /// </summary>
        public SelectionListColumnsViewModel()
        {
            AvailableColumns = new Dictionary<string, string>();
            SelectedColumns = new List<string>();
        }
    }
}
