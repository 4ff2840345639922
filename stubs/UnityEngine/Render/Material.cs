// Stand-in for UnityEngine's Shader and Material: a shader is a name; a material stores its properties
// (colours, floats, vectors, textures) by property id and gives them back.
using System.Collections.Generic;
namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
            return id;
        }
    }

    public class Material : Object
    {
        static readonly int ColorId = Shader.PropertyToID("_Color"), MainTexId = Shader.PropertyToID("_MainTex");
        readonly Dictionary<int, object> props = new Dictionary<int, object>();
        public Shader shader;

        Material() { name = ""; }
        public Material(Shader shader) : this() { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader; name = source.name;
            foreach (var p in source.props) props[p.Key] = p.Value;
        }

        T Get<T>(int id, T def) => props.TryGetValue(id, out var v) && v is T t ? t : def;

        public Color color { get => GetColor(ColorId); set => SetColor(ColorId, value); }
        public Texture mainTexture { get => GetTexture(MainTexId); set => SetTexture(MainTexId, value); }
        public void SetColor(string name, Color c) => SetColor(Shader.PropertyToID(name), c);
        void SetColor(int id, Color c) => props[id] = c;
        public Color GetColor(string name) => GetColor(Shader.PropertyToID(name));
        /// <summary>
        /// An unset _Color reads as white and any other unset colour as zero; Unity would return
        /// the default that the shader declares for that property.
        /// </summary>
        Color GetColor(int id) => Get(id, id == ColorId ? Color.white : default(Color));
        public void SetFloat(int id, float f) => props[id] = f;
        public float GetFloat(int id) => Get(id, 0f);
        public void SetVector(int id, Vector4 v) => props[id] = v;
        public Vector4 GetVector(int id) => Get(id, default(Vector4));
        public void SetTexture(int id, Texture t) => props[id] = t;
        public Texture GetTexture(int id) => Get<Texture>(id, null);

        // Makes this the material that GL draws with.
        public bool SetPass(int pass) { GL.material = this; return true; }
    }
}
