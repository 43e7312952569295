// Stand-in for DevExpress.Xpf.Docking: panels side by side in one group; the layout (order, widths)
// is saved to and restored from XML by the panels' names.
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Xml.Linq;
using DevExpress.Xpf.Layout.Core;

namespace DevExpress.Xpf.Docking
{
    [ContentProperty("LayoutRoot")]
    public class DockLayoutManager : ContentControl
    {
        public DockLayoutManager()
        {
            LayoutController = new LayoutController();
        }

        public LayoutGroup LayoutRoot { get { return (LayoutGroup)Content; } set { Content = value; } }

        public LayoutController LayoutController { get; private set; }

        public void SaveLayoutToStream(Stream stream)
        {
            // Writes only each panel's name and width in group order. DevExpress saves the whole
            // layout, including floating state and sizes.
            new XElement("Layout", LayoutRoot.Panels.Select(p => new XElement("Panel", new XAttribute("Name", p.Name),
                new XAttribute("Width", p.ItemWidth.Value), new XAttribute("Star", p.ItemWidth.IsStar)))).Save(stream);
        }

        public void RestoreLayoutFromStream(Stream stream)
        {
            Restore(XElement.Load(stream));
        }

        public void SaveLayoutToXml(string path)
        {
            using (var stream = File.Create(path))
                SaveLayoutToStream(stream);
        }

        public void RestoreLayoutFromXml(string path)
        {
            Restore(XElement.Load(path));
        }

        private void Restore(XElement layout)
        {
            var panels = LayoutRoot.Panels.ToList();
            LayoutRoot.Clear();
            foreach (var element in layout.Elements("Panel"))
            {
                var panel = panels.FirstOrDefault(p => p.Name == (string)element.Attribute("Name"));
                if (panel == null)
                    continue;
                panel.ItemWidth = new GridLength((double)element.Attribute("Width"), (bool)element.Attribute("Star") ? GridUnitType.Star : GridUnitType.Pixel);
                LayoutRoot.Add(panel);
                panels.Remove(panel);
            }
            foreach (var panel in panels)
                LayoutRoot.Add(panel);
        }
    }

    public class LayoutController
    {
        /// <summary>Moves the item next to the target, on the side given.</summary>
        public void Move(LayoutPanel item, LayoutPanel target, MoveType type)
        {
            var group = (LayoutGroup)item.Parent;
            group.Children.Remove(item);
            var index = group.Children.IndexOf(target);
            group.Children.Insert(type == MoveType.Left ? index : index + 1, item);
        }
    }

    [ContentProperty("Children")]
    public class LayoutGroup : StackPanel
    {
        public LayoutGroup()
        {
            Orientation = Orientation.Horizontal;
        }

        public System.Collections.Generic.IEnumerable<LayoutPanel> Panels { get { return Children.OfType<LayoutPanel>(); } }

        public void Add(LayoutPanel item)
        {
            Children.Add(item);
        }

        public void Clear()
        {
            Children.Clear();
        }
    }

    public class LayoutPanel : ContentControl
    {
        private GridLength _itemWidth = new GridLength(1, GridUnitType.Star);

        public GridLength ItemWidth
        {
            get { return _itemWidth; }
            set
            {
                _itemWidth = value;
                Width = value.IsAbsolute ? value.Value : double.NaN;
            }
        }

        public Size FloatSize { get; set; }
    }
}

namespace DevExpress.Xpf.Layout.Core
{
    public enum MoveType
    {
        Left,
        Right
    }
}
