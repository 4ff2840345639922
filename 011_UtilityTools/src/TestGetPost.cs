/*
 * MonoBehaviour that sends a test POST through HttpWebRequestHelper on Start and logs the first
 * item's name from the response; TestGet does the same with a GET. Album, AlbumItem, Video and
 * VideoItem are the response types passed as the helper's type argument, and the success callback
 * receives a value of that type.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Net;
using System.Collections.Specialized;

namespace UtilityTools
{
    public class TestGetPost : MonoBehaviour
    {
        /// <summary>
        /// Start runs only the POST test.
        /// </summary>
        void Start()
        {
            TestPost();
        }
        
        public class Album
        {
            public string status { get; set; }
            public string info { get; set; }
            public List<AlbumItem> data { get; set; }
        }

        public class AlbumItem
        {
            public string id { get; set; }
            public string name { get; set; }
            public string img { get; set; }
            public string note { get; set; }
            public List<string> tags { get; set; }
        }
        
        public void TestGet()
        {
            string url = @"http://app-zh.videoapi.example/api.php/v4/get_video_project";

            // Callbacks are registered on the helper before Get is called. Reading data[0] throws
            // if the response's data list is empty or missing.
            HttpWebRequestHelper<Album>.Instance
                .OnSuccess((result) =>
                {
                    Album album = result;
                    DebugBuild.LogError("status:" + album.data[0].name);
                })
                .OnFailure(DebugBuild.LogError)
                .Get(url);
        }

        #region 视频

        public void TestPost()
        {
            GetVideolist();
        }

        public class Video
        {
            public string status { get; set; }
            public string info { get; set; }
            public List<VideoItem> data { get; set; }
        }

        public class VideoItem
        {
            public string id { get; set; }
            public string name { get; set; }
            public string img { get; set; }
            public string iqyid { get; set; }
            public string standby_url { get; set; }
            public string file_size { get; set; }
        }

        public void GetVideolist()
        {
            string url = @"http://app-zh.videoapi.example/api.php/v4/get_ott_videolist";

            NameValueCollection data = new NameValueCollection
            {
                {"name", "code"},
                {"age", "80"},
                {"salary", "12.90"}
            };
            WebHeaderCollection webHeaderCollection = new WebHeaderCollection()
            {
                {"token", "YOUR_TOKEN"}
            };
            // The interpolation inserts the literal "62", so s is "id=62", the body that Post
            // sends.
            var s = $"id={"62"}";
            Debug.LogError(s);
            // The headers and the form content type are set in the chain before Post sends s as
            // the body; failures go to DebugBuild.LogError.
            HttpWebRequestHelper<Video>.Instance
                .OnSuccess((result) =>
                {
                    Video video = result;
                    // Like the GET callback, this throws inside the callback if data is empty.
                    DebugBuild.LogError("status:" + video.data[0].name);
                })
                .OnFailure(DebugBuild.LogError)
                .SetHeaders(webHeaderCollection)
                .UseFormDataContentType()
                .Post(url, s);
                
        }

        #endregion
    }
}
