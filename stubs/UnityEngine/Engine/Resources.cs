// Stands in for the Unity engine: UnityEngine.Resources. A file under EngineHost.ResourcesPath becomes a
// TextAsset; the art that is not written gives blank placeholders (prefabs, sounds, textures), and
// null in the EngineHost.ListedOnly folders for a prefab the Player's table does not name.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path)
        {
            return Load(path, null);
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path + "|" + (systemTypeInstance == null ? "" : systemTypeInstance.Name);
            Object found;
            if (EngineHost.loaded.TryGetValue(key, out found) && found != null) return found;
            found = LoadNew(path, systemTypeInstance);
            if (found != null) EngineHost.loaded[key] = found;
            return found;
        }

        static Object LoadNew(string path, Type type)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            string file = FindFile(path);
            // When no type is asked for, any file found becomes a TextAsset, including an image,
            // which Unity would import as a texture. A texture asked for by type is always the
            // blank placeholder below, even when a file exists.
            if (file != null && (type == null || type == typeof(TextAsset) || type == typeof(Object)))
                return new TextAsset(name, File.ReadAllBytes(file));
            if (type == typeof(TextAsset)) return null;
            if (type == typeof(AudioClip) || (type == null && path.Contains("/Sound/")))
                return AudioClip.Create(name, 0, 1, 44100, false);
            if (type != null && typeof(Texture).IsAssignableFrom(type) || (type == null && path.Contains("/GUI/")))
            {
                Texture2D t = new Texture2D(1, 1);
                t.name = name;
                return t;
            }
            if (EngineHost.ListedOnly.Contains(path.Substring(0, path.Length - name.Length)) && !EngineHost.PrefabScripts.ContainsKey(name))
                return null;
            return EngineHost.Placeholder(name);
        }

        static string FindFile(string path)
        {
            string dir = Path.Combine(EngineHost.ResourcesPath, Path.GetDirectoryName(path) ?? "");
            string name = Path.GetFileName(path);
            if (!Directory.Exists(dir)) return null;
            foreach (string f in Directory.GetFiles(dir, name + ".*"))
                if (Path.GetFileNameWithoutExtension(f) == name && !f.EndsWith(".meta")) return f;
            return null;
        }
    }
}
