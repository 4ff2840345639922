// Stand-in for UnityEngine.AndroidJavaClass, AndroidJavaObject and AndroidJavaException: a Java class name "com.a.b.C"
// is served by a C# stand-in found by reflection in the loaded assemblies (Assembly-CSharp's stubs/Product): a type
// marked [UnityEngine.StandIn.JavaClass("com.a.b.C")] or named com.a.b.C. Its constructors, methods and static
// fields/properties are reached by name; AndroidJavaObject arguments reach it as the objects they wrap.
// With no stand-in, construction fails as it does when the Java class is missing.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject
    {
        internal readonly Type type;
        internal readonly object instance;

        internal AndroidJavaObject(Type type, object instance)
        {
            this.type = type;
            this.instance = instance;
        }

        public AndroidJavaObject(string className, params object[] args) : this(Find(className), null)
        {
            try { instance = Activator.CreateInstance(type, Unwrap(args)); }
            catch (TargetInvocationException e) { throw new AndroidJavaException(e.InnerException.ToString()); }
            catch (MissingMethodException) { throw new AndroidJavaException("java.lang.NoSuchMethodError: no constructor in " + className); }
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(BindingFlags.Instance, methodName, args);
        }

        internal static Type Find(string className)
        {
            return JavaClassAttribute.Find(className) ?? throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
        }

        static object[] Unwrap(object[] args)
        {
            return args.Select(a => a is AndroidJavaObject o ? o.instance : a).ToArray();
        }

        internal object Invoke(BindingFlags kind, string methodName, object[] args)
        {
            // A method is matched by name and argument count alone, taking the first one that
            // reflection lists; Unity builds a Java signature from the argument types, so
            // overloads with the same number of parameters can resolve differently here.
            var method = type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | kind)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length)
                ?? throw new AndroidJavaException("java.lang.NoSuchMethodError: no method \"" + methodName + "\" in " + type.FullName);
            try { return method.Invoke(kind == BindingFlags.Static ? null : instance, Unwrap(args)); }
            catch (TargetInvocationException e) { throw new AndroidJavaException(e.InnerException.ToString()); }
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(Find(className), null) { }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            var result = Invoke(BindingFlags.Static, methodName, args);
            return result == null ? default : (T)result;
        }

        public T GetStatic<T>(string fieldName)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static;
            var field = type.GetField(fieldName, flags);
            var property = field == null ? type.GetProperty(fieldName, flags) : null;
            if (field == null && property == null) throw new AndroidJavaException("java.lang.NoSuchFieldError: no static field \"" + fieldName + "\" in " + type.FullName);
            var value = field != null ? field.GetValue(null) : property.GetValue(null);
            if (value != null && typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(value.GetType(), value);
            return value == null ? default : (T)value;
        }
    }
}

namespace UnityEngine.StandIn
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class JavaClassAttribute : Attribute
    {
        public string Name { get; }
        public JavaClassAttribute(string name) { Name = name; }

        internal static Type Find(string javaName)
        {
            try { Assembly.Load("Assembly-CSharp"); } catch (Exception) { }
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = assembly.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (var t in types)
                    if (t.FullName == javaName || t.GetCustomAttribute<JavaClassAttribute>()?.Name == javaName) return t;
            }
            return null;
        }
    }
}
