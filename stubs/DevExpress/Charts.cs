// Stand-in for DevExpress.Xpf.Charts: charts are a renderer's work, which the stand-in does not do;
// the chart holds its diagram and series and shows the data it is given as a list.
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Markup;

namespace DevExpress.Xpf.Charts
{
    public class ChartControl : ContentControl
    {
        public Diagram Diagram { get; set; }

        public object DataSource
        {
            get { return Content; }
            set { Content = new DataGrid { ItemsSource = value as System.Collections.IEnumerable, IsReadOnly = true }; }
        }
    }

    [ContentProperty("Series")]
    public class Diagram : System.Windows.FrameworkContentElement
    {
        public Diagram()
        {
            Series = new Collection<Series>();
        }

        public Collection<Series> Series { get; set; }
    }

    public class XYDiagram2D : Diagram
    {
    }

    public class SimpleDiagram2D : Diagram
    {
    }

    public class Series : System.Windows.FrameworkContentElement
    {
        public string ArgumentDataMember { get; set; }
        public string ValueDataMember { get; set; }
    }

    public class BarSideBySideSeries2D : Series
    {
    }

    public class PieSeries2D : Series
    {
    }
}
