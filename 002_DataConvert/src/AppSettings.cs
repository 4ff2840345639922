/*
 * Reads and writes settings by key through one target type. There is a wrapper per value type,
 * plus a generic pair that carries T in a separate type-argument array. Getters cast the returned
 * object to their declared type: value-type getters unbox and throw on a null or differently typed
 * result, while string and object getters pass null through. Overloads with a default send it as
 * an extra argument, and nothing here compares the result against it. The provider calls take a
 * Type object rather than an instance.
 */
using System;
using UnityEngine;
using static UniApi;

public static partial class UNI
{
    /// <summary>
    /// Settings access, forwarded by name to Talmenix.Uno.AppSettingsUniApi in the bb-uno assembly.
    /// In every call the type array lists the parameter types in argument order, so it must change
    /// together with the argument array and with the target's signature.
    /// </summary>
    public static class AppSettings
    {
        /// <summary>
        /// Tests for a key without reading it. The getters without a default unbox value types, and
        /// that unboxing throws if the target ever returns null for an absent key.
        /// </summary>
        public static bool HasKey(string key)
        {
            return (bool)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.AppSettingsUniApi",
                    "HasKey",
                    new object[] { key },
                    new System.Type[] { typeof(string) }
                    );
        }
        /// <summary>
        /// The (string) cast lets a null result through as null without an exception, unlike the
        /// bool, int and float getters.
        /// </summary>
        public static string GetString(string key)
        {
            return (string)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.AppSettingsUniApi",
                    "GetString",
                    new object[] { key },
                    new System.Type[] { typeof(string) }
                    );
        }
        /// <summary>
        /// The default travels to the target as a second string argument. The type array grows to
        /// {string, string} to describe that overload.
        /// </summary>
        public static string GetString(string key, string defulatValue)
        {
            return (string)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.AppSettingsUniApi",
                    "GetString",
                    new object[] { key, defulatValue },
                    new System.Type[] { typeof(string), typeof(string) }
                    );
        }
        public static bool GetBool(string key)
        {
            // (bool) unboxing throws NullReferenceException on a null result and
            // InvalidCastException on any other boxed type.
            return (bool)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.AppSettingsUniApi",
                    "GetBool",
                    new object[] { key },
                    new System.Type[] { typeof(string) }
                    );
        }
        public static bool GetBool(string key, bool defaultValue)
        {
            return (bool)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.AppSettingsUniApi",
                    "GetBool",
                    new object[] { key, defaultValue },
                    new System.Type[] { typeof(string), typeof(bool) }
                    );
        }
        public static int GetInt(string key)
        {
            // Unboxing with (int) needs a boxed int exactly. A boxed long, short or float result
            // throws InvalidCastException instead of converting, so the target's return type must
            // be int.
            return (int)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.AppSettingsUniApi",
                    "GetInt",
                    new object[] { key },
                    new System.Type[] { typeof(string) }
                    );
        }
        public static int GetInt(string key, int defaultValue)
        {
            // The int default is boxed into the argument array and listed as typeof(int), so
            // GetInt("k", 0) sends the types {string, int}.
            return (int)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.AppSettingsUniApi",
                    "GetInt",
                    new object[] { key, defaultValue },
                    new System.Type[] { typeof(string), typeof(int) }
                    );
        }
        public static float GetFloat(string key)
        {
            // (float) also unboxes exactly: a boxed double result, even one holding 1.5, throws
            // InvalidCastException here.
            return (float)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.AppSettingsUniApi",
                    "GetFloat",
                    new object[] { key },
                    new System.Type[] { typeof(string) }
                    );
        }
        public static float GetFloat(string key, float defaultValue)
        {
            return (float)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.AppSettingsUniApi",
                    "GetFloat",
                    new object[] { key, defaultValue },
                    new System.Type[] { typeof(string), typeof(float) }
                    );
        }
        public static T Get<T>(string key)
        {
            // T goes only into the third, type-argument array, so Get<int>("k") sends parameter
            // types {string} and type arguments {int}. T cannot be inferred from the key, so
            // callers must write it.
            return (T)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.AppSettingsUniApi",
                    "Get",
                    new object[] { key },
                    new System.Type[] { typeof(string) },
                    new System.Type[] { typeof(T) }
                    );
        }
        public static T Get<T>(string key, T defaultValue)
        {
            // T appears in both arrays: Get("k", 3) infers T = int and sends {string, int} with
            // {int}. It wins over Get(string, object) because int matches T exactly, while the
            // object form needs boxing.
            return (T)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.AppSettingsUniApi",
                    "Get",
                    new object[] { key, defaultValue },
                    new System.Type[] { typeof(string), typeof(T) },
                    new System.Type[] { typeof(T) }
                    );
        }
        public static object Get(string key)
        {
            // Get("k") with no type argument always binds here, since the generic form cannot
            // infer T. The result comes back as object, with no cast.
            return ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.AppSettingsUniApi",
                    "Get",
                    new object[] { key },
                    new System.Type[] { typeof(string) }
                    );
        }
        public static object Get(string key, object defaultValue)
        {
            return ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.AppSettingsUniApi",
                    "Get",
                    new object[] { key, defaultValue },
                    new System.Type[] { typeof(string), typeof(object) }
                    );
        }
        public static void Set<T>(string key, T val)
        {
            // Set("k", 5) binds here with T = int and sends {string, int} with {int}. If the
            // value's static type is object, both overloads match equally, and C# then prefers the
            // non-generic Set below.
            ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.AppSettingsUniApi",
                    "Set",
                    new object[] { key, val },
                    new System.Type[] { typeof(string), typeof(T) },
                    new System.Type[] { typeof(T) }
                    );
        }
        public static void Set(string key, object val)
        {
            ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.AppSettingsUniApi",
                    "Set",
                    new object[] { key, val },
                    new System.Type[] { typeof(string), typeof(object) }
                    );
        }
        public static void DeleteKey(string key)
        {
            ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.AppSettingsUniApi",
                    "DeleteKey",
                    new object[] { key },
                    new System.Type[] { typeof(string) }
                    );
        }
        public static void ChangeProvider(Type providerType)
        {
            // The provider is passed as a Type object, so typeof(Type) describes the parameter.
            // The provider's own type travels only as the argument value.
            ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.AppSettingsUniApi",
                    "ChangeProvider",
                    new object[] { providerType },
                    new System.Type[] { typeof(Type) }
                    );
        }
        public static void ChangePersistantProvider(Type providerType)
        {
            // Same shape as ChangeProvider, under a different method name string.
            ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.AppSettingsUniApi",
                    "ChangePersistantProvider",
                    new object[] { providerType },
                    new System.Type[] { typeof(Type) }
                    );
        }
    }
}
