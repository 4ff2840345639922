// Stand-in for UnityEngine.WWW: the old download class, a UnityWebRequest underneath, sent at construction;
// a coroutine can wait for it. Reading isDone hands over what has arrived, so a busy wait also ends.
using System.Web;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        readonly UnityWebRequest request;

        public WWW(string url)
        {
            request = UnityWebRequest.Get(url);
            request.SendWebRequest();
        }

        public WWW(string url, WWWForm form)
        {
            request = UnityWebRequest.Post(url, form);
            request.SendWebRequest();
        }

        public static string EscapeURL(string s) => HttpUtility.UrlEncode(s);

        public bool isDone => request.isDone;
        public override bool keepWaiting => !isDone;
        public float progress => request.downloadProgress < 0 ? 0 : request.downloadProgress;
        public string error => !isDone ? null : request.isNetworkError ? request.error : request.isHttpError ? request.error.Substring(9) : null;
        public string text => isDone ? request.downloadHandler.text : "";
        public byte[] bytes => isDone ? request.downloadHandler.data : new byte[0];
    }
}
