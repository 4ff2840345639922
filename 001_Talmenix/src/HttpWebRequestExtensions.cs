/*
 * Writes a multipart/form-data POST body straight into an HttpWebRequest. It sets the method and
 * content type, writes each form field as a part, then each existing file as a part with its bytes
 * copied in, then the closing delimiter, and finally closes the request stream. Every part is
 * introduced by the same time-based boundary. UploadFileData describes one file part.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
#pragma warning disable 618

// ReSharper disable once CheckNamespace
namespace Talmenix {
    /// <summary>
    /// fieldName becomes the part's form name, only the file name of filePath is sent as filename,
    /// and contentType fills the part's Content-Type header.
    /// </summary>
    public class UploadFileData {
        public string fieldName;
        public string filePath;
        public string contentType = "application/octet-stream";
    }

    public static class HttpWebRequestExtensions {
        /// <summary>
        /// 扩展post上传文件接口
        /// </summary>
        /// <param name="req"></param>
        /// <param name="additionalFormData"></param>
        /// <param name="files"></param>
        public static void UploadFile(this HttpWebRequest req,
            Dictionary<string, string> additionalFormData, IEnumerable<UploadFileData> files) {
            // http://tools.ietf.org/html/rfc2388 - Multipart Form Data
            string boundary = "---------------------------" + DateTime.Now.Ticks.ToString("x");

            string formDataFormat = "Content-Disposition: form-data; name=\"{0}\"\r\n\r\n{1}";
            string fileDataFormat =
                "Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\nContent-Type: {2}\r\n\r\n";

            // Method and content type must be set before GetRequestStream below, because the
            // request headers can no longer be changed once the body stream is open.
            req.ContentType = "multipart/form-data; boundary=" + boundary;
            req.Method = "POST";

            const string newLine = "\r\n";
            // Each delimiter starts with CRLF, which also ends the previous part's content, so the
            // first part gets a leading CRLF before its delimiter; the closing delimiter adds --
            // after the boundary.
            string startBoundary = newLine + "--" + boundary + newLine;

            var requestStream = req.GetRequestStream();

            var writeStream = StartReqStream(requestStream);

            // Form data may be null, but files may not, since it is enumerated without a check.
            if (additionalFormData != null) {
                foreach (var formData in additionalFormData) {
                    writeStream.WriteString(startBoundary);
                    writeStream.WriteString(string.Format(formDataFormat, formData.Key, formData.Value));
                }
            }

            // One 1,000,000-byte buffer is reused for every file.
            var bytes = new byte[1000000]; //读取buff
            foreach (var fileData in files) {
                // Paths that do not exist are skipped without writing a part or raising an error.
                if (File.Exists(fileData.filePath)) {
                    writeStream.WriteString(startBoundary);
                    writeStream.WriteString(string.Format(fileDataFormat, fileData.fieldName,
                        Path.GetFileName(fileData.filePath), fileData.contentType));
                    // A copy failure is logged and thrown to the caller, as the part is already
                    // cut short in the body.
                    try {
                        using (FileStream fileStream = File.OpenRead(fileData.filePath)) {
                            while (true) {
                                //通过每次读取bytes.Length的长度，把数据读取完
                                int count = fileStream.Read(bytes, 0, bytes.Length);
                                if (count <= 0)
                                    break;

                                writeStream.Write(bytes, 0, count);
                            }
                        }

                        writeStream.Flush();
                    }
                    catch (Exception e) {
                        ULog.Exception(e);
                        throw;
                    }
                }
            }

            writeStream.WriteString(newLine + "--" + boundary + "--");

            // StartReqStream hands back requestStream itself, so here EndReqStream only flushes
            // and closes it.
            EndReqStream(writeStream, requestStream);
        }

        /// <summary>
        /// 开始reqStream
        /// </summary>
        private static Stream StartReqStream(Stream s) {
            return s;
        }

        /// <summary>
        /// 结束reqStream 
        /// </summary>
        private static void EndReqStream(Stream op, Stream target) {
            // When a separate buffering stream is used instead, it is rewound, which needs a
            // seekable stream, then copied to target in 1 MiB chunks before both are closed.
            if (op == target) {
                op.Flush();
                op.Close();
                return;
            }

            var bytes = new byte[1024 * 1024];
            op.Position = 0;
            while (true) {
                //通过每次读取bytes.Length的长度，把数据读取完
                int count = op.Read(bytes, 0, bytes.Length);
                if (count <= 0)
                    break;

                target.Write(bytes, 0, count);
            }
            target.Flush();

            op.Close();
            target.Close();
        }
    }
}
