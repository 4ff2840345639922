using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace Talmenix.Uno
{
    /// <summary>
    /// A JSON value as BBJson parsed it (or any object wrapped for BBJson); To converts it to the
    /// type the caller asks for.
    /// </summary>
    public class BBJsonObject
    {
        public object Raw { get; private set; }

        public BBJsonObject(object raw)
        {
            Raw = raw;
        }

        public T To<T>()
        {
            return (T)Convert(Raw, typeof(T));
        }

        /// <summary>
        /// Each member wrapped; null when Raw is not an object.
        /// </summary>
        public IDictionary<string, BBJsonObject> AsDictionary()
        {
            var dict = Raw as IDictionary;
            if (dict == null) return null;
            var result = new Dictionary<string, BBJsonObject>();
            foreach (DictionaryEntry e in dict)
                result[e.Key.ToString()] = e.Value as BBJsonObject ?? new BBJsonObject(e.Value);
            return result;
        }

        public string AsString()
        {
            return To<string>();
        }

        public bool AsBool()
        {
            return To<bool>();
        }

        /// <summary>
        /// Numbers and strings convert with the invariant culture, a number to DateTime as Unix
        /// seconds, JSON objects fill the public fields and settable properties they name, and
        /// JSON arrays fill arrays, lists and other collections that take their items by Add.
        /// </summary>
        static object Convert(object v, Type t)
        {
            var wrapped = v as BBJsonObject;
            if (wrapped != null) return Convert(wrapped.Raw, t);
            // null becomes the default of a value type (0, false) or null for a reference type.
            if (v == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            // A value already of the asked type is returned as is, without conversion.
            if (t.IsInstanceOfType(v)) return v;
            var nullable = Nullable.GetUnderlyingType(t);
            if (nullable != null) return Convert(v, nullable);
            // A string enum is parsed by name, and Enum.Parse throws on an unknown name; a number
            // is taken as the underlying value.
            if (t.IsEnum) return v is string ? Enum.Parse(t, (string)v) : Enum.ToObject(t, System.Convert.ToInt64(v));
            if (t == typeof(DateTime))
                return v is string ? DateTime.Parse((string)v, CultureInfo.InvariantCulture) : TimeUtil.FromTimeStamp(System.Convert.ToUInt32(v));
            if (v is IConvertible && (t.IsPrimitive || t == typeof(string) || t == typeof(decimal)))
                return System.Convert.ChangeType(v, t, CultureInfo.InvariantCulture);

            var list = v as IList;
            if (list != null)
            {
                if (t.IsArray)
                {
                    var arr = Array.CreateInstance(t.GetElementType(), list.Count);
                    for (int i = 0; i < list.Count; i++) arr.SetValue(Convert(list[i], t.GetElementType()), i);
                    return arr;
                }
                // A non-generic collection gets its items as object.
                var itemType = t.IsGenericType ? t.GetGenericArguments()[0] : typeof(object);
                // An interface such as IList<int> is filled as a List<int>.
                var target = Activator.CreateInstance(t.IsInterface ? typeof(List<>).MakeGenericType(itemType) : t);
                // The typed Add is preferred, with IList.Add as the fallback for collections that
                // lack one.
                var add = t.GetMethod("Add", new[] { itemType }) ?? typeof(IList).GetMethod("Add");
                foreach (var i in list) add.Invoke(target, new[] { Convert(i, itemType) });
                return target;
            }

            var dict = v as IDictionary;
            if (dict == null) throw new InvalidCastException("BBJsonObject: cannot convert " + v.GetType() + " to " + t);
            if (typeof(IDictionary).IsAssignableFrom(t) || t.IsInterface)
            {
                // A non-generic dictionary gets object keys and values; an interface such as
                // IDictionary<string,int> becomes a Dictionary.
                var args = t.IsGenericType ? t.GetGenericArguments() : new[] { typeof(object), typeof(object) };
                var target = (IDictionary)Activator.CreateInstance(t.IsInterface ? typeof(Dictionary<,>).MakeGenericType(args) : t);
                foreach (DictionaryEntry e in dict) target[Convert(e.Key, args[0])] = Convert(e.Value, args[1]);
                return target;
            }
            // Needs a public parameterless constructor for classes. Members absent from the JSON
            // keep their defaults, and readonly fields are skipped.
            var obj = Activator.CreateInstance(t);
            foreach (var f in t.GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (!f.IsInitOnly && dict.Contains(f.Name)) f.SetValue(obj, Convert(dict[f.Name], f.FieldType));
            foreach (var p in t.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                if (p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && dict.Contains(p.Name))
                    p.SetValue(obj, Convert(dict[p.Name], p.PropertyType));
            return obj;
        }
    }
}
