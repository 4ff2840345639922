// Stand-in for the parent centre's child profile (Talmenix.Product.ParentCenter.ParentCenterDataUniApi): signed out
// there is no profile (age 0, no name) unless a test fills Age and BabyName.
namespace Talmenix.Product.ParentCenter
{
    public static class ParentCenterDataUniApi
    {
        public static int Age;
        public static string BabyName;

        public static int BabyAge() { return Age; }
        public static string BabyAgeForAnalytics() { return Age.ToString(); }
        public static string Name() { return BabyName; }
    }
}
