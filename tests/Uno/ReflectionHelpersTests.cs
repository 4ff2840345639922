/*
 * Checks the reflection helpers. It covers calling private constructors, reading and writing
 * private fields and properties, calling methods by name on an object or on a type's static
 * members, finding types and initializer classes across assemblies, and IsNumber.
 */
using System;
using System.Linq;
using Talmenix;
using Talmenix.Uno;
using Xunit;

// Job 3: the reflection helpers.
public class ReflectionHelpersTests : UnoTest
{
    /// <summary>
    /// These private members live on the base class, so the lookups must climb from Derived to
    /// Base.
    /// </summary>
    class Base { private int hidden = 1; private int Add(int a, int b) => a + b + hidden; }
    class Derived : Base
    {
        static string tag = "s";
        /// <summary>
        /// The only constructor is private and takes a string.
        /// </summary>
        private Derived(string name) { Name = name; }
        private string Name { get; set; }
        static string Tag() => tag;
    }

    [Fact]
    public void MembersAreReachedByName()
    {
        var d = typeof(Derived).InvokeConstructor<Derived>(new[] { typeof(string) }, new object[] { "n" });
        Assert.Null(typeof(Derived).InvokeConstructor()); // no parameterless constructor
        // With the flag set to true, the missing constructor throws NullReferenceException instead
        // of giving null.
        Assert.Throws<NullReferenceException>(() => typeof(Derived).InvokeConstructor(true));

        var r = d.Reflection();
        Assert.Equal(1, r.GetFieldValue<int>("hidden")); // private field of the base class
        r.SetFieldValue("hidden", 5);
        // hidden is now 5, so Add gives 1 + 2 + 5 = 8.
        Assert.Equal(8, r.Invoke<int>("Add", 1, 2));
        Assert.Equal("n", r.GetPropertyValue<string>("Name"));
        r.SetPropertyValue("Name", "m");
        Assert.Equal("m", r.GetPropertyValue("Name"));
        Assert.Null(r.Invoke("Missing"));
        // InvokeEx with true throws for a missing method, where Invoke gave null.
        Assert.Throws<NullReferenceException>(() => r.InvokeEx("Missing", true));

        var s = typeof(Derived).Reflection(); // a Type reaches the static members
        Assert.Equal("s", s.GetFieldValue("tag"));
        Assert.Equal("s", s.Invoke<string>("Tag"));
    }

    [Fact]
    public void TypesAndSubclassesAreFoundAcrossAssemblies()
    {
        // A type is found only in the assembly it is looked for in, and a wrong assembly name
        // gives null.
        Assert.Equal(typeof(Notifier), ReflectionUtil.FindType("bb-uno", "Talmenix.Uno.Notifier"));
        Assert.Null(ReflectionUtil.FindType("DataConvert", "Talmenix.Uno.Notifier"));
        Assert.Equal(typeof(Notifier), ReflectionUtil.SearchType("Talmenix.Uno.Notifier", ReflectionUtil.CommonAsmExceptions));
        Assert.Null(ReflectionUtil.SearchType("System.String", ReflectionUtil.CommonAsmExceptions)); // System.* left out

        // What the start-up runner does: one instance of each initializer class.
        Assert.Contains(ReflectionUtil.FindSubClassesInAllAssemblies<IAppInitializer>(), i => i is ThreadHelperInitializer);
        Assert.Contains(typeof(Talmenix.Uno.AssetBundleManager.AssetBundleManagerInitializer),
            ReflectionUtil.FindSubTypesInAllAssemblies<IAppAsyncInitializer>());
        // DictionaryBasedDataStorageProvider yields no instance among the providers found in the
        // interface's own assembly.
        Assert.DoesNotContain(typeof(DictionaryBasedDataStorageProvider), ReflectionUtil.FindSubClassesInTypeAssembly<IAppSettingsProvider>().Select(p => p.GetType()));
        Assert.Contains(typeof(DictionaryBasedDataStorageProvider), ReflectionUtil.FindSubTypesInTypeAssembly<IAppSettingsProvider>()); // abstract kept as a type

        // IsNumber accepts byte but neither char nor an enum such as DayOfWeek.
        Assert.True(ReflectionUtil.IsNumber(typeof(byte)));
        Assert.False(ReflectionUtil.IsNumber(typeof(char)));
        Assert.False(ReflectionUtil.IsNumber(typeof(DayOfWeek)));
    }
}
