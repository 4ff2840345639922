/*
 * Static helpers that find types and call methods by name through reflection. The three type
 * searches differ only in which assembly they scan. Each keeps a type only when T is among its
 * implemented interfaces, so passing a class as T yields nothing. The Where filters are deferred
 * and run only when the result is enumerated.
 */
using System;
using System.Linq;
using System.Reflection;

namespace UtilityTools
{
    /// <summary>
    /// C#反射工具
    /// </summary>
    public static class ReflectionUtility
    {
        /// <summary>
        /// 获取所有可用的程序集
        /// </summary>
        public static Assembly[] GetGetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies();
        }
        
        /// <summary>
        /// 从当前程序集中获取实现了指定接口的类
        /// </summary>
        public static System.Collections.Generic.IEnumerable<System.Type> GetInterfaceTypeFromExecutingAssembly<T>()                 
        {
            // GetExportedTypes returns only public types of the assembly that holds this helper,
            // not of the caller.
            return Assembly.GetExecutingAssembly().GetExportedTypes().Where(c => c.GetInterfaces().Contains(typeof(T)));
        }
        
        /// <summary>
        /// 从自己的程序集中获取实现了指定接口的类
        /// </summary>
        public static System.Collections.Generic.IEnumerable<System.Type> GetInterfaceTypeFromSelfAssembly<T>()                 
        {
            return Assembly.GetAssembly(typeof(T)).GetTypes().Where(c => c.GetInterfaces().Contains(typeof(T)));
        }

        /// <summary>
        /// 从指定的程序集中获取实现了指定接口的类
        /// </summary>
        public static System.Collections.Generic.IEnumerable<System.Type> GetInterfaceTypeFromAssignAssembly<T>(string assemblyName)                 
        {
            // If no loaded assembly has this simple name, FirstOrDefault yields null and the
            // GetTypes call throws NullReferenceException.
            return AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == assemblyName).GetTypes().Where(c => c.GetInterfaces().Contains(typeof(T)));
        }

        /// <summary>
        /// 反射调用方法
        /// </summary>
        public static object MethodInvoke(object obj, Type type, string methodName, params object[] parameters)
        {
            // Searching by name alone finds public methods only. A missing name gives null and
            // Invoke then throws; overloaded names raise AmbiguousMatchException.
            MethodInfo method = type.GetMethod(methodName);
            return method.Invoke(obj, parameters);
        }

        /// <summary>
        /// 调用类型的静态方法
        /// </summary>
        public static object TypeMethodInvoke(Type type, string methodName, params object[] parameters)
        {
            return MethodInvoke(null, type, methodName, parameters);
        }

    }
}
