// Stand-in of Unity's Resources (no engine here): Load returns the view (prefab) registered under
// the path, or a data file of the game's data folder as a TextAsset, or null. Register is the
// stand-in's own call, used by the game's view builders (and for other assets, such as shaders).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Func<Object>> builders = new Dictionary<string, Func<Object>>();
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>Not Unity's: registers the builder of the prefab (or other asset) at this path.</summary>
        public static void Register(string path, Func<Object> build)
        {
            builders[path] = build;
            loaded.Remove(path);
        }

        internal static void ClearCache()
        {
            loaded.Clear();
        }

        public static Object Load(string path)
        {
            Object found;
            if (loaded.TryGetValue(path, out found) && found != null)
                return found;
            Func<Object> build;
            if (builders.TryGetValue(path, out build))
                found = Engine.BuildAsset(build);
            else
                found = LoadFile(path);
            if (found != null)
                loaded[path] = found;
            return found;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }

        public static Object Load(string path, Type type)
        {
            Object o = Load(path);
            return o != null && type.IsInstanceOfType(o) ? o : null;
        }

        private static TextAsset LoadFile(string path)
        {
            string dir = Path.Combine(Engine.DataPath, Path.GetDirectoryName(path) ?? string.Empty);
            if (!Directory.Exists(dir))
                return null;
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
            {
                if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(path))
                    return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
            }
            return null;
        }
    }
}
