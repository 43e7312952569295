/*
 * Extension methods that look up a resource string by name, either in the current thread's culture
 * or always in the fixed en-US culture.
 */
using System.Resources;
using System.Threading;
using System.Globalization;

namespace MapMeasurement.Utilities
{
    public static class Utility
    { 
        public static string GetCultureStringValue(this ResourceManager resourceManager, string name)
        {
            return resourceManager.GetString(name, Thread.CurrentThread.CurrentCulture);
        }

		public static string GetDefaultCultureStringValue(this ResourceManager resourceManager, string name)
		{
			return resourceManager.GetString(name, new CultureInfo("en-US"));
		}
    }
}
