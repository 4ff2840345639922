/*
 * Wraps UnityWebRequest in a short-lived MonoBehaviour that sends one request, reports its
 * progress and passes the result to callbacks, and adds a download handler that resumes a partly
 * downloaded file. A static factory (Get, Post, HeaderPost, HeaderGet) creates a GameObject,
 * attaches a DownloadTool and builds its request; Get reuses a registered tool for the same URL. A
 * Download* call then starts a coroutine that sets the handler, sends the request and, if it did
 * not fail, invokes the callback. Both the success and failure paths go through OnDispose, which
 * aborts and disposes the request and destroys the GameObject. The resume handler appends to a
 * ".temp" file and moves it onto the save path when the request completes without an HTTP error.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

namespace UtilityTools
{
    /// <inheritdoc />
    /// <summary>
    /// 解决序列化相关类名被混淆的问题
    /// </summary>
    public class TypeNameConverter : System.Runtime.Serialization.SerializationBinder
    {
        /// <summary>
        /// 当被混淆时程序集和类型的名称
        /// </summary>
        /// <param name="assemblyName"></param>
        /// <param name="typeName"></param>
        /// <returns></returns>
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Every occurrence of "Talmenix.Chinese" in the stored type name is replaced with
            // "DolphinChinese", so data written under the first name binds to the type found under
            // the second.
            typeName = typeName.Replace("Talmenix.Chinese", "DolphinChinese");
            // The name is resolved as an assembly-qualified string; if no such type is found, this
            // overload returns null instead of throwing.
            return Type.GetType($"{typeName}, {assemblyName}");
        }
    }

    /// <summary>
    /// 断点续传，下载处理器
    /// </summary>
    public class DownloadHandlerBreakpointResume : DownloadHandlerScript
    {
        /// <summary>
        /// The open append stream on the temp file. CreateFile replaces it and OnDispose closes it,
        /// and every received byte is written through it.
        /// </summary>
        private FileStream _fileStream;

        /// <summary>
        /// 总大小
        /// </summary>
        private int _contentLength;

        /// <summary>
        /// 当次下载总大小
        /// </summary>
        private int _currentDownloadLength;

        /// <summary>
        /// 已下载大小
        /// </summary>
        private int _downloadedLength;

        /// <summary>
        /// 保存路径
        /// </summary>
        private string _savePath;

        /// <summary>
        /// 是否开始下载
        /// </summary>
        private bool _isStartDownload;

        /// <summary>
        /// 临时存储路径
        /// </summary>
        private string _tempPath;
        
        /// <summary>
        /// 当次下载总大小
        /// </summary>
        public int CurrentDownloadLength => _currentDownloadLength;

        /// <summary>
        /// 已下载大小
        /// </summary>
        public int DownloadedLength => _downloadedLength;

        /// <summary>
        /// 下载请求: its status tells a resumed part (206) from the whole file (200) or an error page
        /// </summary>
        public UnityWebRequest Request;

        /// <summary>
        /// 是否重新写入整个文件
        /// </summary>
        private bool _isWholeFile;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="savePath">保存路径</param>
        /// <param name="size">总大小</param>
        /// <param name="byteLength">缓冲大小</param>
        public DownloadHandlerBreakpointResume(string savePath, long size, int byteLength = 256 * 1024) : base(new byte[byteLength])
        {
            _savePath = savePath; // 覆盖的文件路径
            _tempPath = _savePath + ".temp"; // 缓存的临时路径，防止写入完全前有文件

            FileUtility.CreateDirectory(_savePath); // 防止没有文件夹路径
            // The temp file is opened in append mode, so its current length is the number of bytes
            // kept from an earlier, unfinished run.
            CreateFile();

            var localFile = _fileStream.Length;
            // A kept part that is as long as the expected size or longer is not trusted, and the
            // download starts over. With size 0, the default in DownloadTool.DownloadFile, this is
            // always true, so every such call starts from byte 0.
            if (localFile >= size)
            {
                // 删除文件重新下载
                OnDispose();
                // The stream was opened with FileShare.None, so OnDispose closes it before the
                // file is deleted and then created again empty.
                File.Delete(_tempPath);

                CreateFile();
                _downloadedLength = 0;
                return;
            }
            
            // Example: the temp file holds 1000 bytes and size is 5000, so 1000 bytes count as
            // downloaded and the caller's Range header becomes "bytes=1000-".
            _downloadedLength = (int)localFile; // 已下载的字节
        }

        /// <summary>
        /// Creates an empty temp file if there is none and opens it for writing at its end, so new
        /// bytes follow the kept ones. FileShare.None keeps others from opening the file while this
        /// stream is open.
        /// </summary>
        private void CreateFile()
        {
            if (!File.Exists(_tempPath))
            {
                File.Create(_tempPath).Dispose();
            }
            _fileStream = new FileStream(_tempPath, FileMode.Append, FileAccess.Write, FileShare.None);
        }

        /// <summary>
        /// Called once (or never) during the download of a request when the Content-Length is detected in response data. 
        /// Can be used to allocate the buffer without the wasted recopy of using DownloadHandlerBuffer, or be used to abort a download based on its expected length  before any actuald ata is recieved.
        /// </summary>
        /// <param name="contentLength"></param>
        [Obsolete("Use ReceiveContentLengthHeader")]
        protected override void ReceiveContentLength(int contentLength)
        {
            // This is the body length of this reply only, which is just the remaining part when
            // the server honours Range.
            _currentDownloadLength = contentLength;
            // Adding the bytes already on disk gives the whole file size. Example: 1000 bytes kept
            // and 4000 announced give 5000.
            _contentLength = _currentDownloadLength + _downloadedLength;
            // From now on GetProgress divides by _contentLength instead of returning 0.
            _isStartDownload = true;
        }

        /// <summary>
        ///  The data from downloading a request is pushed into this function as it is downloaded. 
        ///  This function is the only way for this class to receive data, so your implementation of this function must be able to process data. 
        ///  If this function returns false then the download will end early with a DownloadHandler error.
        /// </summary>
        /// <param name="datas"></param>
        /// <param name="dataLength"></param>
        /// <returns></returns>
        protected override bool ReceiveData(byte[] datas, int dataLength)
        {
            if (datas == null || datas.Length == 0)
            {
                DebugBuild.LogError("没有获取到数据缓存！");
                // Returning false ends the download early with a DownloadHandler error.
                return false;
            }
            // An error page is not part of the file. A server that ignores Range answers 200 with
            // the whole file, so the part kept before is dropped ahead of its first bytes.
            if (Request.isHttpError)
            {
                // The error body is accepted but not written, so the temp file holds only file
                // data and the request can finish and reach IsFailure.
                return true;
            }
            // A 200 reply starts at byte 0 of the file, so writing it after the kept bytes would
            // duplicate them. _isWholeFile makes this reset happen only on the first chunk.
            if (Request.responseCode == 200 && !_isWholeFile)
            {
                _isWholeFile = true;
                OnDispose();
                File.Delete(_tempPath);
                CreateFile();
                // _contentLength was the reply length plus the kept bytes; removing the kept bytes
                // leaves the reply length, which is the whole file. Example: 1000 kept plus 5000
                // gives 6000, and 6000 minus 1000 gives 5000.
                _contentLength -= _downloadedLength;
                _downloadedLength = 0;
            }
            _fileStream.Write(datas, 0, dataLength); // 写入文件
            _downloadedLength += dataLength; // 已下载的字节
            return true;
        }

        /// <summary>
        /// Returns the download progress of the whole file, including the part downloaded before.
        /// </summary>
        /// <returns></returns>
        protected override float GetProgress()
        {
            if (!_isStartDownload)
            {
                // Before Content-Length arrives, _contentLength is still 0, so returning 0 here
                // avoids a division by zero.
                return 0;
            }
            // Example: 1000 bytes kept, 4000 announced and 3000 received so far give (1000 + 3000)
            // / 5000 = 0.8.
            return (float)_downloadedLength / _contentLength;
        }

        /// <summary>
        /// Called once when the request has finished. Override this to perform work after the download has finished and all data has been delivered.
        /// </summary>
        protected override void CompleteContent()
        {
            // The temp path is read before the stream is closed.
            var tempPath = _fileStream.Name;
            // Closing flushes the last bytes and releases the FileShare.None lock, so the file can
            // then be moved.
            OnDispose();
            // After an error page the file is unfinished: it stays in the temp file, and the file at
            // the save path is kept.
            if (Request.isHttpError)
            {
                // The temp file is kept, so a later run can resume from its length.
                return;
            }
            if (File.Exists(tempPath))
            {
                // File.Move throws if the destination already exists, so any older file at the
                // save path is deleted first.
                if (File.Exists(_savePath))
                {
                    File.Delete(_savePath);
                }
                File.Move(tempPath, _savePath);
            }
            else
            {
                DebugBuild.LogError("生成文件失败=>下载的文件不存在！");
            }
        }

        /// <summary>
        /// 释放文件资源
        /// </summary>
        public void OnDispose()
        {
            // After this the stream cannot be used until CreateFile opens a new one. DownloadTool
            // also calls this when it disposes its request.
            _fileStream.Close();
            _fileStream.Dispose();
        }
    }

    /// <inheritdoc />
    /// <summary>
    /// 下载文件类
    /// </summary>
    public class DownloadTool : MonoBehaviour
    {
        /// <summary>
        /// Tools created by Get, searched by URL. A tool removes itself in OnDispose. Post,
        /// HeaderPost and HeaderGet do not register their tools.
        /// </summary>
        private static List<DownloadTool> _downloadTools = new List<DownloadTool>();

        /// <summary>
        /// getUrl
        /// </summary>
        private string _url;

        /// <summary>
        /// Built by the factory methods and set to null in OnDispose, so a finished tool has no
        /// request.
        /// </summary>
        public UnityWebRequest Request;

        /// <summary>
        /// The resumable download's coroutine reads this field when it ends, so the latest
        /// DownloadFile call on a tool decides which callback runs. It is cleared when a scene
        /// unloads.
        /// </summary>
        public Action<DownloadHandlerBreakpointResume> SuccessDownloadAction;

        /// <summary>
        /// The coroutine started most recently. OnDispose stops it, so no callback runs after the
        /// tool is disposed.
        /// </summary>
        private Coroutine _downloadCoroutine;

        /// <summary>
        /// Multicast callbacks for Download. If it is not null, the request has already been sent.
        /// </summary>
        private Action<DownloadHandler> _downloadAction;
       
        //事件
        public UnityEvent<DownloadError, string> FailureEvent = new DownloadUnityEvent<DownloadError, string>();
        /// <summary>
        /// Receives Request.downloadProgress, a value from 0 to 1.
        /// </summary>
        public UnityEvent<float> DownloadedProgressEvent = new DownloadUnityEvent<float>();
        /// <summary>
        /// Receives Request.downloadedBytes, the count of bytes received so far.
        /// </summary>
        public UnityEvent<ulong> DownloadedByteEvent = new DownloadUnityEvent<ulong>();

        private void Awake()
        {
            // This subscribes to a static event, so OnDestroy unsubscribes to stop a destroyed
            // tool from being called.
            SceneManager.sceneUnloaded += SceneManagerOnsceneUnloaded;
        }

        /// <summary>
        /// The tool outlives the scene that asked for it, so callbacks into the unloaded scene's
        /// objects are dropped. The request itself keeps running.
        /// </summary>
        private void SceneManagerOnsceneUnloaded(Scene arg0)
        {
            FailureEvent.RemoveAllListeners();
            DownloadedProgressEvent.RemoveAllListeners();
            DownloadedByteEvent.RemoveAllListeners();
            SuccessDownloadAction = null;
        }

        /// <summary>
        /// 初始化DownloadTool
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static DownloadTool Get(string url)
        {
            // A linear search that returns the first tool with the same URL, whatever download it
            // is running. That tool's existing request is kept.
            for (int i = 0; i < _downloadTools.Count; i++)
            {
                if (_downloadTools[i]._url == url)
                {
                    return _downloadTools[i];
                }
            }
            var tool = CreateDownloadTool();
            tool._url = url;
            // UnityWebRequest.Get gives a request with a buffer handler. Download methods that set
            // their own handler replace it before sending.
            tool.Request = UnityWebRequest.Get(url);
            _downloadTools.Add(tool);
            return tool;
        }

        /// <summary>
        /// 初始化DownloadTool
        /// </summary>
        /// <param name="url"></param>
        /// <param name="postData"></param>
        /// <returns></returns>
        public static DownloadTool Post(string url, WWWForm postData)
        {
            // Each call makes a new, unregistered tool, even for a URL that was used before.
            var tool = CreateDownloadTool();
            tool._url = url;
            tool.Request = UnityWebRequest.Post(url, postData);
            return tool;
        }
        
        /// <summary>
        /// 初始化DownloadTool
        /// </summary> 
        /// <param name="url"></param>
        /// <param name="postData"></param>
        /// <returns></returns>
        public static DownloadTool Post(string url, string postData)
        {
            var tool = CreateDownloadTool();
            tool._url = url;
            tool.Request = UnityWebRequest.Post(url, postData);
            return tool;
        }

        public static DownloadTool HeaderPost(string url, string json, Dictionary<string,string> headers)
        {
            // The JSON is sent as raw UTF-8 bytes with the content type set in Header.
            var byteData = Encoding.UTF8.GetBytes(json);
            return Header(url, byteData, headers);
        }

        public static DownloadTool HeaderGet(string url, Dictionary<string,string> headers)
        {
            // A null body makes Header choose GET and attach no upload handler.
            return Header(url, null, headers);
        }

        private static DownloadTool Header(string url, byte[] byteData, Dictionary<string,string> headers)
        {
            var tool = CreateDownloadTool();
            tool._url = url;
            
            // The HTTP method depends only on whether there is a body.
            var request = new UnityWebRequest(url,byteData != null? "POST":"GET");
            // Turning chunked transfer off sends the body in one piece instead of in chunks.
            request.chunkedTransfer = false;
            if (byteData != null)
            {
                var uploader = new UploadHandlerRaw(byteData);
                uploader.contentType = "application/x-www-form-urlencoded";
                request.uploadHandler = uploader;
            }
            
            // A buffer handler lets Download and DownloadText read result.text and result.data.
            request.downloadHandler = new DownloadHandlerBuffer();
            // headers must not be null, because a foreach over null throws. An empty dictionary
            // adds no headers.
            foreach (var header in headers)
            {
                request.SetRequestHeader(header.Key, header.Value);
            }
            
            tool.Request = request;
            return tool;
        }

        private static DownloadTool CreateDownloadTool()
        {
            var downloadTool = new GameObject("DownloadTool");
            downloadTool.DontDestroyOnLoad();
            // Each tool gets its own GameObject. AddComponent runs Awake right away, which
            // subscribes the tool to sceneUnloaded.
            return downloadTool.AddComponent<DownloadTool>();
        }

        /// <summary>
        /// 下载文本
        /// </summary>
        /// <param name="successAction"></param>
        /// <returns></returns>
        public DownloadTool DownloadText(Action<string> successAction)
        {
            Download((result) =>
            {
                successAction?.Invoke(result.text);
            });
            return this;
        }
        
        /// <summary>
        /// 下载二进制文件
        /// </summary>
        /// <param name="successAction"></param>
        /// <returns></returns>
        public DownloadTool DownloadBytes(Action<byte[]> successAction)
        {
            Download((result) =>
            {
                successAction?.Invoke(result.data);
            });
            return this;
        }

        /// <summary>
        /// downloadJsonObject
        /// </summary>
        /// <param name="successAction"></param>
        /// <typeparam name="T">getTheObject</typeparam>
        public DownloadTool DownloadJsonObject<T>(Action<T> successAction)
        {
            Download((result) =>
            {
                // The response text is parsed into T with LitJson's JsonMapper.
                successAction?.Invoke(JsonMapper.ToObject<T>(result.text));
            });
            return this;
        }

        /// <summary>
        /// 下载
        /// </summary>
        /// <param name="successAction">成功返回Handler，转为你想要的类型</param>
        public DownloadTool Download(Action<DownloadHandler> successAction)
        {
            // A tool given back by a repeated Get has sent its request already: it is not sent
            // again, and this callback gets that download's result too.
            if (_downloadAction != null)
            {
                _downloadAction += successAction;
                return this;
            }
            _downloadAction = successAction;
            // The coroutine's callback reads _downloadAction only when the request ends, so
            // callbacks added later by a repeated Get are included.
            _downloadCoroutine = StartCoroutine(Downloading((result) =>
            {
                _downloadAction?.Invoke(result);
            }));
            return this;
        }

        private IEnumerator Downloading(Action<DownloadHandler> successAction)
        {
            // Waits until the request has finished, whether it succeeded or not.
            yield return Request.SendWebRequest();
            // Update stops reporting once isDone is true, so the final progress and byte count are
            // reported here.
            UpdateProgress();
            // On failure, IsFailure has already raised the failure listeners and disposed the
            // tool.
            if (IsFailure() == false)
            {
                // The handler is disposed right after this call, so callbacks must read its data
                // before they return.
                successAction?.Invoke(Request.downloadHandler);
                SuccessDownloadEnd();
            }
        }

        /// <summary>
        /// 上传文本
        /// </summary>
        /// <param name="successAction"></param>
        /// <returns></returns>
        public DownloadTool Upload(Action<string> successAction)
        {
            // The body to upload comes from the factory method that built the request; only the
            // reply text is passed on.
            DownloadText(successAction);
            return this;
        }

        /// <summary>
        ///  下载图片-支持png， jpg图片格式 
        /// </summary>
        /// <param name="successAction"></param>
        public DownloadTool DownloadTexture(Action<DownloadHandlerTexture> successAction)
        {
            _downloadCoroutine = StartCoroutine(DownloadingTexture((result) =>
            {
                successAction?.Invoke(result);
            }));
            return this;
        }

        private IEnumerator DownloadingTexture(Action<DownloadHandlerTexture> successAction)
        {
            // The handler must be set before SendWebRequest; the one the factory created is
            // replaced.
            Request.downloadHandler = new DownloadHandlerTexture();
            yield return Request.SendWebRequest();
            UpdateProgress();
            if (IsFailure() == false)
            {
                successAction?.Invoke((DownloadHandlerTexture)Request.downloadHandler);
                SuccessDownloadEnd();
            }
        }

        /// <summary>
        /// 下载音频
        /// </summary>
        /// <param name="successAction"></param>
        /// <param name="audioType">MPEG（MP3），OGGVORBIS，WAV，XWMA 和 AIFF</param>
        public DownloadTool DownloadAudioClip(Action<DownloadHandlerAudioClip> successAction, AudioType audioType = AudioType.MPEG)
        {
            _downloadCoroutine = StartCoroutine(DownloadingAudioClip((result) =>
            {
                successAction?.Invoke(result);
            },audioType));
            return this;
        }

        private IEnumerator DownloadingAudioClip(Action<DownloadHandlerAudioClip> successAction, AudioType audioType)
        {
            // The AudioType tells Unity how to decode the clip; the default is MPEG.
            Request.downloadHandler = new DownloadHandlerAudioClip(_url, audioType);
            yield return Request.SendWebRequest();
            UpdateProgress();
            if (IsFailure() == false)
            {
                successAction?.Invoke((DownloadHandlerAudioClip)Request.downloadHandler);
                SuccessDownloadEnd();
            }
        }

        /// <summary>
        /// 下载Ab包
        /// </summary>
        /// <param name="successAction"></param>
        public DownloadTool DownloadAssetBundle(Action<DownloadHandlerAssetBundle> successAction)
        {
            _downloadCoroutine = StartCoroutine(DownloadingAssetBundle((result) =>
            {
                successAction?.Invoke(result);
            }));
            return this;
        }

        private IEnumerator DownloadingAssetBundle(Action<DownloadHandlerAssetBundle> successAction)
        {
            // A CRC of 0 means Unity performs no checksum test on the bundle.
            Request.downloadHandler = new DownloadHandlerAssetBundle(_url, 0);
            yield return Request.SendWebRequest();
            UpdateProgress();
            if (IsFailure() == false)
            {
                successAction?.Invoke((DownloadHandlerAssetBundle)Request.downloadHandler);
                SuccessDownloadEnd();
            }
        }

        /// <summary>
        /// DownloadFile
        /// </summary>
        /// <param name="savePath"></param>
        /// <param name="successAction"></param>
        public DownloadTool DownloadFile(string savePath, Action<DownloadHandlerFile> successAction)
        {
            _downloadCoroutine = StartCoroutine(DownloadingFile(savePath, (result) =>
            {
                successAction?.Invoke(result);
            }));
            return this;
        }

        private IEnumerator DownloadingFile(string savePath, Action<DownloadHandlerFile> successAction)
        {
            var fileHandler = new DownloadHandlerFile(savePath);
            Request.downloadHandler = fileHandler;
            // The handler deletes the partly written file if the request is aborted or fails.
            fileHandler.removeFileOnAbort = true;
            yield return Request.SendWebRequest();
            UpdateProgress();
            if (IsFailure() == false)
            {
                successAction?.Invoke((DownloadHandlerFile)Request.downloadHandler);
                SuccessDownloadEnd();
            }
        }

        /// <summary>
        /// DownloadFile 断点续传
        /// </summary>
        /// <param name="savePath"></param>
        /// <param name="successAction"></param>
        /// <param name="size"></param>
        public DownloadTool DownloadFile(string savePath, Action<DownloadHandlerBreakpointResume> successAction, long size = 0)
        {
            SuccessDownloadAction = successAction;
            // If a resumable download is already running on this tool, for example one returned by
            // a repeated Get, only the callback is replaced and no second request is sent.
            var handler = Request.downloadHandler as DownloadHandlerBreakpointResume;
            if (handler == null)
            {
                _downloadCoroutine = StartCoroutine(DownloadingFile(savePath, size, (result) =>
                {
                    successAction?.Invoke(result);
                }));
            }

            return this;
        }

        private IEnumerator DownloadingFile(string savePath, long size, Action<DownloadHandlerBreakpointResume> successAction)
        {
            // The constructor opens the temp file and counts the kept bytes, which the Range
            // header below needs.
            var fileHandler = new DownloadHandlerBreakpointResume(savePath, size, 256 * 1024);
            // The handler reads the request's status in ReceiveData and CompleteContent to tell
            // 200, 206 and error replies apart.
            fileHandler.Request = Request;
            Request.downloadHandler = fileHandler;
            Request.chunkedTransfer = true;
            // "bytes=N-" asks for everything from byte N on; with N = 0 this is the whole file. A
            // 206 reply is appended, and a 200 reply makes the handler start over.
            Request.SetRequestHeader("Range", "bytes=" + fileHandler.DownloadedLength + "-");
            yield return Request.SendWebRequest();
            UpdateProgress();
            if (IsFailure() == false)
            {
                // The field is read instead of the passed lambda, so the newest callback set by
                // DownloadFile runs.
                SuccessDownloadAction?.Invoke((DownloadHandlerBreakpointResume)Request.downloadHandler);
                SuccessDownloadEnd();
            }
        }

        /// <summary>
        /// Bytes方式存储。主要用于AssetBundle
        /// </summary>
        /// <param name="successAction"></param>
        /// <returns></returns>
        public DownloadTool DownloadBuffer(Action<DownloadHandlerBuffer> successAction)
        {
            _downloadCoroutine = StartCoroutine(DownloadingBuffer((result) =>
            {
                successAction?.Invoke(result);
            }));
            return this;
        }

        private IEnumerator DownloadingBuffer(Action<DownloadHandlerBuffer> successAction)
        {
            // Replaces whatever handler the factory set, so the result is always a
            // DownloadHandlerBuffer.
            Request.downloadHandler = new DownloadHandlerBuffer();
            yield return Request.SendWebRequest();
            UpdateProgress();
            if (IsFailure() == false)
            {
                successAction?.Invoke((DownloadHandlerBuffer)Request.downloadHandler);
                SuccessDownloadEnd();
            }
        }

        //下载是否有异常
        private bool IsFailure()
        {
            if (Request.isNetworkError || Request.isHttpError)
            {
                // Null means the kind of failure is unknown and the detail is in the error text.
                var downLoadError = DownloadError.Null;
                //检查是否没网
                if (NetWorkUtility.IsNetworkReachability == false)
                {
                    // When the network is unreachable, the text stays null and only the kind is
                    // reported.
                    downLoadError = DownloadError.NotReachable;
                }

                string error = null;
                if (downLoadError == DownloadError.Null)
                {
                    if (Request.isNetworkError)
                    {
                        error = Request.error;
                    }

                    if (Request.isHttpError)
                    {
                        // An HTTP error is reported by its status code as text, for example "404".
                        error = Request.responseCode.ToString();
                    }
                }

                // This disposes the tool before returning, so the caller must not touch Request
                // afterwards.
                FailDownloadEnd(downLoadError, error);
                return true;
            }

            return false;
        }

        /// <summary>
        /// 下载进度改变时
        /// </summary>
        /// <param name="downloadedProgressAction"></param>
        public DownloadTool OnDownloadedProgress(UnityAction<float> downloadedProgressAction)
        {
            DownloadedProgressEvent.AddListener(downloadedProgressAction);
            return this;
        }

        /// <summary>
        /// 下载字节数改变时
        /// </summary>
        /// <param name="downloadedByteAction"></param>
        public DownloadTool OnDownloadedByte(UnityAction<ulong> downloadedByteAction)
        {
            DownloadedByteEvent.AddListener(downloadedByteAction);
            return this;
        }

        /// <summary>
        /// 下载失败时
        /// </summary>
        /// <param name="failureAction"></param>
        public DownloadTool OnFailure(UnityAction<DownloadError, string> failureAction)
        {
            // Failure listeners run at most once, because FailDownloadEnd clears the event after
            // invoking it.
            FailureEvent.AddListener(failureAction);
            return this;
        }

        private void Update()
        {
            // Reports progress every frame while a request exists and is not finished. Once
            // OnDispose sets Request to null, reporting stops.
            if (Request != null && Request.isDone == false)
            {
                UpdateProgress();
            }
        }

        private void UpdateProgress()
        {
            //实时获取下载度与总字节大小
            DownloadedProgressEvent?.Invoke(Request.downloadProgress);
            // downloadedBytes counts bytes received by this request only, not bytes kept from an
            // earlier resumable run.
            DownloadedByteEvent?.Invoke(Request.downloadedBytes);
        }

        public void Abort()
        {
            // An abort takes the failure path: listeners get DownloadError.Abort with no text, and
            // the tool is destroyed.
            FailDownloadEnd(DownloadError.Abort, null);
        }

        /// <summary>
        /// 下载成功结束
        /// </summary>
        private void SuccessDownloadEnd()
        {
            OnDispose();
        }

        /// <summary>
        /// 下载异常结束
        /// </summary>
        private void FailDownloadEnd(DownloadError downloadError, string error)
        {
            // The tool is disposed before the listeners run, so a listener that calls Get for the
            // same URL gets a new tool.
            OnDispose();
            FailureEvent?.Invoke(downloadError, error);
            // Clearing the event makes sure that later failures cannot raise it again.
            FailureEvent = null;
        }

        //释放资源
        private void OnDispose(bool destroy = true)
        {
            // Removing the tool lets the next Get for this URL build a new tool.
            _downloadTools.Remove(this);
            if (_downloadCoroutine != null)
            {
                StopCoroutine(_downloadCoroutine);
            }

            if (Request != null)
            {
                (Request.downloadHandler as DownloadHandlerBreakpointResume)?.OnDispose();
                // Abort stops a request that is still running, and Dispose frees its native
                // resources.
                Request.Abort();
                Request.Dispose();
                // A null request marks the tool as finished, so Update and a second OnDispose skip
                // this block.
                Request = null;
            }

            if (destroy)
            {
                // When OnDestroy calls this, destroy is false, because the object is already being
                // destroyed.
                Destroy(gameObject);
            }
        }
        
        public void LogByteKB()
        {
            // Valid only while the tool still has its request, that is, before it finishes.
            DebugBuild.Log("已下载KB数==="+ConvertToKB(Request.downloadedBytes));
        }
        
        public void LogByteMB()
        {
            DebugBuild.Log("已下载MB数==="+ConvertToMB(Request.downloadedBytes));
        }

        public static float ConvertToKB(float length)
        {
            // Uses 1024 bytes per KB, so 1536 gives 1.5.
            return length / 1024f;
        }
        
        public static string ConvertToKBString(float length)
        {
            // Rounded to one decimal, so 1536 gives "1.5KB".
            return (length / 1024f).ToString("0.0")+"KB";
        }
        
        public static float ConvertToMB(float length)
        {
            // Uses 1024 × 1024 bytes per MB, so 3145728 gives 3.
            return length / (1024f * 1024f);
        }
        
        public static string ConvertToMBString(float length)
        {
            return (length / (1024f * 1024f)).ToString("0.0")+"MB";
        }
        
        public static string ConvertToKBMB(float length)
        {
            // Example: 1536 gives "1.5KB===0.0MB".
            return ConvertToKBString(length) +"==="+ ConvertToMBString(length);
        }

        protected void OnDestroy()
        {
            // Also cleans up a tool that is destroyed from outside. If OnDispose already ran,
            // Request is null and this only removes the tool from the registry again.
            OnDispose(false);
            SceneManager.sceneUnloaded -= SceneManagerOnsceneUnloaded;
        }
    }

    /// <summary>
    /// A concrete subclass used to create the tool's single-argument events.
    /// </summary>
    public class DownloadUnityEvent<T0> : UnityEvent<T0> { }

    /// <summary>
    /// A concrete subclass used to create the two-argument failure event.
    /// </summary>
    public class DownloadUnityEvent<T0, T1> : UnityEvent<T0, T1> { }
}
