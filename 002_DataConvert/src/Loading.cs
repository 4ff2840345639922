/*
 * Starts scene loads and reads loading state through one target type, with no state kept here.
 * LoadScene has a one-name form and a form that also passes otherLoadingSceneName. The getters ask
 * the target again on every call.
 */
using System;
using UnityEngine;
using static UniApi;

public static partial class UNI
{
    /// <summary>
    /// Scene loading through Talmenix.Uno.UnoLoadingUniApi in bb-uno.
    /// </summary>
    public static class Loading
    {
        public static bool IsLoading()
        {
            // (bool) unboxing throws on a null result.
            return (bool)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.UnoLoadingUniApi",
                    "IsLoading",
                    null,
                    null
                    );
        }
        public static string NexeSceneName()
        {
            // The (string) casts in NexeSceneName and LoadingSceneName pass a null result through.
            return (string)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.UnoLoadingUniApi",
                    "NexeSceneName",
                    null,
                    null
                    );
        }
        public static string LoadingSceneName()
        {
            return (string)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.UnoLoadingUniApi",
                    "LoadingSceneName",
                    null,
                    null
                    );
        }
        public static void LoadScene(string nextScene)
        {
            ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.UnoLoadingUniApi",
                    "LoadScene",
                    new object[] { nextScene },
                    new System.Type[] { typeof(string) }
                    );
        }
        public static void LoadScene(string nextScene, string otherLoadingSceneName)
        {
            // Both names are strings, so the type array {string, string} cannot catch them being
            // swapped.
            ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.UnoLoadingUniApi",
                    "LoadScene",
                    new object[] { nextScene, otherLoadingSceneName },
                    new System.Type[] { typeof(string), typeof(string) }
                    );
        }
    }
}
