/*
 * Enum helpers that read a member's Description attribute and count the names an enum type
 * declares.
 */
using System;
using System.ComponentModel;
using System.Reflection;

// ReSharper disable once CheckNamespace
namespace Talmenix {
    public static class EnumExtension {
        public static string GetDescription(this Enum value) {
            var type = value.GetType();
            var name = Enum.GetName(type, value);

            // Enum.GetName returns null for a value with no exact member, such as a combined flags
            // value; then, as when the attribute is missing, ToString is returned.
            if (name != null) {
                var fi = type.GetField(name);
                if (fi != null) {
                    if (Attribute.GetCustomAttribute(fi, typeof(DescriptionAttribute)) is DescriptionAttribute attr) {
                        return attr.Description;
                    }
                }
            }

            return value.ToString();
        }

        public static int GetLength(this Enum value) {
            // Only the value's type matters here, and aliases that share a value each count as a
            // separate name.
            return Enum.GetNames(value.GetType()).Length;
        }
    }
}
