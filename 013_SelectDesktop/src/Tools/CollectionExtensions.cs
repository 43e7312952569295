using System.Collections.Generic;

namespace SelectDesktop.Tools
{
    public static class CollectionExtensions
    {
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
                collection.Add(item);
        }
    }

    /// <summary>
    /// The selection list's own columns, which are not data columns of a parameter.
    /// </summary>
    public enum SelectionListColumns
    {
        SelectionModel
    }
}
