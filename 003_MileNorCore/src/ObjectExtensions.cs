using System.Linq;
using System.Reflection;

namespace MileNor.Core
{
    /// <summary>
    /// Copying settings onto one another.
    /// </summary>
    public static class ObjectExtensions
    {
        /// <summary>
        /// Copies each public property that can be read and written from source onto target;
        /// a property that is null on source keeps target's value.
        /// </summary>
        public static void CopyValues<T>(this T target, T source)
        {
            if (target == null || source == null) return;
            foreach (var property in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0))
            {
                var value = property.GetValue(source);
                if (value != null)
                    property.SetValue(target, value);
            }
        }
    }
}
