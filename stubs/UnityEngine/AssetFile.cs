// Stand-in for the Unity engine (see README): reads a ScriptableObject asset kept in Unity's
// text form (YAML), filling the script's public and [SerializeField] fields, as Resources.Load
// does in the player.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using YamlDotNet.RepresentationModel;

namespace UnityEngine
{
    static class AssetFile
    {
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
            return asset;
        }

        static void Fill(object target, YamlMappingNode node)
        {
            for (var type = target.GetType(); type != null && type != typeof(Object); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), false)) continue;
                    if (node.Children.TryGetValue(new YamlScalarNode(field.Name), out var value)) field.SetValue(target, Read(value, field.FieldType));
                }
            }
        }

        static object Read(YamlNode node, Type type)
        {
            if (node is YamlScalarNode scalar)
            {
                string text = scalar.Value ?? "";
                if (type == typeof(string)) return text;
                if (type == typeof(bool)) return text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase);
                if (type.IsEnum) return Enum.ToObject(type, int.Parse(text, CultureInfo.InvariantCulture));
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
