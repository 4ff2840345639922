using System;
using System.Collections.Generic;

namespace Talmenix.Uno
{
    /// <summary>
    /// How BBJsonSerializer writes text and dates, and which field and property names it leaves out.
    /// </summary>
    public class BBJsonOptions
    {
        public enum DateTimeFormat
        {
            UnixSeconds,
            Universal,
            RFC1123,
            Sortable,
            UnixMilliseconds,
        }

        /// <summary>
        /// Writes non-ASCII characters as they are instead of \uXXXX escapes.
        /// </summary>
        public bool disableUnicodeString;

        public List<string> ignoredNames;

        /// <summary>
        /// A DateTime.ToString format; when set it wins over datetimeFormat.
        /// </summary>
        public string customDatetimeFromatString;

        public DateTimeFormat datetimeFormat;
    }

    /// <summary>
    /// The field or property is left out of BBJson output.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class BBJsonIgnoreAttribute : Attribute
    {
    }

    /// <summary>
    /// Writes the JSON text of values whose type is exactly TargetType.
    /// </summary>
    public interface IBBJsonCustomSerializer
    {
        Type TargetType { get; }
        string Serialize(object obj);
    }
}
