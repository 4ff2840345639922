using UnityEngine;
using UtilityTools;

namespace Project.Ztest
{
    /// <summary>
    /// 游戏功能测试
    /// </summary>
    public class TestGame : MonoBehaviour
    {
        
    }
}
