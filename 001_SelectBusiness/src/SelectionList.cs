/*
 * Splits a list of compressor results into valid and fatal-error groups and records which optional
 * table columns the list needs. Sorting and the column flags are computed once, in the
 * constructor, so later changes to an item's flags are not picked up. SetDataColumnVisibility
 * works on CompressorData, so it reaches compressors in both groups.
 */
using System.Collections.Generic;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;

namespace SelectBusiness
{
    public class SelectionList
    {
        public List<SelectionListCompressor> CompressorData { get; private set; }
        public List<SelectionListCompressor> ValidCompressors { get; private set; }
        public List<SelectionListCompressor> ErrorCompressors { get; private set; }
        public bool NeedsSpeedColumn { get; set; }
        public bool NeedsPercentcolumn { get; set; }

        public SelectionList(List<SelectionListCompressor> selectionListCompressor)
        {
            NeedsSpeedColumn = false;
            NeedsPercentcolumn = false;
            // CompressorData refers to the caller's list itself, so later edits to that list show
            // here but not in the two split lists.
            CompressorData = selectionListCompressor;
            ValidCompressors = new List<SelectionListCompressor>();
            ErrorCompressors = new List<SelectionListCompressor>();
            foreach (SelectionListCompressor slc in selectionListCompressor)
            {
                // Each compressor goes into exactly one of the two lists, while the column checks
                // below still count error compressors.
                if (slc.IsFatalError)
                {
                    ErrorCompressors.Add(slc);
                }
                else
                {
                    ValidCompressors.Add(slc);
                }
                // One digital compressor is enough to turn the column on; nothing sets either flag
                // back to false.
                if (slc.IsDigital) NeedsPercentcolumn = true;
                if (slc.IsVariableSpeed || slc.IsCo2Unit) NeedsSpeedColumn = true;
            }
        }

        public void SetDataColumnVisibility(Params parameter, bool isVisible)
        {
            foreach (SelectionListCompressor compressor in CompressorData)
            {
                foreach (SelectionListDataItem dataItem in compressor.DataItems)
                {
                    // Every matching item is set, so a compressor holding the same parameter twice
                    // has both items changed.
                    if (dataItem.Parameter == parameter)
                    {
                        dataItem.Visible = isVisible;
                    }
                }
            }
        }
    }
}
