/*
 * Reads response headers and error text from a finished UnityWebRequest, returning defaults
 * instead of throwing.
 */
using System;
using UnityEngine.Networking;

// ReSharper disable once CheckNamespace
namespace Talmenix {
    public static class UnityWebRequestExtension {
        public static int GetContentLength(this UnityWebRequest request) {
            var lenStr = request.GetResponseHeader("Content-Length");
            var len = 0;
            // A missing header, or one that is not a valid int, including lengths above
            // int.MaxValue, leaves len at 0.
            int.TryParse(lenStr, out len);

            return len;
        }

        public static DateTime GetLastModified(this UnityWebRequest request) {
            // An absent or unparsable header gives DateTime.MinValue.
            DateTime.TryParse(request.GetResponseHeader("Last-Modified"), out var dt);
            return dt;
        }

        public static string GetDownloadError(this UnityWebRequest request) {
            if (!request.isNetworkError && !request.isHttpError) {
                // With no network or HTTP error flagged, a status of 400 or more still returns the
                // body text, and the empty string means no error.
                return request.responseCode < 400 ? "" : request.downloadHandler.text;
            }

            return request.error;
        }
    }
}
