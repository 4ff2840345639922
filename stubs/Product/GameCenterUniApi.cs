// Stand-in for the parent gate, sign-in and cloud save bridge (Talmenix.Product.GameCenterUniApi): the parent gate
// stays shown until a test answers it (VerifyAnswer); sign-in answers signed out unless a test sets SignedIn;
// signed out, uploads and fetches fail, signed in they keep and return the last saved data.
using System;
using Talmenix.Uno.UniApi.DataConvert;

namespace Talmenix.Product
{
    public static class GameCenterUniApi
    {
        public static bool SignedIn;
        static bool verifyShown;
        static Action verifyComplete, verifyCancel;
        static object savedData;
        static byte[] savedBytes;

        public static void VerifyShow(Action onComplete, Action onCancel)
        {
            ProductCalls.Record("GameCenter.VerifyShow");
            Show(onComplete, onCancel);
        }

        public static void VerifyShow(ParentCenterVerifyType type, Action onComplete, Action onCancel)
        {
            ProductCalls.Record("GameCenter.VerifyShow", type);
            Show(onComplete, onCancel);
        }

        static void Show(Action onComplete, Action onCancel)
        {
            verifyShown = true;
            verifyComplete = onComplete;
            verifyCancel = onCancel;
        }

        public static bool VerifyIsShown() { return verifyShown; }

        /// <summary>The parent passes (true) or closes (false) the shown gate.</summary>
        public static void VerifyAnswer(bool passed)
        {
            var done = passed ? verifyComplete : verifyCancel;
            verifyShown = false;
            verifyComplete = verifyCancel = null;
            done?.Invoke();
        }

        public static bool IsLogin() { return SignedIn; }
        public static void FefreshLoginStat() { ProductCalls.Record("GameCenter.FefreshLoginStat"); }

        public static void UploadGameData<T>(T data, Action onSuccess, Action<string> onFailed)
        {
            ProductCalls.Record("GameCenter.UploadGameData", typeof(T).Name);
            if (!SignedIn) { onFailed?.Invoke("not signed in"); return; }
            savedData = data;
            onSuccess?.Invoke();
        }

        public static void UploadGameDataBinary(byte[] data, Action onSuccess, Action<string> onFailed)
        {
            ProductCalls.Record("GameCenter.UploadGameDataBinary", data?.Length);
            if (!SignedIn) { onFailed?.Invoke("not signed in"); return; }
            savedBytes = data;
            onSuccess?.Invoke();
        }

        public static void FetchGameData<T>(Action<T> onData, Action<string> onFailed)
        {
            ProductCalls.Record("GameCenter.FetchGameData", typeof(T).Name);
            if (!SignedIn) onFailed?.Invoke("not signed in");
            else if (savedData is T data) onData?.Invoke(data);
            else onFailed?.Invoke("no saved data");
        }

        public static void FetchGameDataBinary(Action<byte[]> onData, Action<string> onFailed)
        {
            ProductCalls.Record("GameCenter.FetchGameDataBinary");
            if (!SignedIn) onFailed?.Invoke("not signed in");
            else if (savedBytes != null) onData?.Invoke(savedBytes);
            else onFailed?.Invoke("no saved data");
        }
    }
}
