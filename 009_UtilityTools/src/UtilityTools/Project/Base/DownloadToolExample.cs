/*
 * Sample MonoBehaviour showing DownloadTool calls. Start issues a GET that maps the response onto
 * Album, and a POST whose Video result is handed to DownloadTexture. DownloadTexture resolves the
 * domain through Domain and loads the first video's cover into a scene RawImage. DownloadFile and
 * DownloadBreakpointResume, which Start does not call, fetch a file to persistent storage and
 * check its MD5 on a worker thread; the second also logs per-session progress from a
 * DownloadHandlerBreakpointResume.
 */
using System.Collections.Generic;
using Talmenix.Uno.AssetBundleManager;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace UtilityTools.Project.Base
{
    public class DownloadToolExample : MonoBehaviour
    {
        private void Start()
        {
            DownloadJsonObjectGet();
            DownloadJsonObjectPost(DownloadTexture);
        }

        private void DownloadJsonObjectGet()
        {
            // DownloadJsonObject<Album> maps the response body onto Album; the success log reads
            // data[0], so it needs a non-empty list.
            DownloadTool.Get("http://app-zh.kidsvideo.example/api.php/v4/get_video_project")
                .DownloadJsonObject<Album>(album =>
                {
                    Debug.Log("获取视频专辑数据成功!!!");
                    Debug.Log(album.data[0].name);
                }).OnFailure((error, errorString) => { Debug.LogError("失败===" + error); });
        }

        private void DownloadJsonObjectPost(System.Action<Video> completeAction)
        {
            string url = "http://app-zh.kidsvideo.example/api.php/v4/get_ott_videolist";
            WWWForm wwwForm = new WWWForm();
            // The id goes in the POST form body rather than the URL.
            wwwForm.AddField("id", 62);
            DownloadTool.Post(url, wwwForm)
                .DownloadJsonObject<Video>(video =>
                {
                    Debug.Log("获取专辑下的视频列表数据成功!!!");
                    Debug.Log(video.data[0].name);
                    // The Video result is passed on only from this success path, so
                    // DownloadTexture never runs when the POST fails.
                    completeAction?.Invoke(video);
                }).OnFailure((error, errorString) => { Debug.LogError("失败===" + error + errorString); });
        }

        private void DownloadTexture(Video video)
        {
            Domain.GetDomainUrl(domainUrl =>
            {
                DownloadTool.Get(domainUrl + video.data[0].img.Substring(1))
                    .DownloadTexture(texture => { GameObject.Find("RawImage").GetComponent<RawImage>().texture = texture.texture; }).OnDownloadedProgress(p =>
                    {
                        // p is multiplied by 100 to log it as a percentage.
                        Debug.Log("下载图片进度===" + p * 100f + "%");
                    }).OnFailure((error, errorString) => { Debug.LogError("失败===" + error + errorString); });
            });
        }
        
        
        private void DownloadFile()
        {
            // The file lands in persistentDataPath, which FileUtility.OpenDirectory opens once the
            // download completes.
            string savePath = System.IO.Path.Combine(Application.persistentDataPath, "QQ.exe");
            // Expected hash, compared with FileHelper.GetMd5 of the saved file.
            string qqMd5 = "d07fd6a65a1ff57760a2f6497cc955c2";
            DownloadTool.Get(
                    "https://dldir1.qq.com/qqfile/QQIntl/QQi_PC/QQIntl2.11.exe")
                .DownloadFile(savePath, downloadHandlerFile =>
                {
                    FileUtility.OpenDirectory(Application.persistentDataPath);
                    // The timer starts on the main thread before hashing, so the later Stop
                    // measures the MD5 work from here.
                    TimeUtility.Start();
                    // Hashing runs on the thread pool, keeping the main thread free while a large
                    // file is read; the result only goes to the log.
                    Talmenix.Uno.ThreadHelper.QueueOnThreadPool(obj =>
                    {
                        if (FileHelper.GetMd5(savePath) == qqMd5)
                        {
                            Debug.Log("文件正确！！！");
                        }
                        else
                        {
                            Debug.LogError("文件错误！！！");
                        }

                        // Stop is queued back to the main thread, pairing with the Start call
                        // above.
                        Talmenix.Uno.ThreadHelper.QueueOnMainThread(() => { TimeUtility.Stop("获取MD5用时==="); });
                    });
                })
                .OnDownloadedProgress(p => { Debug.Log("下载文件进度===" + p * 100f + "%"); }).OnDownloadedByte(downloadedByte => { Debug.Log("下载文件字节===" + downloadedByte); });
        }

        private void DownloadBreakpointResume()
        {
            string savePath = System.IO.Path.Combine(Application.persistentDataPath, "QQ.exe");
            string qqMd5 = "d07fd6a65a1ff57760a2f6497cc955c2";
             // Both locals are declared before the chain so its callbacks can capture them; they
             // are set only once the chain returns, so the callbacks must handle null.
             DownloadHandlerBreakpointResume _currentDownloadHandler = null;
             DownloadTool _downloadTool = null;
             _downloadTool = DownloadTool.Get(
                    "https://dldir1.qq.com/qqfile/QQIntl/QQi_PC/QQIntl2.11.exe")
                .DownloadFile(savePath, downloadHandlerFile =>
                {
                    // Logs when the file callback fires, before the same MD5 check as
                    // DownloadFile.
                    DebugBuild.Log("下载完成回调");
                    FileUtility.OpenDirectory(Application.persistentDataPath);
                    TimeUtility.Start();
                    Talmenix.Uno.ThreadHelper.QueueOnThreadPool(obj =>
                    {
                        if (FileHelper.GetMd5(savePath) == qqMd5)
                        {
                            Debug.Log("文件正确！！！");
                        }
                        else
                        {
                            Debug.LogError("文件错误！！！");
                        }

                        Talmenix.Uno.ThreadHelper.QueueOnMainThread(() => { TimeUtility.Stop("获取MD5用时==="); });
                    });
                },0)
                .OnDownloadedProgress(p => { DebugBuild.Log("总进度===" + p * 100f + "%"); }).OnDownloadedByte(downloadedByte =>
                {
                    if (_currentDownloadHandler != null)
                    {  
                        // Progress of this session alone: downloadedByte over
                        // CurrentDownloadLength, so 256 of 1024 bytes logs 25%.
                        var process = downloadedByte / (float)_currentDownloadHandler.CurrentDownloadLength;
                        DebugBuild.Log("此次下载进度===" + process * 100f + "%");
                    }
                  
                    if (_downloadTool != null)
                    {
                        // LogByteKB and LogByteMB run on every byte update once _downloadTool has
                        // been assigned.
                        _downloadTool.LogByteKB();
                        _downloadTool.LogByteMB();
                    }
                }).OnFailure((error,errorString) =>
                {
                    DebugBuild.LogError(error + errorString);
                });
             // The as cast leaves null when the request's handler is not a
             // DownloadHandlerBreakpointResume, and the null check in the byte callback then skips
             // the per-session log.
             _currentDownloadHandler = _downloadTool.Request.downloadHandler as DownloadHandlerBreakpointResume;
        }

        /// <summary>
        /// 专辑列表数据
        /// </summary>
        public class Album
        {
            /// <summary>
            /// 状态码：1000 成功
            /// </summary>
            public string status { get; set; }

            /// <summary>
            /// 状态描述
            /// </summary>
            public string info { get; set; }

            /// <summary>
            /// 专辑列表集合
            /// </summary>
            public List<AlbumItem> data { get; set; }
        }

        /// <summary>
        /// 单个专辑实体
        /// </summary>
        public class AlbumItem
        {
            /// <summary>
            /// 视频专辑id
            /// </summary>
            public string id { get; set; }

            /// <summary>
            /// 视频专辑名称
            /// </summary>
            public string name { get; set; }

            /// <summary>
            /// 视频专辑封面图
            /// </summary>
            public string img { get; set; }

            /// <summary>
            /// 视频专辑说明文字
            /// </summary>
            public string note { get; set; }

            /// <summary>
            /// 标签
            /// </summary>
            public List<string> tags { get; set; }
        }

        /// <summary>
        /// 视频列表数据
        /// </summary>
        public class Video
        {
            /// <summary>
            /// 状态码：1000 成功
            /// </summary>
            public string status { get; set; }

            /// <summary>
            /// 状态描述
            /// </summary>
            public string info { get; set; }

            /// <summary>
            /// 视频列表集合
            /// </summary>
            public List<VideoItem> data { get; set; }
        }

        /// <summary>
        /// 单个视频实体
        /// </summary>
        public class VideoItem
        {
            /// <summary>
            /// 视频 id
            /// </summary>
            public string id { get; set; }

            /// <summary>
            /// 视频名称
            /// </summary>
            public string name { get; set; }

            /// <summary>
            /// 视频封面
            /// </summary>
            public string img { get; set; }

            /// <summary>
            /// 视频爱奇艺id
            /// </summary>
            public string iqyid { get; set; }

            /// <summary>
            /// 备用地址
            /// </summary>
            public string standby_url { get; set; }

            /// <summary>
            /// 视频文件大小
            /// </summary>
            public string file_size { get; set; }
        }
    }
}
