// Stand-in for the Unity engine's Resources and AssetBundle (UnityEngine), for running the scripts without Unity.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        /// <summary>Prefabs (and their components) from Engine.RegisterPrefab; other assets from the Resources folder's files, art without a file as a blank placeholder.</summary>
        public static Object Load(string path, Type type)
        {
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                GameObject prefab = Engine.Prefab(path);
                if ((object)prefab != null || type == typeof(GameObject)) return prefab;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = Engine.Prefab(path);
                return (object)prefab == null ? null : prefab.GetComponent(type);
            }
            string key = type.FullName + "|" + path;
            Object asset;
            if (Engine.assets.TryGetValue(key, out asset)) return asset;
            asset = Engine.LoadAsset(Engine.FindFile(Folder, path, false), type, Engine.LastSegment(path));
            if ((object)asset != null) Engine.assets[key] = asset;
            return asset;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation { progress = 1f, isDone = true };
        }
    }

    public class AssetBundle : Object
    {
        string path;
        bool isFolder;
        List<Object> loaded = new List<Object>();

        /// <summary>Null when neither a file nor a folder is at the path; a folder's files are its assets.</summary>
        public static AssetBundle LoadFromFile(string path)
        {
            bool folder = Directory.Exists(path);
            if (!folder && !File.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            return new AssetBundle { path = path, isFolder = folder, name = Path.GetFileName(path) };
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return (T)LoadAsset(name, typeof(T));
        }

        public Object LoadAsset(string name, Type type)
        {
            if (type == typeof(GameObject)) return Engine.PrefabByName(name);
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = Engine.PrefabByName(name);
                return (object)prefab == null ? null : prefab.GetComponent(type);
            }
            string file = isFolder ? Engine.FindFile(path, name, true) : null;
            return Keep(Engine.LoadAsset(file, type, Engine.LastSegment(name)));
        }

        /// <summary>A folder bundle: each file as a T named after the file.</summary>
        public T[] LoadAllAssets<T>() where T : Object
        {
            List<T> all = new List<T>();
            if (!isFolder) return all.ToArray();
            string[] files = Directory.GetFiles(path, "*", SearchOption.AllDirectories);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string f in files)
            {
                T asset = Engine.LoadAsset(f, typeof(T), Path.GetFileNameWithoutExtension(f)) as T;
                if ((object)asset != null) all.Add((T)Keep(asset));
            }
            return all.ToArray();
        }

        Object Keep(Object asset)
        {
            if ((object)asset != null) loaded.Add(asset);
            return asset;
        }

        /// <summary>The bundle is gone; with true, so are the assets loaded from it.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
                foreach (Object o in loaded) o.destroyed = true;
            destroyed = true;
        }
    }
}
