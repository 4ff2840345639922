/*
 * Base for desc-keyed lookup components; both the component and each nested entry carry a Desc.
 */
using UnityEngine;

namespace UtilityTools
{
    /// <summary>
    /// 组件 - 信息基类
    /// </summary>
    public abstract class BaseTypeInfo : MonoBehaviour
    {
        public string Desc;

        public abstract class BaseInformation
        {
            public string Desc;
        }
    }
}
