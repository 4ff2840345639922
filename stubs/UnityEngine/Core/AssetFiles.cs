// Stand-in for Unity's asset loading (Resources; AssetBundle reuses it): assets are plain files under Assets/ at the
// repository root (found upwards from the program folder, or the UNITY_STANDIN_ASSETS variable names the Assets folder).
// File forms (path as Resources.Load takes it, plus an extension):
//   <path>.prefab.json  GameObject tree {"name":..,"active":true,"tag":..,"layer":0,"components":[{"$type":"UnityEngine.UI.Image",
//                       field: value..}],"children":[..]}; a "UnityEngine.Transform"/"UnityEngine.RectTransform" entry sets the
//                       object's own transform (localPosition, localRotation, localScale, anchorMin, anchorMax, pivot, sizeDelta,
//                       anchoredPosition..).
//   <path>.json         {"$type":"Full.Or.Short.TypeName", field: value..}: a ScriptableObject (or other asset) whose serialized
//                       fields are set by name; without "$type", or loaded as TextAsset, it is a TextAsset.
//   <path>.png/.jpg     Texture2D (a Sprite of the whole picture when a Sprite is asked);  <path>.wav  AudioClip;
//   any other file      TextAsset (text and bytes).
// Values: numbers, strings, booleans; enums by name or number; structs (Vector3, Color, Rect..) as {"x":1,"y":2};
// lists/arrays as arrays; nested [Serializable] objects as objects; another asset as {"$asset":"path under Resources"}
// or {"$file":"path with extension, relative to this file's folder"} (for bundles);
// inside a prefab {"$ref":"Child/Path"} for a GameObject ("" = the prefab root) or {"$ref":"Child/Path","$component":"Type"};
// a UnityEvent (e.g. a Button's "onClick") as {"persistentCalls":[{"target":{"$ref":..,"$component":..},"method":"Name"}]}.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;
namespace UnityEngine.StandIn
{
    internal static class AssetFiles
    {
        static string assets;
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        internal static void Clear() => cache.Clear();

        internal static string AssetsDir
        {
            get
            {
                if (assets != null) return assets;
                assets = Environment.GetEnvironmentVariable("UNITY_STANDIN_ASSETS");
                if (string.IsNullOrEmpty(assets))
                    for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                        if (Directory.Exists(Path.Combine(d.FullName, "Assets"))) { assets = Path.Combine(d.FullName, "Assets"); break; }
                return assets ??= Path.GetFullPath("Assets");
            }
        }
        internal static string ResourcesDir => Path.Combine(AssetsDir, "Resources");

        // Resources.Load: the first file <path>.<ext> that gives an object of the type.
        internal static Object LoadResource(string path, Type type)
        {
            var full = Path.Combine(ResourcesDir, path);
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            var files = Directory.GetFiles(dir, Path.GetFileName(full) + ".*");
            Array.Sort(files, StringComparer.Ordinal);
            foreach (var f in files)
            {
                if (f.EndsWith(".meta")) continue;
                var o = Load(f, type);
                if (o != null) return o;
            }
            return null;
        }

        // One asset file as the type asked (Object = its natural type); the same object again on a second load.
        internal static Object Load(string file, Type type)
        {
            type ??= typeof(Object);
            if (!File.Exists(file)) return null;
            var lower = file.ToLowerInvariant();
            string kind = lower.EndsWith(".prefab.json") ? "prefab" : lower.EndsWith(".png") || lower.EndsWith(".jpg") || lower.EndsWith(".jpeg") ? "image"
                : lower.EndsWith(".wav") || lower.EndsWith(".mp3") || lower.EndsWith(".ogg") ? "audio" : lower.EndsWith(".json") ? "json" : "text";
            // Asked as a TextAsset, any file here gives its raw bytes, even a picture or a sound.
            // Unity gives null, because it imports such a file as a texture or an audio clip.
            if (type == typeof(TextAsset)) kind = "text";
            if (kind == "image" && type == typeof(Sprite)) kind = "sprite";
            string key = kind + "|" + Path.GetFullPath(file);
            if (!cache.TryGetValue(key, out var o) || !o)
            {
                o = kind switch
                {
                    "prefab" => Prefab(file),
                    "image" => Image(file),
                    "sprite" => Sprite(file),
                    "audio" => AudioClip.FromBytes(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file)),
                    "json" => Json(file),
                    _ => new TextAsset(File.ReadAllBytes(file)),
                };
                if (o == null) return null;
                // A file "a.b.png" gets the name "a" here, because the name is cut at the first
                // dot. Unity names an asset after its file name without only the last extension,
                // which would be "a.b".
                if (string.IsNullOrEmpty(o.name)) o.name = Path.GetFileName(file).Split('.')[0];
                cache[key] = o;
            }
            if (type.IsInstanceOfType(o)) return o;
            if (o is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }

