using System;

namespace UtilityTools
{
    /// <summary>
    /// A plain class made on first use of Ins. Serializable, so derived models can be saved whole.
    /// </summary>
    [Serializable]
    public class LazyNoMonoSingleton<T> where T : class, new()
    {
        private static T _ins;

        public static T Ins => _ins ?? (_ins = new T());
    }
}
