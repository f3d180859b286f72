// Stand-in for Unity's assets: Resources, TextAsset, AssetBundle, RenderTexture (the
// engine is not part of this project). Resources.Load reads the texts the project ships under
// folders named Resources in its sources, as Unity does; art the project does not hold (a prefab,
// sprite, clip, material, texture...) is a blank placeholder named for what was asked.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; }
    }

    public sealed class RenderTexture : Texture { }

    public static class Resources
    {
        static readonly string[] textExtensions = { ".txt", ".json", ".bytes", ".xml", ".csv", ".html", ".htm", ".yaml", ".fnt" };
        static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();
        static string root;

        /// <summary>
        /// The folder whose Resources folders are read: unless set, the src/ folder found by looking
        /// upward, from the working directory and then from the program's, for src/Game.csproj.
        /// </summary>
        public static string Root
        {
            get { return root ?? (root = FindRoot(Directory.GetCurrentDirectory()) ?? FindRoot(AppContext.BaseDirectory)); }
            set { root = value; loaded.Clear(); }
        }

        static string FindRoot(string start)
        {
            for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                if (File.Exists(Path.Combine(d.FullName, "src", "Game.csproj"))) return Path.Combine(d.FullName, "src");
            return null;
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        static Object Load(string path, Type type)
        {
            if (loaded.TryGetValue((path, type), out Object asset) && asset) return asset;
            string file = type.IsAssignableFrom(typeof(TextAsset)) ? Find(path) : null;
            asset = file != null ? new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } : Blank(type, Path.GetFileName(path));
            loaded[(path, type)] = asset;
            return asset;
        }

        // The first text file at the path (without its extension) in a Resources folder, in path order.
        static string Find(string path)
        {
            if (Root == null || !Directory.Exists(Root)) return null;
            string[] folders = Directory.GetDirectories(Root, "Resources", SearchOption.AllDirectories);
            Array.Sort(folders, StringComparer.Ordinal);
            foreach (string folder in folders)
                foreach (string ext in textExtensions)
                {
                    string file = Path.Combine(folder, path + ext);
                    if (File.Exists(file)) return file;
                }
            return null;
        }

        /// <summary>A blank placeholder of art the project does not hold; none for a missing text or an unknown kind.</summary>
        internal static Object Blank(Type type, string name)
        {
            if (type == typeof(GameObject)) return GameObject.Placeholder(name);
            if (typeof(Component).IsAssignableFrom(type)) return GameObject.Placeholder(name).GetComponent(type);
            if (type == typeof(Object) || type == typeof(TextAsset) || type.IsAbstract) return null;
            Object asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }
    }

    /// <summary>Bundles hold nothing real here: every asset loaded from one is a blank placeholder named for the asset.</summary>
    public sealed class AssetBundle : Object
    {
        readonly Dictionary<(string, Type), Object> assets = new Dictionary<(string, Type), Object>();

        public static AssetBundle LoadFromFile(string path) { return new AssetBundle { name = Path.GetFileName(path) }; }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            return NextFrame(new AssetBundleCreateRequest { assetBundle = LoadFromFile(path) });
        }

        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }

        /// <summary>The same asset for the same name and kind; one of no known kind is a prefab.</summary>
        public Object LoadAsset(string name, Type type)
        {
            if (type == typeof(Object)) type = typeof(GameObject);
            if (!assets.TryGetValue((name, type), out Object asset) || !asset)
                assets[(name, type)] = asset = Resources.Blank(type, Path.GetFileNameWithoutExtension(name));
            return asset;
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return LoadAssetAsync(name, typeof(T)); }
        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            return NextFrame(new AssetBundleRequest { asset = LoadAsset(name, type) });
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
                foreach (Object asset in assets.Values) DestroyNow(asset);
            assets.Clear();
            DestroyNow(this);
        }

        static T NextFrame<T>(T operation) where T : AsyncOperation
        {
            EngineLoop.Schedule(Time.time, operation.Complete);
            return operation;
        }
    }

    public sealed class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    public sealed class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }
}
