// Stand-in for Excel's interop types, which the export calls. Excel is a host program and is not
// rebuilt: a workbook opened here holds the cells written to its sheet in memory, and saves nothing.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        public Application()
        {
            Workbooks = new Workbooks(this);
        }

        public bool Visible { get; set; }

        public Workbooks Workbooks { get; private set; }

        public Workbook ActiveWorkbook { get; internal set; }

        public void Quit()
        {
            ActiveWorkbook = null;
        }
    }

    public class Workbooks
    {
        private readonly Application _application;

        internal Workbooks(Application application)
        {
            _application = application;
        }

        public Workbook Open(string filename, object updateLinks, object readOnly, object format, object password, object writeResPassword,
            object ignoreReadOnlyRecommended, object origin, object delimiter, object editable, object notify, object converter,
            object addToMru, object local, object corruptLoad)
        {
            return _application.ActiveWorkbook = new Workbook { FullName = filename };
        }
    }

    public class Workbook
    {
        public Workbook()
        {
            ActiveSheet = new Worksheet();
        }

        public string FullName { get; internal set; }

        public object ActiveSheet { get; private set; }

        public void Close(object saveChanges)
        {
        }
    }

    public class Worksheet
    {
        public Worksheet()
        {
            Cells = new Range();
        }

        public Range Cells { get; private set; }
    }

    public class Range
    {
        private readonly Dictionary<KeyValuePair<object, object>, object> _values = new Dictionary<KeyValuePair<object, object>, object>();

        public object this[object rowIndex, object columnIndex]
        {
            get
            {
                object value;
                return _values.TryGetValue(new KeyValuePair<object, object>(rowIndex, columnIndex), out value) ? value : null;
            }
            set { _values[new KeyValuePair<object, object>(rowIndex, columnIndex)] = value; }
        }
    }
}
