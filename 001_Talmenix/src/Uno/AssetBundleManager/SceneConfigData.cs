/*
 * Describes a scene as a level name plus a list of objects, each with asset name, parent name,
 * position, scale and rotation. Nested Vector3 and Quaternion classes copy Unity's structs into
 * plain float fields and convert back implicitly, so Unity values can be assigned directly.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Talmenix.Uno.AssetBundleManager
{
    public class SceneConfigData
    {

        /// <summary>
        /// Within SceneConfigData this name hides Unity's Vector3, so the engine type is written as
        /// UnityEngine.Vector3.
        /// </summary>
        public class Vector3
        {
            public float x;
            public float y;
            public float z;

            public static implicit operator Vector3(UnityEngine.Vector3 v)
            {
                return new Vector3 { x = v.x, y = v.y, z = v.z };
            }

            public static implicit operator UnityEngine.Vector3(Vector3 v)
            {
                return new UnityEngine.Vector3(v.x, v.y, v.z);
            }
        }

        public class Quaternion
        {
            public float x;
            public float y;
            public float z;
            public float w;

            public static implicit operator Quaternion(UnityEngine.Quaternion q)
            {
                return new Quaternion { x = q.x, y = q.y, z = q.z, w = q.w };
            }

            public static implicit operator UnityEngine.Quaternion(Quaternion q)
            {
                return new UnityEngine.Quaternion(q.x, q.y, q.z, q.w);
            }
        }

        public class SceneObject
        {
            public string AssetName;
            public Vector3 Position;
            public Vector3 Scale;
            public Quaternion Rotation;
            public string ParentName;
        }

        public string LevelName;
        /// <summary>
        /// Starts empty rather than null, so objects can be added right after construction.
        /// </summary>
        public List<SceneObject> SceneObjects = new List<SceneObject>();

        public SceneConfigData()
        {

        }
    }
}
