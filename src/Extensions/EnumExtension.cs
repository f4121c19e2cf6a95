/*
 * Reflection helpers that turn enum members into display text, taken from a Description attribute
 * when present and from the member name otherwise.
 */
using RalraTra.Primitives.Types.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace RalraTra.Common.Extensions
{
    public static class EnumExtension
    {
        /// <summary>
        /// Builds one pair for each value in Enum.GetValues order. The value is unboxed as int and
        /// then cast to TPairType, so the enum's underlying type must be int and TPairType must be
        /// int or a type a boxed int converts to, such as object; otherwise an InvalidCastException
        /// is thrown.
        /// </summary>
        public static List<NameValuePair<TPairType>> GetNameValue<TPairType, TEnum>() where TEnum : Enum
        {
            List<NameValuePair<TPairType>> result = new(Enum.GetValues(typeof(TEnum)).Length);
            foreach (TEnum item in Enum.GetValues(typeof(TEnum)))
            {
                string name = item.ToString();
                string displayName = typeof(TEnum).GetField(name)?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? name;
                result.Add(new NameValuePair<TPairType>
                {
                    Name = displayName,
                    Value = (TPairType)(object)(int)(object)item
                });
            }
            return result;
        }


        public static string GetDescription(this Enum value)
        {
            var type = value.GetType();
            var name = Enum.GetName(type, value);
            // Enum.GetName has no name for a value with no matching member, for example
            // (ErrorCode)1, so such values give an empty string.
            if (string.IsNullOrEmpty(name))
            {
                return string.Empty;
            }

            var field = type.GetField(name);
            if (field == null)
            {
                return name;
            }

            var attr = field.GetCustomAttribute<DescriptionAttribute>();
            return attr?.Description ?? name;
        }
    }
}
