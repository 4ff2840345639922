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
        public static ImageInfo.Information GetMaterialInformation(this ImageInfo imageInfo, string desc)
        {
            // The first matching entry, or null.
            return imageInfo._list.Find(n => n.desc == desc);
        }

        /// <summary>
        /// 切换到目标ImageInfo
        /// </summary>
        /// <param name="imageInfo">ImageInfo</param>
        /// <param name="desc">描述信息</param>
        public static void SetCameraInfo(this ImageInfo imageInfo, string desc)
        {
            // Despite the name, this switches the ImageInfo by desc.
            imageInfo.Set(desc);
        }
        /// <summary>
        /// 切换到目标ImageInfo
        /// </summary>
        /// <param name="imageInfo"></param>
        /// <param name="information"></param>
        public static void SetCameraInfo(this ImageInfo imageInfo, ImageInfo.Information information)
        {
            // Despite the name, this applies the given information to the ImageInfo.
            imageInfo.Set(information);
        }
    }
}
