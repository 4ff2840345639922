// Stand-in for UnityEngine.Resources and TextAsset: assets read from the files under Assets/Resources (see AssetFiles).
using System;
using System.Text;
using UnityEngine.StandIn;
namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) => AssetFiles.LoadResource(path, typeof(Object));
        public static Object Load(string path, Type systemTypeInstance) => AssetFiles.LoadResource(path, systemTypeInstance);
        public static T Load<T>(string path) where T : Object => (T)AssetFiles.LoadResource(path, typeof(T));
        /// <summary>
        /// Nothing is unloaded and the operation is already done; Unity's completes later.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Finish(); return op; }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text => Encoding.UTF8.GetString(data);
        public byte[] bytes => data;
        public override string ToString() => text;
    }
}
