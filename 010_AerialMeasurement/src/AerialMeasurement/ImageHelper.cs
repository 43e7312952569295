/*
 * Resolves menu icons for the tile bar. A menu key maps to an icon base name, and a suffix picks
 * the hover or normal variant, loaded as a pack resource from the Images folder.
 */
namespace AerialMeasurement
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Media.Imaging;
    public static class ImageHelper
    {
        /// <summary>
        /// Several keys share one icon, e.g. File and Save both map to "save".
        /// </summary>
        public static Dictionary<string, string> menuNames = new Dictionary<string, string>{
                {"File", "save"}, 
                {"Print","print"},
                {"Save","save"},
                {"Exit","close"},
                {"Edit","delete"},
                {"Delete","delete"},
                {"DeleteAll","deleteall"},
                {"Settings","settings"},
                {"Width","thickness"},
                {"Color","color"},
                {"Unit","units"},
                {"Figure","polygon"},
                {"Polyline","polyline"},
                {"Polygon","polygon"},
                {"Line","line"}
           };

        /// <summary>
        /// menuName must be a key in menuNames, otherwise the lookup throws KeyNotFoundException.
        /// </summary>
        public static BitmapImage GetMenuImage(string menuName, bool isHover)
        {
            string menuIconName = string.Empty;
            if (isHover)
            {
                menuIconName = string.Format("{0}_blue.png", menuNames[menuName]);
            }
            else
            {
                menuIconName = string.Format("{0}_darkgrey.png", menuNames[menuName]);
            }

            return new BitmapImage(new Uri(string.Format("pack://application:,,,/Images/{0}", menuIconName), UriKind.Absolute));
        }        
    }
}
