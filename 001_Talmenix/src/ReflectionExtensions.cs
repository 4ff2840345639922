/*
 * Reflection helpers that create instances through any matching instance constructor and read,
 * write or call members by name, including non-public ones. Calling Reflection() on an object or a
 * Type wraps it in ReflectionExtensionsObject. The member helpers then resolve the type, use
 * static flags for a Type target and instance flags otherwise (for methods and fields), look the
 * member up, walking base classes for methods and fields, and act on it. The plain overloads
 * forward to the Ex ones with throwExceptionIfNull false, so a missing member yields null or
 * default(T) instead of an exception.
 */
using System;
using System.Reflection;

// ReSharper disable once CheckNamespace
namespace Talmenix {
    public static class ReflectionExtensions {
        /// <summary>
        /// 类型创建实例
        /// </summary>
        /// <param name="type"></param>
        /// <param name="paramTypes"></param>
        /// <param name="paramValues"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static T InvokeConstructor<T>(this Type type, Type[] paramTypes = null, object[] paramValues = null) {
            // If no constructor matches, the null result makes this cast throw
            // NullReferenceException when T is a value type, and gives null when T is a reference
            // type.
            return (T) type.InvokeConstructor(paramTypes, paramValues);
        }

        public static T InvokeConstructor<T>(this Type type, bool throwExceptionIfNull, Type[] paramTypes = null,
            object[] paramValues = null) {
            return (T) type.InvokeConstructor(throwExceptionIfNull, paramTypes, paramValues);
        }

        public static object InvokeConstructor(this Type type, Type[] paramTypes = null, object[] paramValues = null) {
            return type.InvokeConstructor(false, paramTypes, paramValues);
        }

        public static object InvokeConstructor(this Type type, bool throwExceptionIfNull, Type[] paramTypes = null,
            object[] paramValues = null) {
            // Both arrays are needed together. If either is null, both are replaced by empty
            // arrays and the parameterless constructor is sought; for example, paramTypes given
            // with paramValues null still looks for the no-argument constructor.
            if (paramTypes == null || paramValues == null) {
                paramTypes = new Type[0];
                paramValues = new object[0];
            }

            // Public and non-public instance constructors are considered, so private ones can be
            // called. Exceptions raised inside the constructor reach the caller wrapped in
            // TargetInvocationException.
            var constructorInfo = type.GetConstructor(
                BindingFlags.NonPublic | BindingFlags.Public |
                BindingFlags.Instance, null, paramTypes, null);
            if (constructorInfo != null) {
                return constructorInfo.Invoke(paramValues);
            }

            if (throwExceptionIfNull) {
                throw new NullReferenceException();
            }

            return null;
        }

        #region 反射中常用属性，方法，字段

        /// <summary>
        /// Holds the object whose members the extensions below reach. A Type stored as Target means
        /// that type's static members; any other object means its instance members. Target must not
        /// be null, since the helpers call GetType on it.
        /// </summary>
        public class ReflectionExtensionsObject {
            public ReflectionExtensionsObject(object obj) {
                Target = obj;
            }

            public object Target { get; private set; }
        }

        /// <summary>
        /// Example: new Foo().Reflection().Invoke&lt;int&gt;("Bar", 1) calls instance method Bar on
        /// the Foo, while typeof(Foo).Reflection() reaches Foo's static members.
        /// </summary>
        public static ReflectionExtensionsObject Reflection(this object o) {
            return new ReflectionExtensionsObject(o);
        }

        #region Invoke

        /// <summary>
        /// 扩展反射调用非static方法
        /// 如果方法包含重载方法，调用Invoke可能会出现异常，需要其他的invoke扩展方法进行调用
        /// </summary>
        /// <param name="o"></param>
        /// <param name="methodName">方法名</param>
        /// <param name="args">参数</param>
        /// <typeparam name="T">方法返回类型</typeparam>
        /// <returns></returns>
        public static T Invoke<T>(this ReflectionExtensionsObject o, string methodName, params object[] args) {
            return o.InvokeEx<T>(methodName, false, args);
        }

        /// <summary>
        /// 扩展反射调用非static方法，并处理异常
        /// 如果方法包含重载方法，调用Invoke可能会出现异常，需要其他的invoke扩展方法进行调用
        /// </summary>
        /// <param name="o"></param>
        /// <param name="methodName">方法名</param>
        /// <param name="throwExceptionIfNull">当方法为空时，抛出异常</param>
        /// <param name="args">参数</param>
        /// <typeparam name="T">方法返回类型</typeparam>
        /// <returns></returns>
        public static T InvokeEx<T>(this ReflectionExtensionsObject o, string methodName, bool throwExceptionIfNull,
            params object[] args) {
            // The lookup here never throws for a missing method, and the flag is applied only to
            // the returned value. With the flag set, a void method or one that returns null also
            // throws NullReferenceException after it has run; without it, both cases give
            // default(T). A non-null result of another type makes the cast throw
            // InvalidCastException.
            var result = o.Invoke(methodName, args);
            if (result != null) {
                return (T) result;
            }

            if (throwExceptionIfNull) {
                throw new NullReferenceException();
            }

            return default(T);
        }

