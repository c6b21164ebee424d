// Stand-in for Unity's Resources: prefabs are JSON files in Resources/ beside the program; art is not shipped.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> sLoaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            string key = typeof(T).FullName + ":" + path;
            Object asset;
            if (!sLoaded.TryGetValue(key, out asset))
            {
                asset = LoadAsset(typeof(T), path);
                sLoaded[key] = asset;
            }
            return asset as T;
        }

        static Object LoadAsset(Type type, string path)
        {
            // Any Sprite path gives a placeholder, even a path with no asset. Unity's
            // Resources.Load returns null for a missing asset.
            if (type == typeof(Sprite))
            {
                // A blank placeholder named after the path.
                Sprite placeholder = new Sprite();
                placeholder.name = path;
                return placeholder;
            }
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file))
            {
                return null;
            }
            return PrefabReader.Read(JObject.Parse(File.ReadAllText(file)), type, Path.GetFileName(path));
        }

        internal static void Clear()
        {
            sLoaded.Clear();
        }
    }
}
