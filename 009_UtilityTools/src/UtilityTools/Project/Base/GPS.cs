/*
 * A MonoBehaviour holding only a private constant request address for an IP-based location lookup.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace UtilityTools.Project.Base
{
    public class GPS : MonoBehaviour
    {
        private const string _url = "http://api.map.baidu.com/location/ip?ak=YOUR_BAIDU_MAP_AK&coor=bd09ll";
    }
}
