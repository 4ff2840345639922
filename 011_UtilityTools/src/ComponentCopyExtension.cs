using System;
using System.Reflection;
using UnityEngine;

namespace UtilityTools
{
    public static class ComponentCopyExtension
    {
        public static T GetOrAddComponent<T>(this Component component) where T : Component
        {
            var found = component.GetComponent<T>();
            return found != null ? found : component.gameObject.AddComponent<T>();
        }

        /// <summary>
        /// Copies the public fields and read-write properties that other's own type declares (not
        /// name, tag, enabled and the like from its bases) onto component, and returns component.
        /// </summary>
        public static T GetCopyOf<T>(this Component component, T other) where T : Component
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
            var type = other.GetType();
            foreach (var field in type.GetFields(flags))
            {
                field.SetValue(component, field.GetValue(other));
            }
            foreach (var property in type.GetProperties(flags))
            {
                if (!property.CanRead || !property.CanWrite || property.GetIndexParameters().Length > 0 ||
                    property.IsDefined(typeof(ObsoleteAttribute), true)) continue;
                property.SetValue(component, property.GetValue(other));
            }
            return component as T;
        }
    }
}
