// Stand-in for the Unity engine (see README): the editor call that wires a persistent listener,
// as the inspector does (the host uses it to set up its scenes), and the asset database calls
// that the board editor saves puzzles with.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEditor.Events
{
    public static class UnityEventTools
    {
        public static void AddPersistentListener<T0>(UnityEvent<T0> unityEvent, UnityAction<T0> call) => unityEvent.persistent.Add(call);
    }
}

namespace UnityEditor
{
    public static class AssetDatabase
    {
        internal static readonly HashSet<Object> dirty = new HashSet<Object>();

        /// <summary>Writes a new asset at PATH; one under Assets/Resources/ is then loaded from there.</summary>
        public static void CreateAsset(Object asset, string path)
        {
            const string resources = "Assets/Resources/";
            asset.name = Path.GetFileNameWithoutExtension(path);
            AssetFile.Save(asset, path);
            if (path.StartsWith(resources)) Resources.Register(Path.ChangeExtension(path.Substring(resources.Length), null), asset);
        }

        /// <summary>Writes each asset marked dirty to its file again.</summary>
        public static void SaveAssets()
        {
            foreach (var asset in dirty)
            {
                if (AssetFile.files.TryGetValue(asset, out var file)) AssetFile.Save(asset, file);
            }
            dirty.Clear();
        }
    }

    public static class EditorUtility
    {
        public static void SetDirty(Object target) => AssetDatabase.dirty.Add(target);
    }
}
