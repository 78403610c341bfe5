// Stand-in for spine-csharp's Json parser, Atlas and the JSON and binary skeleton readers. The JSON reader
// takes Spine's layout (skeleton, bones, slots, skins, animations) with each animation's "duration" given
// directly, as the scenes built in code hold their skeletons as such text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Spine
{
    public static class Json
    {
        /// <summary>Parses JSON into Dictionary&lt;string, object&gt;, List&lt;object&gt;, string, float, bool or null.</summary>
        public static object Deserialize(TextReader text)
        {
            using (var document = JsonDocument.Parse(text.ReadToEnd()))
            {
                return Convert(document.RootElement);
            }
        }

        private static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var map = new Dictionary<string, object>();
                    foreach (var p in e.EnumerateObject())
                    {
                        map[p.Name] = Convert(p.Value);
                    }
                    return map;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (var item in e.EnumerateArray())
                    {
                        list.Add(Convert(item));
                    }
                    return list;
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    return e.GetSingle();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }

    public class Atlas
    {
        public Atlas(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public class SkeletonJson
    {
        /// <summary>
        /// The atlases are ignored and Scale is never read, unlike spine-csharp, whose reader
        /// resolves attachments through the atlases and multiplies positions and lengths by Scale.
        /// </summary>
        public SkeletonJson(params Atlas[] atlasArray)
        {
        }

        public float Scale { get; set; } = 1;

        public SkeletonData ReadSkeletonData(TextReader reader)
        {
            var root = (Dictionary<string, object>)Json.Deserialize(reader);
            var data = new SkeletonData();
            if (root.TryGetValue("skeleton", out var skeleton) && skeleton is Dictionary<string, object> sk && sk.TryGetValue("name", out var n))
            {
                data.name = (string)n;
            }
            foreach (Dictionary<string, object> b in List(root, "bones"))
            {
                data.Bones.Add(new BoneData { name = (string)b["name"], scaleX = Float(b, "scaleX", 1), scaleY = Float(b, "scaleY", 1) });
            }
            foreach (Dictionary<string, object> s in List(root, "slots"))
            {
                data.Slots.Add(new SlotData { name = (string)s["name"], attachmentName = s.TryGetValue("attachment", out var a) ? (string)a : null });
            }
            if (root.TryGetValue("skins", out var skins))
            {
                foreach (var name in ((Dictionary<string, object>)skins).Keys)
                {
                    // Each skin keeps only its name and the attachment entries under it are not
                    // read, unlike spine-csharp, which loads every attachment into the skin.
                    var skin = new Skin(name);
                    data.Skins.Add(skin);
                    if (name == "default")
                    {
                        data.defaultSkin = skin;
                    }
                }
            }
            if (root.TryGetValue("animations", out var animations))
            {
                foreach (var pair in (Dictionary<string, object>)animations)
                {
                    data.Animations.Add(new Animation(pair.Key, Float((Dictionary<string, object>)pair.Value, "duration", 0)));
                }
            }
            // As the runtime's reader, the skin list is trimmed: Skins.Items holds exactly the skins.
            Array.Resize(ref data.Skins.Items, data.Skins.Count);
            return data;
        }

        private static List<object> List(Dictionary<string, object> map, string key)
        {
            return map.TryGetValue(key, out var value) ? (List<object>)value : new List<object>();
        }

        private static float Float(Dictionary<string, object> map, string key, float defaultValue)
        {
            return map.TryGetValue(key, out var value) ? (float)value : defaultValue;
        }
    }

    /// <summary>Reads the binary layout: name, bones (name), slots (name, attachment), skins (name), animations (name, duration).</summary>
    public class SkeletonBinary
    {
        public SkeletonBinary(params Atlas[] atlasArray)
        {
        }

        public float Scale { get; set; } = 1;

        /// <summary>
        /// Reads a layout of its own through BinaryReader, with length-prefixed strings and Int32
        /// counts, not Spine's binary skeleton format, and Scale is never applied.
        /// </summary>
        public SkeletonData ReadSkeletonData(Stream input)
        {
            using (var reader = new BinaryReader(input))
            {
                var data = new SkeletonData { name = reader.ReadString() };
                for (int i = reader.ReadInt32(); i > 0; i--)
                {
                    data.Bones.Add(new BoneData { name = reader.ReadString() });
                }
                for (int i = reader.ReadInt32(); i > 0; i--)
                {
                    var slot = new SlotData { name = reader.ReadString(), attachmentName = reader.ReadString() };
                    if (slot.attachmentName.Length == 0)
                    {
                        slot.attachmentName = null;
                    }
                    data.Slots.Add(slot);
                }
                for (int i = reader.ReadInt32(); i > 0; i--)
                {
                    var skin = new Skin(reader.ReadString());
                    data.Skins.Add(skin);
                    if (skin.name == "default")
                    {
                        data.defaultSkin = skin;
                    }
                }
                for (int i = reader.ReadInt32(); i > 0; i--)
                {
                    data.Animations.Add(new Animation(reader.ReadString(), reader.ReadSingle()));
                }
                Array.Resize(ref data.Skins.Items, data.Skins.Count);
                return data;
            }
        }
    }
}
