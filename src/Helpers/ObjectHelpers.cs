/*
 * Reflection helpers read or write a public property by name on the compile-time type T, not the
 * runtime type, so properties defined only on a subclass are not found.
 */
using System.Reflection;

namespace RalraTra.Common.Helpers
{
    public static class ObjectHelpers
    {
        public static void SetPropertyValueIfExists<T>(T m, string propertyName, object value)
        {
            if (typeof(T).GetProperty(propertyName) != null)
            {
                typeof(T).GetProperty(propertyName)?.SetValue(m, value);
            }
        }
        public static TResult? GetPropertyValueIfExists<T, TResult>(T m, string propertyName)
        {
            PropertyInfo? prop = typeof(T).GetProperty(propertyName);
            if (prop != null)
            {
                var retProp = prop.GetValue(m);
                // A missing property, a null value or a value of another type all yield
                // default(TResult).
                if (retProp is TResult res)
                {
                    return res;
                } else
                {
                    return default(TResult);
                }
            }
            return default(TResult);
        }
    }
}