        /// <summary>
        /// 扩展反射调用非static方法
        /// </summary>
        /// <param name="o"></param>
        /// <param name="methodName">目标方法名</param>
        /// <param name="types">目标方法参数列表类型</param>
        /// <param name="args">目标方法参数</param>
        /// <typeparam name="T">目标方法返回类型</typeparam>
        /// <returns></returns>
        public static T Invoke<T>(this ReflectionExtensionsObject o, string methodName, Type[] types,
            params object[] args) {
            return o.InvokeEx<T>(methodName, types, false, args);
        }

        /// <summary>
        /// 扩展反射调用非static方法，并处理异常
        /// </summary>
        /// <param name="o"></param>
        /// <param name="methodName">目标方法名</param>
        /// <param name="types">目标方法参数列表类型</param>
        /// <param name="throwExceptionIfNull">目标方法为空时，抛出异常</param>
        /// <param name="args">目标方法参数</param>
        /// <typeparam name="T">目标方法返回类型</typeparam>
        /// <returns></returns>
        public static T InvokeEx<T>(this ReflectionExtensionsObject o, string methodName, Type[] types,
            bool throwExceptionIfNull, params object[] args) {
            // Same result handling as the overload above, but the explicit parameter types let one
            // of several overloads be chosen exactly.
            var result = o.Invoke(methodName, types, args);
            if (result != null) {
                return (T) result;
            }

            if (throwExceptionIfNull) {
                throw new NullReferenceException();
            }

            return default(T);
        }

        /// <summary>
        /// 扩展反射调用方法
        /// 
        /// 如果方法包含重载方法，可能会出现异常，需要其他的invoke扩展方法进行调用
        /// </summary>
        /// <param name="o"></param>
        /// <param name="methodName">方法名</param>
        /// <param name="args">参数</param>
        /// <returns></returns>
        public static object Invoke(this ReflectionExtensionsObject o, string methodName, params object[] args) {
            return o.InvokeEx(methodName, false, args);
        }

        /// <summary>
        /// 扩展反射调用静态或者非静态方法，并处理异常
        /// 
        /// 如果方法包含重载方法，可能会出现异常，需要其他的invoke扩展方法进行调用
        /// </summary>
        /// <param name="o"></param>
        /// <param name="methodName">方法名</param>
        /// <param name="throwExceptionIfNull">当方法为空时，抛出异常</param>
        /// <param name="args">参数</param>
        /// <returns></returns>
        public static object InvokeEx(this ReflectionExtensionsObject o, string methodName, bool throwExceptionIfNull,
            params object[] args) {
            // Parameter types are taken from the runtime types of the arguments; for example, args
            // ("a", 5) gives {String, Int32}. A null argument leaves a null entry, which makes
            // GetMethod skip the exact-signature lookup and search by name only. When args itself
            // is null, the type list is empty.
            var types = new Type[args == null ? 0 : args.Length];
            for (int i = 0; i < types.Length; i++) {
                types[i] = args[i] == null ? null : args[i].GetType();
            }

            return o.InvokeEx(methodName, types, throwExceptionIfNull, args);
        }

        /// <summary>
        /// 扩展反射调用静态或者非静态方法
        /// </summary>
        /// <param name="o"></param>
        /// <param name="methodName">目标方法名</param>
        /// <param name="types">目标方法参数列表类型</param>
        /// <param name="args">目标方法参数</param>
        /// <returns></returns>
        public static object Invoke(this ReflectionExtensionsObject o, string methodName, Type[] types,
            params object[] args) {
            return o.InvokeEx(methodName, types, false, args);
        }

        /// <summary>
        /// 扩展反射调用静态或非静态方法
        /// </summary>
        /// <param name="o"></param>
        /// <param name="methodName">目标方法名</param>
        /// <param name="types">目标方法参数列表类型</param>
        /// <param name="throwExceptionIfNull">目标方法为空时，抛出异常</param>
        /// <param name="args">目标方法参数</param>
        /// <returns></returns>
        public static object InvokeEx(this ReflectionExtensionsObject o, string methodName, Type[] types,
            bool throwExceptionIfNull, params object[] args) {
            // A Type target selects static methods of the type it represents, and any other target
            // selects instance methods of its runtime type, so instance methods of System.Type
            // cannot be reached through a Type target. A null Target throws NullReferenceException
            // here.
            var type = o.Target is Type ? (Type) o.Target : o.Target.GetType();
            var bindingAttr = GetBindingAttr(o.Target is Type);

            var method = GetMethod(type, methodName, types, bindingAttr);
            if (method == null) {
                if (throwExceptionIfNull) {
                    throw new NullReferenceException();
                }

                return null;
            }

            // Static methods are invoked with a null instance. Exceptions thrown by the called
            // method arrive wrapped in TargetInvocationException.
            if (o.Target is Type) {
                return method.Invoke(null, args);
            }
            else {
                return method.Invoke(o.Target, args);
            }
        }

