/*
 * Base for components that supply their own Draw method.
 */
using UnityEngine;

namespace UtilityTools
{
    /// <summary>
    /// 可具像化组件
    /// </summary>
    public abstract class CustomEditorBase : MonoBehaviour
    {
        public abstract void Draw();
    } 
}
