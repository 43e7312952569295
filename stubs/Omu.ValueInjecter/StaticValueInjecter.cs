// Stand-in for the Omu.ValueInjecter library (served by no registry here): only what the project calls.
// InjectFrom copies each public readable property of the sources to the public writable property
// of the target that has the same name and the same type.
using System.Linq;

namespace Omu.ValueInjecter
{
    public static class StaticValueInjecter
    {
        public static object InjectFrom(this object target, params object[] source)
        {
            var targetProperties = target.GetType().GetProperties().Where(p => p.CanWrite && p.GetIndexParameters().Length == 0).ToList();
            foreach (var item in source.Where(s => s != null))
            {
                foreach (var from in item.GetType().GetProperties().Where(p => p.CanRead && p.GetIndexParameters().Length == 0))
                {
                    var to = targetProperties.FirstOrDefault(p => p.Name == from.Name && p.PropertyType == from.PropertyType);
                    if (to != null && to.GetSetMethod() != null && from.GetGetMethod() != null)
                        to.SetValue(target, from.GetValue(item, null), null);
                }
            }
            return target;
        }
    }
}