        /// <summary>
        /// 从继承的类中查找方法
        /// </summary>
        /// <param name="t"></param>
        /// <param name="methodName"></param>
        /// <param name="types"></param>
        /// <param name="bindingAttr"></param>
        /// <returns></returns>
        public static MethodInfo GetMethod(Type t, string methodName, Type[] types, BindingFlags bindingAttr) {
            // Searches t and then each base type in turn, stopping at the first level with a hit.
            // The walk is needed because private members declared on a base class, and static
            // members of a base class, are not returned by a lookup on the derived type. At each
            // level the exact-signature lookup runs first when types has no null entry. Otherwise,
            // or if that fails, the name-only lookup runs, which throws AmbiguousMatchException
            // when that level has several overloads of the name. A name-only hit ends the search
            // even if its parameters do not fit the arguments.
            MethodInfo info = null;
            // types must not be null, since Array.FindIndex throws ArgumentNullException for a
            // null array.
            var match = Array.FindIndex(types, (item) => { return item == null; }) < 0;
            if (match) {
                info = t.GetMethod(methodName, bindingAttr, null, CallingConventions.Any, types, null);
            }

            if (info == null) {
                info = t.GetMethod(methodName, bindingAttr);
            }

            while (info == null && t.BaseType != null) {
                t = t.BaseType;
                if (match) {
                    info = t.GetMethod(methodName, bindingAttr, null, CallingConventions.Any, types, null);
                }

                if (info == null) {
                    info = t.GetMethod(methodName, bindingAttr);
                }
            }

            return info;
        }

        #endregion

        #region Field

        /// <summary>
        /// 扩展反射获取非static变量
        /// </summary>
        /// <param name="o"></param>
        /// <param name="name">字段名</param>
        /// <param name="throwExceptionIfNull">当字段为空时，抛出异常</param>
        /// <returns></returns>
        public static T GetFieldValue<T>(this ReflectionExtensionsObject o, string name,
            bool throwExceptionIfNull = false) {
            // This calls the non-throwing lookup and applies the flag to the value. With the flag
            // set, a field that exists but holds null also throws; without it, a missing field and
            // a null field both give default(T).
            var result = o.GetFieldValue(name, false);
            if (result != null) {
                return (T) result;
            }

            if (throwExceptionIfNull) {
                throw new NullReferenceException();
            }

            return default(T);
        }

        /// <summary>
        /// 扩展反射获取静态或非静态变量
        /// </summary>
        /// <param name="reo"></param>
        /// <param name="name">字段名</param>
        /// <param name="throwExceptionIfNull">当字段为空时，抛出异常</param>
        /// <returns></returns>
        public static object GetFieldValue(this ReflectionExtensionsObject reo, string name,
            bool throwExceptionIfNull = false) {
            var obj = reo.Target;
            // The field is found through GetField, which walks base types. For a static field, the
            // object passed to GetValue is ignored, so passing the Type itself works.
            var type = obj is Type ? (Type) obj : obj.GetType();
            var bindingAttr = GetBindingAttr(obj is Type);
            var field = GetField(type, name, bindingAttr);
            if (field != null) {
                return field.GetValue(obj);
            }

            if (throwExceptionIfNull) {
                throw new NullReferenceException();
            }

            return null;
        }

        /// <summary>
        /// 扩展反射设置static或者非static字段
        /// </summary>
        /// <param name="reo"></param>
        /// <param name="name">字段名</param>
        /// <param name="value">字段值</param>
        /// <param name="throwExceptionIfNull">当字段为空时，抛出异常</param>
        public static void SetFieldValue(this ReflectionExtensionsObject reo, string name, object value,
            bool throwExceptionIfNull = false) {
            var obj = reo.Target;
            var type = obj is Type ? (Type) obj : obj.GetType();
            var bindingAttr = GetBindingAttr(obj is Type);
            var field = GetField(type, name, bindingAttr);
            if (field != null) {
                // A value of an incompatible type makes SetValue throw ArgumentException. A
                // missing field is ignored without error unless the flag is set.
                field.SetValue(obj, value);
                return;
            }

            if (throwExceptionIfNull) {
                throw new NullReferenceException();
            }
        }

