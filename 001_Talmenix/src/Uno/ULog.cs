using Talmenix.Uno;

namespace Talmenix.Uno
{
    /// <summary>
    /// A log back end for ULog.
    /// </summary>
    public interface IULog
    {
        void Info(params object[] objs);
        void Debug(params object[] objs);
        void Warning(params object[] objs);
        void Error(params object[] objs);
        void Exception(params object[] objs);
    }

    /// <summary>
    /// Marks a log back end that can stand in for the default one.
    /// </summary>
    public interface ICustomLogEndPoint
    {
    }
}

namespace Talmenix
{
    /// <summary>
    /// Static log facade. Lines go to EndPoint, which is a UnityULogger until another is set.
    /// </summary>
    public static class ULog
    {
        private static IULog _endPoint;

        public static IULog EndPoint
        {
            get { return _endPoint ?? (_endPoint = new UnityULogger()); }
            set { _endPoint = value; }
        }

        public static void Info(params object[] objs) { EndPoint.Info(objs); }
        public static void Debug(params object[] objs) { EndPoint.Debug(objs); }
        public static void Warning(params object[] objs) { EndPoint.Warning(objs); }
        public static void Error(params object[] objs) { EndPoint.Error(objs); }
        public static void Exception(params object[] objs) { EndPoint.Exception(objs); }
    }
}
