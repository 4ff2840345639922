/*
 * Reads age and name values from one target type, each call a fresh parameterless lookup.
 */
using UnityEngine;
using static UniApi;

public static partial class UNI
{
    public static class ParentCenterData
    {
        //取年龄
        public static int BabyAge()
        {
            // (int) unboxing throws on a null or non-int result. BabyAgeForAnalytics and Name
            // return strings and pass null through.
            return (int)ReflectInvoke(
                    "Assembly-CSharp",
                    "Talmenix.Product.ParentCenter.ParentCenterDataUniApi",
                    "BabyAge",
                    null,
                    null
                    );
        }
        //为数据统计取年龄
        public static string BabyAgeForAnalytics()
        {
            // Returns the age as a string from a separate target method, not derived from BabyAge
            // here.
            return (string)ReflectInvoke(
                    "Assembly-CSharp",
                    "Talmenix.Product.ParentCenter.ParentCenterDataUniApi",
                    "BabyAgeForAnalytics",
                    null,
                    null
                    );
        }
        //取姓名
        public static string Name()
        {
            return (string)ReflectInvoke(
                    "Assembly-CSharp",
                    "Talmenix.Product.ParentCenter.ParentCenterDataUniApi",
                    "Name",
                    null,
                    null
                    );
        }
    }
}
