/*
 * Declares metadata attributes for UniApi entries. One goes on methods and names the owning module
 * type, platform and a description. One goes on classes and gives a module name and description,
 * and one goes on methods and records a deprecation date and reason. They only hold values:
 * constructor arguments fill the privately set properties, while DefaultValue and EditorOnly are
 * set as named arguments.
 */
using System;
using JetBrains.Annotations;

namespace Talmenix.Uno.UniApi {
    #region API

    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    public class UniApiAttribute : Attribute {
        public Type           ModuleType { get; private set; }
        public UniApiPlatform Platform   { get; private set; }
        public string         Comment    { get; private set; }

        /// <summary>
        /// 这个api的默认返回值，一般配合ContinuousCallInvoker使用
        /// </summary>
        public object DefaultValue { get; set; }

        /// <summary>
        /// 是否仅在编辑器中使用
        /// </summary>
        public bool EditorOnly { get; set; } = false;

        /// <summary>
        /// NotNull is only an analyzer hint from JetBrains.Annotations; nothing here checks
        /// moduleType at runtime.
        /// </summary>
        public UniApiAttribute([NotNull] Type moduleType, UniApiPlatform platform, string comment) { ModuleType = moduleType; Platform = platform; Comment = comment; }

        /// <summary>
        /// Value returns default(Null), so every instance is the same empty struct; once boxed it
        /// is a non-null object, unlike a plain null reference.
        /// </summary>
        public struct Null { public static Null Value => default; }
    }

    #endregion

    #region Module

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class UniApiModuleAttribute : Attribute {
        /// <summary>
        /// 模块名称。
        /// 这个字段在输出文档的时候将作为模块的名称。
        /// </summary>
        public string ModuleName { get; private set; }

        /// <summary>
        /// 模块功能描述，可选输出
        /// </summary>
        public string Comment { get; private set; }

        /// <param name="moduleName">模块名称</param>
        /// <param name="comment">功能描述</param>
        public UniApiModuleAttribute(string moduleName, [CanBeNull] string comment) { ModuleName = moduleName; Comment = comment; }
    }

    #endregion

    #region Obsolete

    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    public class UniApiObsoleteAttribute : Attribute {
        public short  Year   { get; private set; }
        public short  Month  { get; private set; }
        public short  Day    { get; private set; }
        public string Reason { get; private set; }

        /// <param name="year">年份</param>
        /// <param name="month">月份</param>
        /// <param name="day">日期</param>
        /// <param name="reason">弃用原因</param>
        public UniApiObsoleteAttribute(short year, short month, short day, string reason) { Year = year; Month = month; Day = day; Reason = reason; }
    }

    #endregion
}
