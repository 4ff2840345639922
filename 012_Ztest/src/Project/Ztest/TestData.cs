/*
 * Empty component that TestManager attaches to its persistent test object.
 */
using UnityEngine;

namespace Project.Ztest
{
    public class TestData : MonoBehaviour
    {
        
    }
}
