/*
 * Converts Unity geometry value types (rectangles, bounds, vectors, quaternions) into JSON strings
 * through BBJson. Each serializer reports the Unity type it handles through TargetType and unboxes
 * the incoming object to that type. It then copies the value's components into an anonymous object
 * and passes that to BBJson.Serialize, so the JSON field names are the anonymous member names. The
 * serializers keep no state besides the stored Type.
 */
using System;
using UnityEngine;

namespace Talmenix.Uno.BBJsonCustomSerializers {
    /// <summary>
    /// Unity Rect序列化器
    /// </summary>
    public class RectSerializer : IBBJsonCustomSerializer {
        public Type TargetType => _targetType;
        private Type _targetType = typeof(Rect);
        public string Serialize(object obj) {
            // Unboxing means a boxed value of any other type throws InvalidCastException and null
            // throws NullReferenceException, so only values of TargetType may reach this method.
            var rect = (Rect)obj;
            // x and y are the rectangle's position corner, not its center. width and height are
            // written as stored, so a Rect built with x=10, width=-4 writes exactly those numbers
            // rather than a normalized 6..10 span.
            return BBJson.Serialize(
                new {
                    x      = rect.x,
                    y      = rect.y,
                    width  = rect.width,
                    height = rect.height,
                }
            );
        }
    }
    
    /// <summary>
    /// Unity RectInt序列化器
    /// </summary>
    public class RectIntSerializer : IBBJsonCustomSerializer {
        public Type TargetType => _targetType;
        private Type _targetType = typeof(RectInt);
        public string Serialize(object obj) {
            var rect = (RectInt)obj;
            // These are the same four fields as the float Rect but as integers; the right edge is
            // x+width, e.g. x=2, width=3 gives an xMax of 5.
            return BBJson.Serialize(
                new {
                    x      = rect.x,
                    y      = rect.y,
                    width  = rect.width,
                    height = rect.height,
                }
            );
        }
    }
    
    /// <summary>
    /// Unity Bounds序列化器
    /// </summary>
    public class BoundsSerializer : IBBJsonCustomSerializer {
        public Type TargetType => _targetType;
        private Type _targetType = typeof(Bounds);
        public string Serialize(object obj) {
            var bounds = (Bounds)obj;
            // Writes center and size, not min and max: center (0,0,0) with size (2,2,2) spans
            // -1..1 on each axis. Both are Vector3 values nested in the anonymous object, so their
            // JSON form comes from however BBJson writes a Vector3.
            return BBJson.Serialize(
                new {
                    center = bounds.center,
                    size   = bounds.size,
                }
            );
        }
    }
    
    /// <summary>
    /// Unity BoundsInt序列化器
    /// </summary>
    public class BoundsIntSerializer : IBBJsonCustomSerializer {
        public Type TargetType => _targetType;
        private Type _targetType = typeof(BoundsInt);
        public string Serialize(object obj) {
            var bounds = (BoundsInt)obj;
            // Unlike Bounds, this records position, which is the minimum corner, plus size; max is
            // position+size, e.g. position (1,1,1) with size (2,2,2) gives max (3,3,3).
            return BBJson.Serialize(
                new {
                    position = bounds.position,
                    size   = bounds.size,
                }
            );
        }
    }
    
    /// <summary>
    /// Unity Quaternion序列化器
    /// </summary>
    public class QuaternionSerializer : IBBJsonCustomSerializer {
        public Type TargetType => _type;
        private Type _type = typeof(Quaternion);
        public string Serialize(object obj) {
            var target = (Quaternion)obj;
            // Writes the raw x, y, z, w quaternion components, not Euler angles; the identity
            // rotation comes out as x=0, y=0, z=0, w=1.
            return BBJson.Serialize(
                new {
                    x = target.x,
                    y = target.y,
                    z = target.z,
                    w = target.w
                }
            );
        }
    }
    
    /// <summary>
    /// Unity Vector3序列化器
    /// </summary>
    public class Vector3Serializer : IBBJsonCustomSerializer {
        public Type TargetType => _targetType;
        private Type _targetType = typeof(Vector3);
        public string Serialize(object obj) {
            var vector3 = (Vector3)obj;
            return BBJson.Serialize(
                new {
                    x = vector3.x,
                    y = vector3.y,
                    z = vector3.z
                }
            );
        }
    }
    
    /// <summary>
    /// Unity Vector3Int序列化器
    /// </summary>
    public class Vector3IntSerializer : IBBJsonCustomSerializer {
        public Type TargetType => _targetType;
        private Type _targetType = typeof(Vector3Int);
        public string Serialize(object obj) {
            var vector3Int = (Vector3Int)obj;
            return BBJson.Serialize(
                new {
                    x = vector3Int.x,
                    y = vector3Int.y,
                    z = vector3Int.z
                }
            );
        }
    }
    
    /// <summary>
    /// Unity Vector2序列化器
    /// </summary>
    public class Vector2Serializer : IBBJsonCustomSerializer {
        public Type TargetType => _targetType;
        private Type _targetType = typeof(Vector2);
        public string Serialize(object obj) {
            var vector2 = (Vector2)obj;
            return BBJson.Serialize(
                new {
                    x = vector2.x,
                    y = vector2.y,
                }
            );
        }
    }
    
    /// <summary>
    /// Unity Vector2Int序列化器
    /// </summary>
    public class Vector2IntSerializer : IBBJsonCustomSerializer {
        public Type TargetType => _targetType;
        private Type _targetType = typeof(Vector2Int);
        public string Serialize(object obj) {
            var vector2Int = (Vector2Int)obj;
            return BBJson.Serialize(
                new {
                    x = vector2Int.x,
                    y = vector2Int.y,
                }
            );
        }
    }
    
    /// <summary>
    /// Unity Vector4序列化器
    /// </summary>
    public class Vector4Serializer : IBBJsonCustomSerializer {
        public Type TargetType => _targetType;
        private Type _targetType = typeof(Vector4);
        public string Serialize(object obj) {
            var vector4 = (Vector4)obj;
            return BBJson.Serialize(
                new {
                    x = vector4.x,
                    y = vector4.y,
                    z = vector4.z,
                    w = vector4.w
                }
            );
        }
    }
    
}
