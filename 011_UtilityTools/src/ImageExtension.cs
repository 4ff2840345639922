namespace UtilityTools
{
    public static class ImageExtension
    {
        /// <summary>
        /// 获取对应描述的ImageInfo
        /// </summary>
        /// <param name="imageInfo">ImageInfo</param>
        /// <param name="desc">描述信息</param>
        /// <returns></returns>
        public static ImageInfo.Information GetImageInformation(this ImageInfo imageInfo, string desc)
        {
            // The first matching entry, or null.
            return imageInfo._list.Find(n => n.desc == desc);
        }

        /// <summary>
        /// 切换到目标ImageInfo
        /// </summary>
        /// <param name="imageInfo">ImageInfo</param>
        /// <param name="desc">描述信息</param>
        public static void SetImageInfo(this ImageInfo imageInfo, string desc)
        {
            imageInfo.Set(desc);
        }
        /// <summary>
        /// 切换到目标ImageInfo
        /// </summary>
        /// <param name="imageInfo"></param>
        /// <param name="information"></param>
        public static void SetImageInfo(this ImageInfo imageInfo, ImageInfo.Information information)
        {
            imageInfo.Set(information);
        }
    }
}
