namespace Talmenix.Uno
{
    /// <summary>
    /// A plain-object singleton made on first use of Ins.
    /// </summary>
    public class LazyEasyAccess<T> where T : class, new()
    {
        private static T _ins;

        public static T Ins
        {
            get { return _ins ?? (_ins = new T()); }
        }
    }
}
