/*
 * One helper is kept per T, made on the first read of Instance and then shared. The setters store
 * into fields; Send passes the callbacks on to its coroutine and resets every field, so one
 * request's settings never carry into the next. A new request can be set up while an earlier one
 * is still in flight. Sending waits for the response and turns network or HTTP errors into a
 * failure message. Otherwise it parses the body with LitJson.
 */
using System;
using System.Collections;
using System.Net;
using System.Text;
using LitJson;
using UnityEngine.Networking;

namespace UtilityTools
{
    /// <summary>
    /// JSON over HTTP: set the callbacks, headers and content type, then Get or Post; the answer is
    /// parsed into T and handed to OnSuccess on the main thread. The settings apply to that one
    /// request and are cleared for the next.
    /// </summary>
    public class HttpWebRequestHelper<T>
    {
        private static HttpWebRequestHelper<T> _instance;
        public static HttpWebRequestHelper<T> Instance => _instance ?? (_instance = new HttpWebRequestHelper<T>());

        private Action<T> _success;
        private Action<string> _failure;
        private WebHeaderCollection _headers;
        /// <summary>
        /// Only Post reads this, for its body; Get sends no body.
        /// </summary>
        private string _contentType = "application/json";

        public HttpWebRequestHelper<T> OnSuccess(Action<T> action)
        {
            _success = action;
            return this;
        }

        public HttpWebRequestHelper<T> OnFailure(Action<string> action)
        {
            _failure = action;
            return this;
        }

        public HttpWebRequestHelper<T> SetHeaders(WebHeaderCollection headers)
        {
            _headers = headers;
            return this;
        }

        /// <summary>
        /// Applies to the next Post only, since Send puts it back to JSON.
        /// </summary>
        public HttpWebRequestHelper<T> UseFormDataContentType()
        {
            _contentType = "application/x-www-form-urlencoded";
            return this;
        }

        public void Get(string url)
        {
            Send(new UnityWebRequest(url, "GET"));
        }

        public void Post(string url, string body)
        {
            var request = new UnityWebRequest(url, "POST");
            request.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(body)) { contentType = _contentType };
            Send(request);
        }

        private void Send(UnityWebRequest request)
        {
            // The buffer keeps the whole response so Sending can read it as text.
            request.downloadHandler = new DownloadHandlerBuffer();
            if (_headers != null)
            {
                foreach (string key in _headers.AllKeys) request.SetRequestHeader(key, _headers[key]);
            }
            // The callbacks go in as arguments, taken before the fields below are cleared.
            MyCoroutine.Ins.StartCoroutine(Sending(request, _success, _failure));
            _success = null;
            _failure = null;
            _headers = null;
            _contentType = "application/json";
        }

        private static IEnumerator Sending(UnityWebRequest request, Action<T> success, Action<string> failure)
        {
            yield return request.SendWebRequest();
            // Error and text are read before Dispose, because the request's handlers can't be used
            // after it.
            var error = request.isNetworkError || request.isHttpError ? request.error : null;
            var text = error == null ? request.downloadHandler.text : null;
            request.Dispose();
            if (error != null)
            {
                failure?.Invoke(error);
                yield break;
            }
            T result;
            try
            {
                // A body that doesn't map onto T throws. Its message then goes to the failure
                // callback instead of success.
                result = JsonMapper.ToObject<T>(text);
            }
            catch (Exception e)
            {
                failure?.Invoke(e.Message);
                yield break;
            }
            // Unity resumes coroutines on the main thread, so the callback runs there.
            success?.Invoke(result);
        }
    }
}
