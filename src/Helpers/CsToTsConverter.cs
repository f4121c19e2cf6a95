/*
 * Reflection turns C# types into the text of TypeScript class declarations. ConvertClass emits one
 * class from all of its public properties and can add its public constants. ConvertClasses
 * concatenates several classes; for a type whose base is not Object, it emits an extends clause
 * and only the properties the base lacks. Each property line combines a camel-cased name, an
 * optional "?" from isNullable and a type from GetTypeName, which maps element types through
 * CheckPrimitiveType. Every generated class is also written to the console.
 */
using RalraTra.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace RalraTra.Common.Helpers
{
    public class CsToTsConverter
    {
        public static string ConvertClass(Type type, bool includeConstants = false)
        {
            var tsClass = $"export class {type.Name}";
            tsClass += " {" + "\n";
            type.GetProperties().ToList().ForEach(property =>
            {
                tsClass += $"    public {property.Name.ToCamelCase()}{isNullable(property)}: {GetTypeName(property)};" + "\n";
            });
            if (includeConstants)
            {
                // The constants are the public static literal fields, inherited ones included.
                // Each is written as a quoted string whatever its C# type, so const int Max = 5
                // becomes public static Max = '5';. The argument to GetValue is ignored for static
                // fields.
                var constantFields = type.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags
                .Public | System.Reflection.BindingFlags.FlattenHierarchy).Where(fi => fi.IsLiteral && !fi.IsInitOnly).ToList();

                if (constantFields.Any())
                {
                    constantFields.ForEach(property =>
                    {
                        tsClass += $"    public static {property.Name} = '{property.GetValue(type)}';" + "\n";
                    });
                }
            }
            tsClass += "}";
            Console.WriteLine(tsClass);
            return tsClass;
        }
        public static string ConvertClasses(params Type[] types)
        {
            var allTypesContent = "";
            foreach (var type in types)
            {
                // The base class itself is not emitted here; it appears only if it is also passed
                // in types. Properties are filtered by name, so a base property redeclared in the
                // derived type is skipped.
                if (type != null && type.BaseType != null && !type.BaseType.Name.Equals("Object"))
                {
                    var tsClass = $"export class {type.Name} extends {type.BaseType.Name}";

                    var baseClassPropertyNames = type.BaseType.GetProperties().Select(property => property.Name).ToList();
                    tsClass += " {" + "\n";
                    type.GetProperties().Where(property => !baseClassPropertyNames.Contains(property.Name)).ToList().ForEach(property =>
                    {
                        tsClass += $"    public {property.Name.ToCamelCase()}{isNullable(property)}: {GetTypeName(property)};" + "\n";
                    });
                    tsClass += "}" + "\n";
                    Console.WriteLine(tsClass);
                    allTypesContent += tsClass;
                }
                else
                {
                    var tsClass = $"export class {type?.Name}";
                    tsClass += " {" + "\n";
                    type?.GetProperties()?.ToList()?.ForEach(property =>
                    {
                        tsClass += $"    public {property.Name.ToCamelCase()}{isNullable(property)}: {GetTypeName(property)};" + "\n";
                    });
                    tsClass += "}" + "\n";
                    Console.WriteLine(tsClass);
                    allTypesContent += tsClass;
                }
            }
            return allTypesContent;
        }

        /// <summary>
        /// Exact matches in the list map straight to TypeScript names. A generic whose definition
        /// is List&lt;&gt;, ICollection&lt;&gt;, IEnumerable&lt;&gt; or IList&lt;&gt; becomes the
        /// name of its first type argument plus "[]". Any other type keeps its CLR name. Example:
        /// List&lt;int?&gt; matches List&lt;&gt; and its argument int? maps to number, giving
        /// number[]; a List&lt;OrderDto&gt; gives OrderDto[].
        /// </summary>
        private static string GetTypeName(PropertyInfo property)
        {
            var propertyTypeName = "";
            var genericTypes = new List<Type>() {  typeof(string), typeof(bool),
            typeof(bool?), typeof(DateTime), typeof(DateTime?), typeof(int),
            typeof(decimal), typeof(double), typeof(long), typeof(float),
            typeof(int?), typeof(decimal?), typeof(double?), typeof(long?),
            typeof(float?), typeof(List<>), typeof(ICollection<>),
            typeof(IEnumerable<>), typeof(IList<>) };
            if (genericTypes.Contains(property.PropertyType))
            {
                propertyTypeName = CheckPrimitiveType(property.PropertyType);
            }
            else if (property.PropertyType.IsGenericType &&
                genericTypes.Contains(property.PropertyType.GetGenericTypeDefinition()))
            {
                var typeOfList = property.PropertyType.GetGenericArguments().First();
                if (typeOfList != null)
                {
                    propertyTypeName = $"{CheckPrimitiveType(typeOfList)}[]";
                }
                else
                {
                    propertyTypeName = $"any[]";
                }
            }
            else
            {
                propertyTypeName = $"{property.PropertyType.Name}";
            }
            return propertyTypeName;
        }
        /// <summary>
        /// Starts from the CLR name and overwrites it for string, bool, DateTime and the numeric
        /// types, nullable forms included; other types, such as Guid, keep their CLR name.
        /// </summary>
        private static string CheckPrimitiveType(Type type)
        {
            var propertyTypeName = $"{type.Name}";
            if (type == typeof(string))
            {
                propertyTypeName = "string";
            }
            if (type == typeof(bool) || type == typeof(bool?) || type == typeof(bool?))
            {
                propertyTypeName = "boolean";
            }
            if (type == typeof(DateTime) || type == typeof(DateTime?))
            {
                propertyTypeName = "Date";
            }
            if (type == typeof(int) || type == typeof(decimal) || type == typeof(double) || type == typeof(long) || type == typeof(float) || type == typeof(long?) || type == typeof(int?) || type == typeof(decimal?) || type == typeof(double?) || type == typeof(float?) || type == typeof(float?))
            {
                propertyTypeName = "number";
            }
            return propertyTypeName;
        }
        /// <summary>
        /// Adds "?" for the listed nullable value types and for the four collection generics, so a
        /// List&lt;int&gt; property gets "?" and the type number[]. Reference types such as string
        /// get no "?".
        /// </summary>
        private static string isNullable(PropertyInfo property)
        {
            var isNullable = "";
            var genericTypes = new List<Type>() { typeof(bool?), typeof(DateTime?),
            typeof(int?), typeof(decimal?), typeof(double?), typeof(long?), typeof(float?),
            typeof(List<>), typeof(ICollection<>), typeof(IEnumerable<>), typeof(IList<>) };
            if (genericTypes.Contains(property.PropertyType))
            {
                isNullable = "?";
            }
            else if (property.PropertyType.IsGenericType &&
                genericTypes.Contains(property.PropertyType.GetGenericTypeDefinition()))
            {
                isNullable = "?";
            }
            return isNullable;
        }
    }
}