        static Texture2D Image(string file) { var t = new Texture2D(2, 2); t.LoadImage(File.ReadAllBytes(file)); return t; }
        static Sprite Sprite(string file)
        {
            var t = (Texture2D)Load(file, typeof(Texture2D));
            // Any picture here gives a Sprite of the whole image, with its pivot at the centre. In
            // Unity, loading a texture as a Sprite gives null unless the texture was imported as a
            // sprite, and then its import settings decide the rect and pivot.
            return UnityEngine.Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f));
        }

        static Object Json(string file)
        {
            using var doc = JsonDocument.Parse(File.ReadAllText(file));
            var root = doc.RootElement;
            if (root.ValueKind != JsonValueKind.Object || !root.TryGetProperty("$type", out var tn)) return new TextAsset(File.ReadAllBytes(file));
            var t = FindType(tn.GetString());
            var o = (Object)Cloner.New(t);
            SetFields(o, root, new Ctx { dir = Path.GetDirectoryName(file) });
            if (o is ScriptableObject) { Life.Call(o, "Awake"); Life.Call(o, "OnEnable"); }
            return o;
        }

        // ---- prefabs ----
        static GameObject Prefab(string file)
        {
            using var doc = JsonDocument.Parse(File.ReadAllText(file));
            var made = new List<(object target, JsonElement data)>();
            GameObject root;
            GameObject.buildingAsset = true;
            try { root = Node(doc.RootElement, null, made); }
            finally { GameObject.buildingAsset = false; }
            var ctx = new Ctx { root = root, dir = Path.GetDirectoryName(file) };
            foreach (var (target, data) in made) SetFields(target, data, ctx);
            return root;
        }
        static GameObject Node(JsonElement e, Transform parent, List<(object, JsonElement)> made)
        {
            var go = new GameObject(e.TryGetProperty("name", out var n) ? n.GetString() : "GameObject");
            if (e.TryGetProperty("tag", out var tag)) go.tag = tag.GetString();
            if (e.TryGetProperty("layer", out var layer)) go.layer = layer.GetInt32();
            if (parent != null) go.transform.SetParent(parent, false);
            if (e.TryGetProperty("components", out var cs))
                foreach (var c in cs.EnumerateArray())
                {
                    var t = FindType(c.GetProperty("$type").GetString());
                    var comp = go.GetComponent(t) is Component had && (t == typeof(Transform) || t == typeof(RectTransform)) ? had : go.AddComponent(t);
                    made.Add((comp, c));
                }
            if (e.TryGetProperty("children", out var ch)) foreach (var c in ch.EnumerateArray()) Node(c, go.transform, made);
            if (e.TryGetProperty("active", out var a) && !a.GetBoolean()) go.SetActive(false);
            return go;
        }

        // ---- fields ----
        internal static Type FindType(string name, bool loadRefs = true)
        {
            if (types.TryGetValue(name, out var t)) return t;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies()) if ((t = asm.GetType(name)) != null) break;
            if (t == null)
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] all;
                    try { all = asm.GetTypes(); } catch (ReflectionTypeLoadException ex) { all = ex.Types; }
                    foreach (var x in all) if (x != null && x.Name == name) { t = x; break; }
                    if (t != null) break;
                }
            if (t == null && loadRefs)
            {
                // A type may sit in an assembly the game references but has not loaded yet.
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                    foreach (var r in asm.GetReferencedAssemblies()) try { Assembly.Load(r); } catch (IOException) { }
                return FindType(name, false);
            }
            return types[name] = t ?? throw new TypeLoadException("Asset type not found: " + name);
        }

        class Ctx { public GameObject root; public string dir; }
        static void SetFields(object target, JsonElement data, Ctx prefab)
        {
            var fields = Cloner.SerializedFields(target.GetType());
            foreach (var p in data.EnumerateObject())
            {
                if (p.Name.StartsWith("$")) continue;
                var f = fields.Find(x => x.Name == p.Name);
                if (f != null) { f.SetValue(target, Value(p.Value, f.FieldType, prefab)); continue; }
                var prop = target.GetType().GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                // Unity's serializer fills only serialized fields and silently skips names it does
                // not know. Here a writable property with a matching name is also set, and a name
                // that matches neither a field nor a property logs a warning.
                if (prop != null && prop.CanWrite) prop.SetValue(target, Value(p.Value, prop.PropertyType, prefab));
                else Debug.LogWarning("Asset field not found: " + target.GetType().Name + "." + p.Name);
            }
        }

        static object Value(JsonElement v, Type t, Ctx prefab)
        {
            if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString()) : Enum.ToObject(t, v.GetInt64());
            if (t == typeof(bool)) return v.ValueKind == JsonValueKind.Number ? v.GetInt32() != 0 : v.GetBoolean();
            if (t.IsPrimitive || t == typeof(decimal)) return Convert.ChangeType(v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText(), t, CultureInfo.InvariantCulture);
            if (typeof(Object).IsAssignableFrom(t))
            {
                if (v.TryGetProperty("$asset", out var asset)) return LoadResource(asset.GetString(), t);
                if (v.TryGetProperty("$file", out var rel)) return Load(Path.Combine(prefab.dir, rel.GetString()), t);
                var path = v.GetProperty("$ref").GetString();
                var target = path == "" ? prefab.root.transform : prefab.root.transform.Find(path);
                if (target == null) { Debug.LogWarning("Prefab reference not found: " + path); return null; }
                if (v.TryGetProperty("$component", out var ct)) return target.gameObject.GetComponent(FindType(ct.GetString()));
                return t == typeof(GameObject) || t == typeof(Object) ? target.gameObject : target.gameObject.GetComponent(t);
            }
            if (t.IsArray)
            {
                var et = t.GetElementType();
                var a = Array.CreateInstance(et, v.GetArrayLength());
                int i = 0;
                foreach (var x in v.EnumerateArray()) a.SetValue(Value(x, et, prefab), i++);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (var x in v.EnumerateArray()) l.Add(Value(x, t.GetGenericArguments()[0], prefab));
                return l;
            }
            var o = Cloner.New(t);
            SetFields(o, v, prefab);
            return o;
        }
    }
}
