/*
 * Plain data classes that XmlSerializer reads and writes as XML: a map holds a center dot, a zoom
 * level and its shapes, and each shape holds a figure type and a list of dots.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MapMeasurement.Data
{
    /// <summary>
    /// XmlType gives the serialized types the names Map, Shape and Dot instead of the class names.
    /// </summary>
    [XmlType(TypeName = "Map")]
    public class MapXml
    {
        public MapDotXml CenterPoint { get; set; }
        public double ZoomLevel { get; set; }
        public List<MapItemXml> Shapes { get; set; }

    }

    [XmlType(TypeName = "Shape")]
    public class MapItemXml
    {
        public FigureType Type { get; set; }
        public List<MapDotXml> Dots { get; set; }
    }

    [XmlType(TypeName = "Dot")]
    public class MapDotXml
    {
        public double LatitudeDegree { get; set; }
        public double LongitudeDegree { get; set; }
    }
}
