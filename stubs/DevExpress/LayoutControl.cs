// Stand-in for DevExpress.Xpf.LayoutControl: layout panels on StackPanel, items on HeaderedContentControl.
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using System.Xml.Linq;

namespace DevExpress.Xpf.LayoutControl
{
    public enum LayoutGroupView
    {
        Group,
        GroupBox
    }

    public class LayoutGroup : StackPanel
    {
        /// <summary>
        /// Header and View are only stored in this stub, so no header or group box is drawn, unlike
        /// DevExpress.
        /// </summary>
        public object Header { get; set; }

        public LayoutGroupView View { get; set; }
    }

    public class LayoutItem : HeaderedContentControl
    {
        public object Label { get { return Header; } set { Header = value; } }
    }

    /// <summary>Groups in a row or column; their order is written to and read from XML by name.</summary>
    public class FlowLayoutControl : LayoutGroup
    {
        public void WriteToXML(XmlWriter writer)
        {
            writer.WriteStartElement("FlowLayoutControl");
            foreach (FrameworkElement child in Children)
                writer.WriteElementString("Item", child.Name);
            writer.WriteEndElement();
        }

        public void ReadFromXML(XmlReader reader)
        {
            var names = XElement.Load(reader).Elements("Item").Select(e => e.Value).ToList();
            var children = Children.OfType<FrameworkElement>().OrderBy(c => names.IndexOf(c.Name) < 0 ? int.MaxValue : names.IndexOf(c.Name)).ToList();
            Children.Clear();
            foreach (var child in children)
                Children.Add(child);
        }
    }

    public class LayoutControl : LayoutGroup
    {
        public Thickness Padding { get { return Margin; } set { Margin = value; } }
    }

    public class GroupBox : HeaderedContentControl
    {
    }
}

namespace DevExpress.Xpf.LayoutControl
{
    public interface ITile
    {
    }

    public interface ITileLayoutControl
    {
    }
}
