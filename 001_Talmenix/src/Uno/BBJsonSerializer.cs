/*
 * Turns an object graph into a JSON string by walking it recursively and appending to one
 * StringBuilder per call. Serialize builds a private instance that holds that builder and the
 * optional options. SerializeValue then picks a writer by runtime type: it unwraps wrapper objects
 * and handles null, strings, booleans, registered custom serializers, lists, dictionaries, chars
 * and DateTime. Everything else falls to SerializeOther for numbers and then to TrySerializeObject
 * for enums, other enumerables, anonymous types and reflected public members. Nested values
 * re-enter SerializeValue, so the same dispatch order applies at every depth, and null options
 * select the default behaviour throughout.
 */
using System;
using System.Reflection;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace Talmenix.Uno
{
    public sealed class BBJsonSerializer
    {
         /// <summary>
         /// Shared by every serializer call and searched in list order by exact runtime type, so
         /// adding an entry here changes all later output; if two entries target the same type, the
         /// earlier one wins.
         /// </summary>
         public static readonly List<IBBJsonCustomSerializer> CustomSerializers=new List<IBBJsonCustomSerializer>{
            new BBJsonCustomSerializers.QuaternionSerializer(),
            new BBJsonCustomSerializers.Vector4Serializer(),
            new BBJsonCustomSerializers.Vector3Serializer(),
            new BBJsonCustomSerializers.Vector3IntSerializer(),
            new BBJsonCustomSerializers.Vector2Serializer(),
            new BBJsonCustomSerializers.Vector2IntSerializer(),
            new BBJsonCustomSerializers.RectSerializer(),
            new BBJsonCustomSerializers.RectIntSerializer(),
            new BBJsonCustomSerializers.BoundsSerializer(),
            new BBJsonCustomSerializers.BoundsIntSerializer()
        };

        /// <summary>
        /// Cached Type handles for the reflection checks in TrySerializeObject, so the typeof
        /// lookups are not repeated for every member.
        /// </summary>
        public static readonly Type ignoreAttrType=typeof(BBJsonIgnoreAttribute);
        public static readonly Type bbJsonObjType=typeof(BBJsonObject);

        /// <summary>
        /// Receives all output of one Serialize call; each call creates its own instance, so no
        /// builder is shared between calls.
        /// </summary>
        readonly StringBuilder builder;
        /// <summary>
        /// May be null; every read below checks for null first and falls back to the default
        /// behaviour.
        /// </summary>
        readonly BBJsonOptions options;

        /// <summary>
        /// Private, so Serialize is the only way to get an instance.
        /// </summary>
        BBJsonSerializer()
        {
            builder=new StringBuilder();
        }

        BBJsonSerializer(BBJsonOptions options):this()
        {
            this.options=options;
        }

        /// <summary>
        /// Each call uses a fresh instance, so concurrent calls write to separate builders. With
        /// null options, dates become bare TimeUtil.ToTimeStamp numbers, characters outside
        /// printable ASCII are escaped, and no member is excluded by name.
        /// </summary>
        public static string Serialize(object obj,BBJsonOptions options=null)
        {
            var instance=new BBJsonSerializer (options);
            instance.SerializeValue (obj);
            return instance.builder.ToString();
        }

        /// <summary>
        /// The order of tests matters: wrappers are unwrapped first so their Raw value runs through
        /// the same chain, and custom serializers are tried before the IList and IDictionary
        /// checks, so a registered type is never written as an array or object.
        /// </summary>
        void SerializeValue(object value)
        {
            IList valueAsList;
            IDictionary valueAsDict;
            string valueAsStr;
            Talmenix.Uno.BBJsonObject valueAsJsonObj;
            IBBJsonCustomSerializer customSerializer;

            if(null!=(valueAsJsonObj=value as Talmenix.Uno.BBJsonObject))
            {
                SerializeValue (valueAsJsonObj.Raw);
                return;
            }
          
            if (value == null)
                builder.Append ("null");
            else if (null!=(valueAsStr = (value as string)))
                SerializeString (valueAsStr, false);
            else if (value is bool)
                builder.Append ((bool)value ? "true" : "false");
            else if (null!=(customSerializer = GetCustomSerializer(value.GetType())))
            {
                // Custom serializer output is appended exactly as returned, with no quoting or
                // escaping, so it has to be valid JSON text already.
                builder.Append (customSerializer.Serialize(value));
            }
            else if (null!=(valueAsList = value as IList))
                SerializeArray (valueAsList);
            else if (null!=(valueAsDict = value as IDictionary))
                SerializeObject (valueAsDict);
            else if (value is char)
                SerializeString (new string ((char)value, 1), false);
            else if (value is DateTime)
            {
                // The returned text already carries quotes for the string formats and none for
                // numeric timestamps.
                builder.Append (SerializeDatetime(value));
            }else
                SerializeOther(value);
        }


        /// <summary>
        /// Each key is written as a quoted string from its ToString() and each value recurses
        /// through SerializeValue. A comma goes before every entry but the first, so an empty
        /// dictionary gives {} and a single entry gives {"k":v} with no trailing comma.
        /// </summary>
        void SerializeObject(IDictionary obj)
        {
            bool first=true;

            builder.Append ('{');

            foreach (object e in obj.Keys) {
                if (!first)
                    builder.Append (',');
                
                SerializeString (e.ToString (), false);
                builder.Append (':');

                SerializeValue (obj[e]);

                first=false;
            }

            builder.Append ('}');
        }

        /// <summary>
        /// Uses the same comma rule as SerializeObject: elements are written in enumeration order,
        /// so a list holding 1, "a" and null gives [1,"a",null].
        /// </summary>
        void SerializeArray(IList anArray)
        {
            builder.Append ('[');

            bool first=true;
            foreach (object obj in anArray) {
                if (!first)
                    builder.Append (',');

                SerializeValue (obj);

                first=false;
            }

            builder.Append (']');
        }

        /// <summary>
        /// When isNumber is true, the surrounding quotes are left off and only the escaping runs.
        /// </summary>
        void SerializeString(string str,bool isNumber=false)
        {
            if (!isNumber)
                builder.Append ('"');

            char[] charArray=str.ToCharArray();
            foreach (var c in charArray) {
                switch (c) {
                case '"':
                    builder.Append ("\\\"");
                    break;
                
                case '\\':
                    builder.Append ("\\\\");
                    break;
                
                case '\b':
                    builder.Append ("\\b");
                    break;
                
                case '\f':
                    builder.Append ("\\f");
                    break;

                case '\n':
                    builder.Append ("\\n");
                    break;

                case '\r':
                    builder.Append ("\\r");
                    break;

                case '\t':
                    builder.Append ("\\t");
                    break;
                
                default:
                    int codepoint=Convert.ToInt32 (c);
                    if ((options!=null&&options.disableUnicodeString) || ( codepoint >= 32 && codepoint <= 126)) {
                        builder.Append (c);
                    } else {
                        builder.Append ("\\u");
                        builder.Append (codepoint.ToString ("x4"));
                    }
                    break;
                }
            }
            
            if (!isNumber)
                builder.Append ('"');
        }

        /// <summary>
        /// Last-resort path for values that neither SerializeValue nor the number checks in
        /// SerializeOther matched.
        /// </summary>
        void TrySerializeObject(object o)
        {
            var objType = o.GetType ();

            if(bbJsonObjType.IsAssignableFrom(objType))
            {
                o = (o as Talmenix.Uno.BBJsonObject).Raw;
                objType = o.GetType();
            }

            if (objType.IsEnum)
            {
                // An enum is written as its underlying integer by converting to that integral type
                // and dispatching again, so a member with value 2 is printed as 2 by
                // SerializeOther.
                SerializeValue(Convert.ChangeType(o, Enum.GetUnderlyingType(objType)));
                return;
            }

            // Any remaining IEnumerable is copied into an ArrayList so SerializeArray can write
            // it; IList, IDictionary and string were caught earlier. A HashSet<int>, for example,
            // becomes a JSON array.
            if (typeof(IEnumerable).IsAssignableFrom(objType)) {
                ArrayList arr = new ArrayList ();
                foreach(var i in o as IEnumerable){
                    arr.Add (i);
                }
                SerializeArray (arr);
                return;
            }

            // Anonymous types are recognised by type name and written from all their public
            // properties, because their get-only properties would be dropped by the read-write
            // filter below.
            if (objType.Name.Contains ("__AnonType")||objType.Name.Contains ("__AnonymousType")) {
                var properties=objType.GetProperties ();
                Dictionary<string, object> properydata = new Dictionary<string, object> ();
                for (int j = 0; j < properties.Length; j++) {
                    try
                    {
                        properydata.Add (properties [j].Name, properties [j].GetValue (o, null));
                    }catch (Exception e) {
                        Debug.LogException (e);
                        continue;
                    }
                }
                SerializeObject (properydata);
                return;
            }

            // Other objects put public instance fields first and then properties into one
            // dictionary, which SerializeObject writes.
            var fields = objType.GetFields (BindingFlags.Public|BindingFlags.Instance);
            var properies = objType.GetProperties (BindingFlags.Public|BindingFlags.Instance);
            Dictionary<string, object> data = new Dictionary<string, object> ();
            for (int i = 0; i < fields.Length; i++) {
                // The ignore attribute is searched with inherit set to true; a member carrying it,
                // or one whose name is in options.ignoredNames, is skipped.
                bool hasIgnore = fields [i].GetCustomAttributes (ignoreAttrType, true).Length > 0;
                if (hasIgnore)
                    continue;
                if (options!=null&&options.ignoredNames != null && options.ignoredNames.Contains (fields [i].Name))
                    continue;
                try {
                    // Add throws if the name is already present. That exception is caught like a
                    // failing getter, so the later member with the same name is logged and
                    // dropped.
                    data.Add (fields [i].Name, fields [i].GetValue (o));
                } catch (Exception e) {
                    Debug.LogException (e);
                    continue;
                }
            }

            for (int i = 0; i < properies.Length; i++) {
                // Only properties with both a getter and a setter are written; get-only and
                // set-only ones are skipped.
                if (properies [i].CanWrite && properies [i].CanRead) {
                    bool hasIgnore = properies [i].GetCustomAttributes (ignoreAttrType, true).Length > 0;
                    if (hasIgnore)
                        continue;
                    if (options!=null&&options.ignoredNames != null && options.ignoredNames.Contains (properies [i].Name))
                        continue;
                    try {
                        // Indexed properties also reach this call; GetValue with no index
                        // arguments throws for them, which is logged and skipped.
                        data.Add (properies [i].Name, properies [i].GetValue (o, null));
                    } catch (Exception e) {
                        Debug.LogException (e);
                        continue;
                    }
                }
            }
            SerializeObject (data);
        }

        /// <summary>
        /// Numbers are formatted with the invariant culture, so the decimal separator is always a
        /// dot.
        /// </summary>
        void SerializeOther(object value)
        {
            if (value is float) {
                // "R" gives a round-trippable form, so 0.1f is written as 0.1.
                string floatAsString=((float)value).ToString ("R", System.Globalization.CultureInfo.InvariantCulture);
                if(!float.IsFinite((float)value))
                    floatAsString="\""+floatAsString+"\""; // no JSON number for NaN or infinity; BBJsonObject reads the string back
                builder.Append (floatAsString);
                // ".0" is appended when the text has no dot, exponent or quote. So 3f becomes 3.0
                // and reads back as a floating value, while 1E+20 and the quoted non-finite forms
                // are left alone.
                if(floatAsString.IndexOf ('.')<=0&&floatAsString.IndexOfAny (new[]{'E','"'})<0)
                    builder.Append (".0");
            } else if (value is int
                || value is uint
                || value is long
                || value is sbyte
                || value is byte
                || value is short
                || value is ushort
                || value is ulong) {
                // Integral types print as plain digits, for example -42, or 18446744073709551615
                // for ulong.MaxValue.
                builder.Append (Convert.ToString (value, System.Globalization.CultureInfo.InvariantCulture));
            } else if (value is double
                || value is decimal) {
                // A decimal is converted to double first and carries only double precision; 2m
                // gives "2", which then gets ".0" appended.
                string floatAsString=(Convert.ToDouble (value)).ToString ("R", System.Globalization.CultureInfo.InvariantCulture);
                if(!double.IsFinite(Convert.ToDouble (value)))
                    floatAsString="\""+floatAsString+"\""; // no JSON number for NaN or infinity; BBJsonObject reads the string back
                builder.Append (floatAsString);
                if(floatAsString.IndexOf ('.')<=0&&floatAsString.IndexOfAny (new[]{'E','"'})<0)
                    builder.Append (".0");
            } else if(value is DateTime)
            {
                builder.Append (SerializeDatetime(value));
            } else 
                TrySerializeObject (value);
        }

        /// <summary>
        /// A non-empty customDatetimeFromatString takes precedence over datetimeFormat. Null
        /// options and any datetimeFormat not listed below both produce a bare ToTimeStamp number.
        /// </summary>
        string SerializeDatetime(object value)
        {
            string format;
            if(options==null)
            {
                format=Talmenix.Uno.TimeUtil .ToTimeStamp((DateTime)value).ToString();
            }else if(!string.IsNullOrEmpty(options.customDatetimeFromatString))
            {
                // The custom pattern goes straight to DateTime.ToString, which uses the current
                // culture.
                format="\""+((DateTime)value).ToString(options.customDatetimeFromatString)+"\"";
            }else if(options.datetimeFormat==BBJsonOptions.DateTimeFormat.Universal)
            {
                // "u", "r" and "s" are the standard universal sortable, RFC1123 and sortable
                // patterns, each wrapped in quotes.
                format="\""+((DateTime)value).ToString("u")+"\"";
            }else if(options.datetimeFormat==BBJsonOptions.DateTimeFormat.RFC1123)
            {
                format="\""+((DateTime)value).ToString("r")+"\"";
            }else if(options.datetimeFormat==BBJsonOptions.DateTimeFormat.Sortable)
            {
                format="\""+((DateTime)value).ToString("s")+"\"";
            }else if(options.datetimeFormat==BBJsonOptions.DateTimeFormat.UnixMilliseconds)
            {
                // The ToTimeStamp value multiplied by 1000 as a double, written unquoted.
                format=(Talmenix.Uno.TimeUtil.ToTimeStamp((DateTime)value)*1000d).ToString();
            }else{
                format=Talmenix.Uno.TimeUtil .ToTimeStamp((DateTime)value).ToString();
            }
            return format;
        }

        /// <summary>
        /// Matches on exact Type equality, so a derived type finds no entry and continues down the
        /// dispatch chain; returns null when nothing matches.
        /// </summary>
        IBBJsonCustomSerializer GetCustomSerializer(Type type)
        {
            foreach (var c in CustomSerializers) {
                if(c.TargetType==type)
                    return c;
            }
            return null;
        }
    }
}
