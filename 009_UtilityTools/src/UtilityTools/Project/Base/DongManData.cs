/*
 * Plain data holders for two list responses, each with a status, an info text and a list of items:
 * video albums with name, picture, note and tags, and downloadable videos with name, picture,
 * alternate link and size.
 */
using System.Collections.Generic;

namespace UtilityTools.Project.Base
{
    public class VideoAlbumItem
    {
        public string id { get; set; }
        public string name { get; set; }
        public string img { get; set; }
        public string note { get; set; }
        public List<string> tags { get; set; }
    }

    public class VideoAlbumData
    {
        public string status { get; set; }
        public string info { get; set; }
        public List<VideoAlbumItem> data { get; set; }
    }

    /*资源视频列表*/
    public class DownloadVideoItem
    {
        public string id { get; set; }
        public string name { get; set; }
        public string img { get; set; }
        public string iqyid { get; set; }
        public string standby_url { get; set; }
        /// <summary>
        /// The size is kept as text, so any arithmetic on it needs parsing first.
        /// </summary>
        public string file_size { get; set; }
    }

    public class DownloadVideoData
    {
        public string status { get; set; }
        public string info { get; set; }
        public List<DownloadVideoItem> data { get; set; }
    }
}
