/*
 * Finds types and subclasses by scanning loaded assemblies with reflection, and tests whether a
 * type is a numeric primitive. Assembly lists come from the current AppDomain and can be filtered
 * by regex patterns on each assembly's simple name. Type lookup loads every type of the chosen
 * assemblies and keeps those whose FullName was requested. The subclass finders share one scan
 * that either creates an instance of each concrete subtype or returns the types. Both scans record
 * any assembly whose GetTypes throws and skip it on later calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Talmenix.Uno
{
    public static class ReflectionUtil
	{
		/// <summary>
		/// Default exclusion patterns for the all-assemblies subclass finders. Regex.IsMatch tests
		/// them against the simple name, so an unanchored entry such as mscorlib matches anywhere
		/// in the name, and an unescaped dot matches any character.
		/// </summary>
		public static readonly string[] CommonAsmExceptions =  new[] { @"^Mono\.*", @"^Boo\.Lang.*$", @"^System.*$", @"^I18N", @"^Unity.*$", "mscorlib", "DemiLib", "^DOTween", "Newtonsoft.Json" };

        /// <summary>
        /// Full names of assemblies whose GetTypes threw. GetTypes and the subclass scan both use
        /// it, and nothing here removes entries, so such an assembly stays skipped afterwards.
        /// </summary>
        private static List<string> skipAsms = new List<string>();

        /// <summary>
        /// Joins the types of each given assembly in input order. An assembly whose types fail to
        /// load is logged, added to skipAsms and contributes nothing, so one broken assembly does
        /// not abort the whole lookup.
        /// </summary>
        public static Type[] GetTypes(IEnumerable<Assembly> asms)
        {
            List<Type> types = new List<Type>();

            foreach (var asm in asms) {
                if (skipAsms.Contains(asm.FullName)) continue;
                Type[] sub = null;
                try {
                    sub = asm.GetTypes();
                } catch (Exception e) {
                    ULog.Info("无法加载程序集内的类： " + asm.FullName);
                    ULog.Exception(e);
                    skipAsms.Add(asm.FullName);
                }

                if (sub != null) types.AddRange(sub);
            }

            return types.ToArray();
        }

        /// <summary>
        /// Matches on the simple name from GetName().Name, and only among assemblies already loaded
        /// in the AppDomain. Unknown names are ignored.
        /// </summary>
        public static Type[] GetTypes(IEnumerable<string> assemblyNames) {
            return GetTypes(AppDomain.CurrentDomain.GetAssemblies().Where(a => assemblyNames.Contains(a.GetName().Name)).ToArray());
        }

        public static Type[] GetTypes(Assembly asm) {
            return GetTypes(new[] { asm });
        }

        /// <summary>
        /// With null patterns, returns every loaded assembly unchanged. Otherwise it drops each
        /// assembly whose simple name matches at least one pattern: System.Core matches ^System.*$
        /// and is left out, while an empty pattern list keeps everything.
        /// </summary>
        public static Assembly[] GetAssemblies(IEnumerable<string> exceptionAsmExps = null) {
            List<Assembly> result = new List<Assembly>();

            var asms = AppDomain.CurrentDomain.GetAssemblies();
            if (exceptionAsmExps != null) {
                foreach (var asm in asms) {
                    var exception = false;

                    var name = asm.GetName().Name;
                    foreach (var exp in exceptionAsmExps) {
                        if (Regex.IsMatch(name, exp)) {
                            exception = true;
                            break;
                        }
                    }

                    if (!exception) {
                        result.Add(asm);
                    }
                }

                return result.ToArray();
            }

            return asms;
        }


        public static Type[] SearchTypes(IEnumerable<string> fullQualifiedNames, IEnumerable<string> exceptionAsmExps) {
            return FindTypes(GetAssemblies(exceptionAsmExps), fullQualifiedNames);
        }

        public static Type SearchType(string fullQualifiedName, IEnumerable<string> exceptionAsmExps = null) {
            var types = FindTypes(GetAssemblies(exceptionAsmExps), new string[] { fullQualifiedName });
            if (types.Length == 0) return null;
            else return types[0];
        }

		public static Type[] FindTypes(IEnumerable<string> assemblyNames, IEnumerable<string> fullQualifiedNames) {
			return FindTypes(GetAssemblies().Where(a => assemblyNames.Contains(a.GetName().Name)), fullQualifiedNames);
		}

		/// <summary>
		/// Collects every type whose FullName is in the requested set. The result follows assembly
		/// order and then each assembly's type order, not the order of the names, and a name
		/// defined in two assemblies yields two entries.
		/// </summary>
		public static Type[] FindTypes(IEnumerable<Assembly> assemblies, IEnumerable<string> fullQualifiedNames) {
            List<Type> types = new List<Type>();
            var mTypes = GetTypes(assemblies);

            IEnumerable<string> fqNames;
            // Arrays and lists are used as given. Any other sequence is copied to an array once,
            // so the Contains call made for each type does not re-run a lazy query.
            if (fullQualifiedNames is string[] || fullQualifiedNames is List<string>) {
                fqNames = fullQualifiedNames;
            } else {
                fqNames = fullQualifiedNames.ToArray();
            }

            foreach (var t in mTypes) {
                if (fqNames.Contains(t.FullName)) {
                    types.Add(t);
                }
            }

            return types.ToArray();
        }

        public static Type[] FindTypes(Assembly assemblies, IEnumerable<string> fullQualifiedNames) {
            return FindTypes(new Assembly[] { assemblies }, fullQualifiedNames);
        }

		public static Type FindType(IEnumerable<string> assemblies, string fullQualifiedNames) {
			var types = FindTypes(assemblies, new string[] { fullQualifiedNames });
			if (types.Length == 0) return null;
			else return types[0];
		}

		public static Type FindType(string assemblieName, string fullQualifiedNames) {
			var types = FindTypes(new string[] { assemblieName }, new string[] { fullQualifiedNames });
			if (types.Length == 0) return null;
			else return types[0];
		}

        public static Type FindType(IEnumerable<Assembly> assemblies, string fullQualifiedNames) {
            var types = FindTypes(assemblies, new string[] { fullQualifiedNames });
            if (types.Length == 0) return null;
            else return types[0];
        }

        public static Type FindType(Assembly assemblies, string fullQualifiedNames) {
            var types = FindTypes(new Assembly[] { assemblies }, new string[] { fullQualifiedNames });
            if (types.Length == 0) return null;
            else return types[0];
        }

		/// <summary>
		/// Creates an instance of each concrete subtype of T found in the loaded assemblies whose
		/// names match none of the CommonAsmExceptions patterns.
		/// </summary>
		public static IEnumerable<T> FindSubClassesInAllAssemblies<T>() where T : class {
			List<T> list = new List<T>();
			var asms = AppDomain.CurrentDomain.GetAssemblies();
			var type = typeof(T);
			FindSubClassesInAssembliesInternal<T>(asms, type, list, true, CommonAsmExceptions);
			return list;
		}

		public static IEnumerable<T> FindSubClassesInTypeAssembly<T>() where T : class {
			List<T> list = new List<T>();
			var type = typeof(T);
			FindSubClassesInAssembliesInternal<T>(new[] { type.Assembly }, type, list);
			return list;
		}

		public static IEnumerable<T> FindSubClassesInAssemblies<T>(Assembly[] asms, IEnumerable<string> exceptionAsmExps = null) where T : class {
			List<T> list = new List<T>();
			var type = typeof(T);
			FindSubClassesInAssembliesInternal<T>(asms, type, list, true, exceptionAsmExps);
			return list;
		}

		public static IEnumerable<Type> FindSubTypesInAllAssemblies<T>() where T : class {
			List<Type> list = new List<Type>();
			var asms = AppDomain.CurrentDomain.GetAssemblies();
			var type = typeof(T);
            FindSubClassesInAssembliesInternal<T>(asms, type, list, false, CommonAsmExceptions);
            return list;
        }

        public static IEnumerable<Type> FindSubTypesInTypeAssembly<T>() where T : class {
            List<Type> list = new List<Type>();
            var type = typeof(T);
            FindSubClassesInAssembliesInternal<T>(new[] { type.Assembly }, type, list, false);
            return list;
        }

        public static IEnumerable<Type> FindSubTypesInAssemblies<T>(Assembly[] asms, IEnumerable<string> exceptionAsmExps = null) where T : class {
            List<Type> list = new List<Type>();
            var type = typeof(T);
            FindSubClassesInAssembliesInternal<T>(asms, type, list, false, exceptionAsmExps);
            return list;
        }

        /// <summary>
        /// Shared scan behind all six subclass finders. The non-generic IList lets one body fill
        /// either a List&lt;T&gt; of instances or a List&lt;Type&gt;. Exclusions and skipAsms are
        /// checked before an assembly's types are loaded.
        /// </summary>
        private static void FindSubClassesInAssembliesInternal<T>(Assembly[] asms, Type type, System.Collections.IList list, bool createInstances = true, IEnumerable<string> exceptionAsmExps = null) where T : class {
            foreach (var asm in asms) {
                if (skipAsms.Contains(asm.FullName)) continue;
                if (exceptionAsmExps != null) {
                    var exception = false;

                    var name = asm.GetName().Name;
                    foreach (var exp in exceptionAsmExps) {
                        if (Regex.IsMatch(name, exp)) {
                            exception = true;
                            break;
                        }
                    }

                    if (exception) continue;
                }

                Type[] subs = null;
                try {
                    subs = asm.GetTypes();
                } catch (Exception e) {
                    ULog.Info("无法加载程序集内的类： " + asm.FullName);
                    ULog.Exception(e);
                    skipAsms.Add(asm.FullName);
                }

                if (subs != null) {
                    foreach (var sub in subs) {
                        // Interfaces and T itself are never reported, even when T is an interface
                        // and the candidate is an interface derived from it.
                        if (sub.IsInterface || sub == type) continue;
                        if (type.IsAssignableFrom(sub)) {
                            // Abstract types are dropped only when instances are wanted; type-only
                            // results still include them.
                            if (sub.IsAbstract && createInstances) continue;
                            if (createInstances) {
                                T i = null;
                                try {
                                    // CreateInstance by full name needs a public parameterless
                                    // constructor. A type that lacks one, or whose constructor
                                    // throws, is logged and skipped, and a null from the as-cast
                                    // is not added either.
                                    i = asm.CreateInstance(sub.FullName) as T;
                                } catch (Exception e) {
                                    ULog.Exception(e);
                                    i = null;
                                }

                                if (i != null) {
                                    list.Add(i);
                                }
                            } else {
                                list.Add(sub);
                            }
                        }
                    }
                }
            }
        }

        public static bool IsNumber(Type t) {
            // Enums must be rejected first because Type.GetTypeCode reports an enum by its
            // underlying type. Without this check, an int-backed enum would give TypeCode.Int32
            // and count as a number.
            if (t.IsEnum) {
                return false;
            }

            var typeCode = Type.GetTypeCode(t);
            switch (typeCode) {
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                    return true;
                default:
                    return false;
            }
        }
    }
}
