// Stand-in for the iOS keychain bridge (Talmenix.Product.GlobalUniApi): values by key, kept in keychain.json in
// Application.persistentDataPath so they outlast the run as the keychain outlasts the app.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Talmenix.Product
{
    public static class GlobalUniApi
    {
        static string FilePath => Path.Combine(Application.persistentDataPath, "keychain.json");

        static Dictionary<string, string> Read()
        {
            return File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
        }

        public static void KeyChainSet(string key, string value)
        {
            ProductCalls.Record("Global.KeyChainSet", key);
            var values = Read();
            values[key] = value;
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }

        public static string KeyChainGet(string key)
        {
            string value;
            return Read().TryGetValue(key, out value) ? value : null;
        }

        public static void KeyChainDel(string key)
        {
            ProductCalls.Record("Global.KeyChainDel", key);
            var values = Read();
            if (values.Remove(key)) File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }
    }
}
