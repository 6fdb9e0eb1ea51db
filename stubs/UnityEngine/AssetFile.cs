// Stand-in for the Unity engine (see README): reads a ScriptableObject asset kept in Unity's
// text form (YAML), filling the script's public and [SerializeField] fields, as Resources.Load
// does in the player, and writes one in that form, as the editor's AssetDatabase does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using YamlDotNet.Core;
using YamlDotNet.Core.Events;
using YamlDotNet.RepresentationModel;

namespace UnityEngine
{
    static class AssetFile
    {
        /// <summary>The file each asset was read from or written to.</summary>
        internal static readonly Dictionary<Object, string> files = new Dictionary<Object, string>();

        /// <summary>The asset at Assets/Resources/PATH.asset, or null when there is no such file.</summary>
        internal static Object Load(string path, Type type)
        {
            string file = Path.Combine("Assets", "Resources", path + ".asset");
            if (!File.Exists(file)) return null;
            var yaml = new YamlStream();
            using (var reader = File.OpenText(file)) yaml.Load(reader);
            var body = (YamlMappingNode)((YamlMappingNode)yaml.Documents[0].RootNode).Children.Values.First();
            var asset = (Object)Activator.CreateInstance(type, true);
            Fill(asset, body);
            asset.name = path.Substring(path.LastIndexOf('/') + 1);
            files[asset] = file;
            return asset;
        }

        /// <summary>Writes the asset to FILE as Unity keeps a ScriptableObject: its name, then its fields.</summary>
        internal static void Save(Object asset, string file)
        {
            using (var writer = new StreamWriter(file, false, new UTF8Encoding(false)))
            {
                writer.Write("%YAML 1.1\n%TAG !u! tag:unity3d.com,2011:\n--- !u!114 &11400000\n");
                var emitter = new Emitter(writer);
                emitter.Emit(new StreamStart());
                emitter.Emit(new DocumentStart());
                emitter.Emit(new MappingStart());
                emitter.Emit(new Scalar("MonoBehaviour"));
                emitter.Emit(new MappingStart());
                // A file Unity writes also has entries such as m_ObjectHideFlags and m_Script
                // ahead of m_Name, but this stub writes m_Name alone before the fields.
                emitter.Emit(new Scalar("m_Name"));
                emitter.Emit(new Scalar(asset.name));
                foreach (var field in Serialized(asset.GetType()))
                {
                    emitter.Emit(new Scalar(field.Name));
                    Write(emitter, field.GetValue(asset), field.FieldType);
                }
                emitter.Emit(new MappingEnd());
                emitter.Emit(new MappingEnd());
                emitter.Emit(new DocumentEnd(true));
                emitter.Emit(new StreamEnd());
            }
            files[asset] = file;
        }

        /// <summary>The public and [SerializeField] fields, the base class's first.</summary>
        static IEnumerable<FieldInfo> Serialized(Type type) =>
            type == null || type == typeof(Object) || type == typeof(object) ? Enumerable.Empty<FieldInfo>() :
            Serialized(type.BaseType).Concat(type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .Where(field => field.IsPublic || field.IsDefined(typeof(SerializeField), false)));

        static void Fill(object target, YamlMappingNode node)
        {
            // Unlike Unity, Serialized does not leave out readonly fields or public fields marked
            // NonSerialized, so those are read here too.
            foreach (var field in Serialized(target.GetType()))
            {
                if (node.Children.TryGetValue(new YamlScalarNode(field.Name), out var value)) field.SetValue(target, Read(value, field.FieldType));
            }
        }

        /// <summary>Bools as 1/0, lists as block sequences ([] when empty), structs such as vectors in one line.</summary>
        static void Write(IEmitter emitter, object value, Type type)
        {
            if (type == typeof(bool)) emitter.Emit(new Scalar((bool)value ? "1" : "0"));
            else if (type == typeof(string) || type.IsPrimitive) emitter.Emit(new Scalar(Convert.ToString(value, CultureInfo.InvariantCulture) ?? ""));
            else if (typeof(IList).IsAssignableFrom(type))
            {
                var list = (IList)value ?? new object[0];
                emitter.Emit(new SequenceStart(AnchorName.Empty, TagName.Empty, true, list.Count == 0 ? SequenceStyle.Flow : SequenceStyle.Block));
                Type item = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                foreach (var child in list) Write(emitter, child, item);
                emitter.Emit(new SequenceEnd());
            }
            else
            {
                emitter.Emit(new MappingStart(AnchorName.Empty, TagName.Empty, true, type.IsValueType ? MappingStyle.Flow : MappingStyle.Block));
                foreach (var field in Serialized(type))
                {
                    emitter.Emit(new Scalar(field.Name));
                    Write(emitter, field.GetValue(value), field.FieldType);
                }
                emitter.Emit(new MappingEnd());
            }
        }

        static object Read(YamlNode node, Type type)
        {
            if (node is YamlScalarNode scalar)
            {
                string text = scalar.Value ?? "";
                if (type == typeof(string)) return text;
                if (type == typeof(bool)) return text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase);
                return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            }
            if (node is YamlSequenceNode sequence)
            {
                Type item = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(typeof(System.Collections.Generic.List<>).MakeGenericType(item));
                foreach (var child in sequence.Children) list.Add(Read(child, item));
                if (!type.IsArray) return list;
                var array = Array.CreateInstance(item, list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            object value = Activator.CreateInstance(type);
            Fill(value, (YamlMappingNode)node);
            return value;
        }
    }
}
