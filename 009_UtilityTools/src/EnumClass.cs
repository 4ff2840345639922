/*
 * A MonoBehaviour component whose Start and Update methods do nothing.
 */
using UnityEngine;

public class EnumClass : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