        /// <summary>
        /// 根据类型获取Field
        /// </summary>
        /// <param name="t">类型</param>
        /// <param name="name">字段名</param>
        /// <param name="bindingAttr">参数</param>
        /// <returns></returns>
        public static FieldInfo GetField(Type t, string name, BindingFlags bindingAttr) {
            // Walks up the base chain because a private field declared on a base class is not
            // visible through the derived type. The most derived match wins when a field is
            // hidden, and null is returned when no level declares the name.
            var field = t.GetField(name, bindingAttr);

            while (field == null && t.BaseType != null) {
                t = t.BaseType;
                field = t.GetField(name, bindingAttr);
            }

            return field;
        }

        #endregion

        #region Property

        /// <summary>
        /// 扩展反射获取非static字段
        /// </summary>
        /// <param name="o"></param>
        /// <param name="name">属性名</param>
        /// <param name="throwExceptionIfNull">当属性为空时，抛出异常</param>
        /// <returns></returns>
        public static T GetPropertyValue<T>(this ReflectionExtensionsObject o, string name,
            bool throwExceptionIfNull = false) {
            // As with fields, a property whose value is null counts as missing when the flag is
            // set.
            var result = o.GetPropertyValue(name, false);
            if (result != null) {
                return (T) result;
            }

            if (throwExceptionIfNull) {
                throw new NullReferenceException();
            }

            return default(T);
        }

        /// <summary>
        /// 扩展反射方法获取非static字段
        /// </summary>
        /// <param name="reo"></param>
        /// <param name="name"></param>
        /// <param name="throwExceptionIfNull">当属性为空时，抛出异常</param>
        /// <returns></returns>
        public static object GetPropertyValue(this ReflectionExtensionsObject reo, string name,
            bool throwExceptionIfNull = false) {
            var obj = reo.Target;
            var type = obj is Type ? (Type) obj : obj.GetType();
            // Static properties are searched, and instance ones unless the target is a Type, but only
            // on this type. Private properties of a base class are not found here.
            var property = type.GetProperty(name,
                BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static |
                (obj is Type ? BindingFlags.Default : BindingFlags.Instance));
            if (property != null) {
                // Only non-indexed properties work here, since no index arguments are passed.
                // Several properties sharing the name on this type make GetProperty throw
                // AmbiguousMatchException, and exceptions from the getter arrive wrapped in
                // TargetInvocationException.
                return property.GetValue(obj, null);
            }

            if (throwExceptionIfNull) {
                throw new NullReferenceException();
            }

            return null;
        }

        /// <summary>
        /// 扩展反射设置非static属性
        /// </summary>
        /// <param name="reo"></param>
        /// <param name="name">属性名</param>
        /// <param name="value">属性值</param>
        /// <param name="throwExceptionIfNull">当设置属性为空时，抛出异常</param>
        public static void SetPropertyValue(this ReflectionExtensionsObject reo, string name, object value,
            bool throwExceptionIfNull = false) {
            var obj = reo.Target;
            var type = obj is Type ? (Type) obj : obj.GetType();
            // Unlike the getter, instance properties are included even for a Type target, and the
            // search stays on this type without walking base classes. A property with no set
            // accessor makes SetValue throw ArgumentException.
            var property = type.GetProperty(name,
                BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static |
                BindingFlags.Instance);
            if (property != null) {
                property.SetValue(obj, value, null);
                return;
            }

            if (throwExceptionIfNull) {
                throw new NullReferenceException();
            }
        }

        /// <summary>
        /// 根据类型获取Property
        /// </summary>
        /// <param name="t">类型</param>
        /// <param name="propName">属性名</param>
        /// <param name="bindingAttr">参数</param>
        /// <returns></returns>
        public static PropertyInfo GetProperty(Type t, string propName, BindingFlags bindingAttr) {
            // Same base-class walk as GetField, for callers that pass their own flags; the
            // property helpers above call Type.GetProperty directly instead.
            var prop = t.GetProperty(propName, bindingAttr);

            while (prop == null && t.BaseType != null) {
                t = t.BaseType;
                prop = t.GetProperty(propName, bindingAttr);
            }

            return prop;
        }

        #endregion

        /// <summary>
        /// Static and instance members are never mixed: true gives public and non-public static
        /// members only, and false gives instance members only. For example, for an object target a
        /// static method of its class is not found.
        /// </summary>
        private static BindingFlags GetBindingAttr(bool isStatic) {
            return BindingFlags.NonPublic | BindingFlags.Public |
                   (isStatic ? BindingFlags.Static : BindingFlags.Instance);
        }

        #endregion
    }
}
