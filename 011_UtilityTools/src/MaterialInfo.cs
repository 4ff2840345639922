/*
 * Saves and swaps a Renderer's whole material array for each index, using sharedMaterials so no
 * per-object material copies are made. Save and Switch call GetRender first, and GetRender caches
 * the Renderer found on this GameObject.
 */
using System;
using UnityEngine;

namespace UtilityTools
{
    /// <summary>
    /// 用于切换renderer的材质信息
    /// </summary>
    public sealed class MaterialInfo : AbstractInformation<MaterialInfo.Information>
    {
        /// <summary>
        /// 继承InformationBase，描述基本属性和枚举类型
        /// </summary>
        [Serializable]
        public sealed class Information : InformationBase
        {
            public Material[] Materials;
        }
        
        public override void Save(int index)
        {
            this.GetRender();
            _list[index].Materials = _renderer.sharedMaterials;
        }

        public override void Switch(int index)
        {
            this.GetRender();
            // The array length sets how many material slots the renderer has. Because the
            // materials are shared, editing one later changes every renderer that uses it.
            _renderer.sharedMaterials = _list[index].Materials;
        }

        public override void Tween(int index)
        {
            Debug.Log("尝试Tween到" + _list[index].desc + ",如无效果,说明本组件暂不支持");
        }

        public override void CurveMover(int index)
        {
            Debug.Log("尝试CurveMover到" + _list[index].desc + ",如无效果,说明本组件暂不支持");
        }

        private Renderer _renderer;
        public Renderer GetRender()
        {
            if (_renderer == null)
            {
                _renderer = GetComponent<Renderer>();
            }

            return _renderer;
        }
    }
}
