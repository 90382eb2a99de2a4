// A plain stand-in for the game engine's asset loading (Resources, WWW, AssetBundle), which can't be had here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

    /// <summary>The assets the host registered under a path, and the files under dataPath/Resources/.</summary>
    public static class Resources {
        public static Object Load(string path, Type systemTypeInstance) {
            return Registered(path, systemTypeInstance) ?? AssetFiles.Load(Root, path, systemTypeInstance);
        }

        public static Object[] LoadAll(string path, Type systemTypeInstance) {
            return LoadAll(path, Path.Combine(Root, path), systemTypeInstance);
        }

        internal static Object Registered(string path, Type type) {
            return Host.assets.TryGetValue(path, out Object asset) ? AsType(asset, type) : null;
        }

        /// <summary>The assets registered under path/ and the files in folder, by name.</summary>
        internal static Object[] LoadAll(string path, string folder, Type type) {
            var found = new List<Object>();
            foreach (var pair in Host.assets) {
                if (!pair.Key.StartsWith(path + "/")) continue;
                Object typed = AsType(pair.Value, type);
                if (typed != null) found.Add(typed);
            }
            found.AddRange(AssetFiles.LoadAll(folder, type));
            return found.OrderBy(o => o.name, StringComparer.Ordinal).ToArray();
        }

        /// <summary>Frees nothing.</summary>
        public static void UnloadUnusedAssets() { }

        static string Root { get { return Application.dataPath + "/Resources/"; } }

        static Object AsType(Object asset, Type type) {
            if (asset is GameObject go && type == typeof(Transform)) return go.transform;
            return type.IsInstanceOfType(asset) ? asset : null;
        }
    }

    /// <summary>Reads .txt as TextAsset, .png as Texture2D (its size from the header) and .wav as AudioClip.</summary>
    static class AssetFiles {
        static readonly Dictionary<string, Type> kinds = new Dictionary<string, Type> {
            { ".txt", typeof(TextAsset) }, { ".png", typeof(Texture2D) }, { ".wav", typeof(AudioClip) },
        };

        internal static Object Load(string root, string path, Type type) {
            foreach (var kind in kinds) {
                string file = Path.Combine(root, path + kind.Key);
                if (type.IsAssignableFrom(kind.Value) && File.Exists(file)) return Read(file);
            }
            return null;
        }

        internal static List<Object> LoadAll(string folder, Type type) {
            var found = new List<Object>();
            if (!Directory.Exists(folder)) return found;
            foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories)) {
                if (kinds.TryGetValue(Path.GetExtension(file), out Type kind) && type.IsAssignableFrom(kind)) found.Add(Read(file));
            }
            return found;
        }

        static Object Read(string file) {
            Object asset;
            switch (Path.GetExtension(file)) {
                case ".txt":
                    asset = new TextAsset(File.ReadAllText(file));
                    break;
                case ".png":
                    byte[] head = new byte[24];
                    using (FileStream s = File.OpenRead(file)) s.ReadExactly(head, 0, 24);
                    // Only the width and height are read from the PNG header and no pixels are
                    // loaded, unlike Unity, which loads the whole image.
                    asset = new Texture2D(BigEndian(head, 16), BigEndian(head, 20));
                    break;
                default:
                    // The clip holds no sound data, unlike a clip Unity loads from the file.
                    asset = new AudioClip();
                    break;
            }
            asset.name = Path.GetFileNameWithoutExtension(file);
            return asset;
        }

        static int BigEndian(byte[] b, int at) { return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3]; }
    }

    /// <summary>A folder read as an asset bundle, with the assets the host registered under its file name.</summary>
    public class AssetBundle : Object {
        readonly string folder;

        internal AssetBundle(string folder) {
            this.folder = folder;
            name = Path.GetFileName(folder);
        }

        public Object Load(string name, Type type) { return Resources.Registered(this.name + "/" + name, type) ?? AssetFiles.Load(folder, name, type); }
        public Object[] LoadAll(Type type) { return Resources.LoadAll(name, folder, type); }

        /// <summary>Frees nothing.</summary>
        public void Unload(bool unloadAllLoadedObjects) { }
    }

    /// <summary>Opens a file: URL at once; a folder there is the asset bundle, a missing one sets error.</summary>
    public class WWW {
        public readonly string error;
        public readonly AssetBundle assetBundle;

        public WWW(string url) {
            // A URL that is not file: gets this error here without any request, unlike Unity's
            // WWW, which would fetch it over the network.
            if (!url.StartsWith("file:", StringComparison.OrdinalIgnoreCase)) {
                error = "Cannot connect to destination host";
                return;
            }
            string path = Path.GetFullPath("/" + url.Substring(5).TrimStart('/'));
            if (Directory.Exists(path)) assetBundle = new AssetBundle(path);
            else error = "Couldn't open file " + path;
        }

        /// <summary>
        /// This stub is always done with progress 1 at construction, unlike Unity's WWW, which
        /// loads in the background and reports isDone false until it finishes.
        /// </summary>
        public bool isDone { get { return true; } }
        public float progress { get { return 1; } }
    }
}
