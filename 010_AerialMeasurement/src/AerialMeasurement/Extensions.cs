/*
 * Adds helpers for map items, resource lookup and cloning: reading and upserting named map
 * attributes, resource strings looked up in the thread culture, and deep copies made by
 * round-tripping an object through XAML.
 */
namespace AerialMeasurement
{
    using DevExpress.Xpf.Map;
    using System;
    using System.IO;
    using System.Linq;
    using System.Resources;
    using System.Text;
    using System.Threading;
    using System.Windows.Markup;

    public static class Extensions
    {
        //Extension method for getting the Name attribute of a MapItem
        public static string Name(this MapItem dot)
        {
            // Convert.ToString turns a null value into an empty string.
            return Convert.ToString(dot.Attributes["Name"].Value);
        }

        public static void AddEditAttribute(this MapShape shape, string name, object value)
        {
            // SingleOrDefault throws if more than one attribute has this name, so names are
            // expected to be unique.
            MapItemAttribute attr = shape.Attributes.SingleOrDefault(a => a.Name == name);
            if (attr == null)
            {
                shape.Attributes.Add(new MapItemAttribute() { Name = name, Value = value });
            }
            else
            {
                shape.Attributes[name].Value = value;
            }
        }

        public static string GetCultureStringValue(this ResourceManager resourceManager, string name)
        {
            // Uses CurrentCulture, not CurrentUICulture, which is why InitializeCultures sets both
            // from settings.
            return resourceManager.GetString(name, Thread.CurrentThread.CurrentCulture);
        }

        /// <summary>
        /// Produces a deep copy by serializing to XAML in memory and parsing it back. Only what
        /// XamlWriter can serialize survives, and a null input yields null.
        /// </summary>
        public static T XamlClone<T>(this T original) where T : class
        {
            if (null == original)
                return default(T);

            Object clone;

            using (var stream = new MemoryStream())
            {
                XamlWriter.Save(original, stream);
                // Writing leaves the position at the end, so the reader would see nothing without
                // rewinding.
                stream.Seek(0, System.IO.SeekOrigin.Begin);
                clone = XamlReader.Load(stream);
            }

            // If the parsed object is not of type T, null is returned instead of throwing.
            if (clone is T)
                return (T)clone;
            else
                return default(T);
        }
    }
}
