/*
 * Component holding named values of four kinds (float, string, Vector2, Vector3) in four separate
 * lists, each entry labelled by Desc. CurType records which kind the component is meant to hold
 * and the Is* methods test it, but each getter reads its own list whatever CurType says. Every
 * getter returns the first exact Desc match, or on a miss logs an error and returns a fallback for
 * its type.
 */
using System;
using UnityEngine;

namespace UtilityTools
{
    /// <summary>
    /// 组件 - 通用类型
    /// </summary>
    public sealed class NormalObjectInfo : BaseTypeInfo
    {
        /// <summary>
        /// Unity serializes this enum as an integer, so reordering its members changes what already
        /// saved components hold.
        /// </summary>
        public enum CustomBaseType
        {
            Float,
            String,
            Vector2,
            Vector3
        }

        /// <summary>
        /// 规范类型
        /// </summary>
        public CustomBaseType CurType;

        #region 封装信息的内部类

        #region Float信息

        [Serializable]
        public class FloatInformation : BaseInformation
        {
            public float Info;
        }

        #endregion

        #region String信息

        [Serializable]
        public class StringInformation : BaseInformation
        {
            public string Info;
        }

        #endregion

        #region Vector2信息

        [Serializable]
        public class Vector2Information : BaseInformation
        {
            public Vector2 Info;
        }

        #endregion

        #region Vector3信息

        [Serializable]
        public class Vector3Information : BaseInformation
        {
            public Vector3 Info;
        }

        #endregion

        #endregion

        #region 不同类型的信息列表

        /// <summary>
        /// Float信息列表
        /// </summary>
        public System.Collections.Generic.List<FloatInformation> InfosFloat;

        /// <summary>
        /// String信息列表
        /// </summary>
        public System.Collections.Generic.List<StringInformation> InfoString;

        /// <summary>
        /// Vector2信息列表
        /// </summary>
        public System.Collections.Generic.List<Vector2Information> InfoVector2;

        /// <summary>
        /// Vector3信息列表
        /// </summary>
        public System.Collections.Generic.List<Vector3Information> InfoVector3;

        #endregion

        #region 获取信息

        /// <summary>
        /// A miss returns -1, so a stored -1 and a missing desc look the same to the caller.
        /// </summary>
        public float GetFloatByDesc(string desc)
        {
            // desc is compared with ==, so case and whitespace must match exactly, and lookup time
            // grows with the list length.
            for (int i = 0; i < InfosFloat.Count; i++)
            {
                if (desc == InfosFloat[i].Desc)
                {
                    return InfosFloat[i].Info;
                }
            }

            DebugBuild.LogError("没有找到" + desc + "对应的floatInfo");
            return -1;
        }


        /// <summary>
        /// A miss returns null, whereas StringInfo returns an empty string on a miss.
        /// </summary>
        public string GetStringByDesc(string desc)
        {
            for (int i = 0; i < InfoString.Count; i++)
            {
                if (desc == InfoString[i].Desc)
                {
                    return InfoString[i].Info;
                }
            }

            DebugBuild.LogError("没有找到" + desc + "对应的stringInfo");
            return null;
        }

        /// <summary>
        /// A miss returns (0, 0), the same as a stored zero vector.
        /// </summary>
        public Vector2 GetVector2ByDesc(string desc)
        {
            for (int i = 0; i < InfoVector2.Count; i++)
            {
                if (desc == InfoVector2[i].Desc)
                {
                    return InfoVector2[i].Info;
                }
            }

            DebugBuild.LogError("没有找到" + desc + "对应的vector2Info");
            return default(Vector2);
        }

        /// <summary>
        /// A miss returns (0, 0, 0), the same as a stored zero vector.
        /// </summary>
        public Vector3 GetVector3ByDesc(string desc)
        {
            for (int i = 0; i < InfoVector3.Count; i++)
            {
                if (desc == InfoVector3[i].Desc)
                {
                    return InfoVector3[i].Info;
                }
            }

            DebugBuild.LogError("没有找到" + desc + "对应的vector3Info");
            return default(Vector3);
        }

        #endregion

        #region 判断类型

        /// <summary>
        /// Each Is* method compares CurType with one member, so exactly one of the four is true for
        /// any declared value.
        /// </summary>
        public bool IsFloat()
        {
            return CurType == CustomBaseType.Float;
        }

        public bool IsString()
        {
            return CurType == CustomBaseType.String;
        }

        public bool IsVector2()
        {
            return CurType == CustomBaseType.Vector2;
        }

        public bool IsVector3()
        {
            return CurType == CustomBaseType.Vector3;
        }

        #endregion
    }
}
