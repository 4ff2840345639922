namespace UtilityTools.Project.Base
{
    /// <summary>
    /// Each constant must match the layer index set in the project's Unity tag and layer settings;
    /// physics and camera masks need them as bit shifts, for example 1 &lt;&lt; 10 for 模型.
    /// </summary>
    public static class GameLayer
    {
        /// <summary>
        /// 默认层级 Projector特效有影响效果
        /// </summary>
        public const int Default = 0;

        /// <summary>
        /// 命中检测
        /// </summary>
        public const int TransparentFX = 1;

        /// <summary>
        /// 这一层的物体反射到水面上
        /// </summary>
        public const int Water = 4;

        /// <summary>
        /// UI相机统一裁剪层
        /// </summary>
        public const int UI = 5;

        /// <summary>
        /// 动态图像等通用UI裁剪层
        /// </summary>
        public const int CommonUI = 8;

        /// <summary>
        /// 动态图像等通用道具裁剪层
        /// </summary>
        public const int 道具 = 9;

        /// <summary>
        /// 所有模型显示的层级
        /// </summary>
        public const int 模型 = 10;

        /// <summary>
        /// 所有特效显示的层级
        /// </summary>
        public const int 特效 = 11;

        /// <summary>
        /// 所有背景显示的层级
        /// </summary>
        public const int 背景 = 12;

        /// <summary>
        /// 类似于海报 感应到了Projector 所有带这个属性的物体都会变渲染
        /// </summary>
        public const int RenderTexture = 13;

        /// <summary>
        /// UI上面的道具层级 用于民宿类的,道具放在冰箱里,唱歌的圆盘,时钟
        /// </summary>
        public const int UI道具 = 17;

        /// <summary>
        /// 角色层级 用来设置角色对象的layer,主要用来检测角色特效
        /// </summary>
        public const int Player = 20;
    }
}
