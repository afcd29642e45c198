/*
 * Stores opening definitions as named groups of items and moves them to and from disk in XML or
 * protocol-buffer form. Load picks XML when the extension is exactly ".xml" and protobuf-net
 * otherwise. It then walks every group and item to rebuild each item's positions from its USI
 * text, because those positions are not serialized. Save always writes XML and SaveBinary always
 * writes protobuf, whatever the file name. GroupAdd and OpeningGroup.AddItem build data in code
 * and parse each new item at once.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using ProtoBuf;
using System.ComponentModel;

namespace Classify
{
    [ProtoContract]
    [XmlRoot("Opening")]
    public class OpeningData
    {
        [ProtoMember(1)]
        public string Description { get; set; }

        private List<OpeningGroup> groups = new List<OpeningGroup>();

        // 定跡グループ
        [ProtoMember(2)]
        [XmlArrayItem("Group")]
        public List<OpeningGroup> Groups { get { return groups; } }

        public OpeningData()
        {
        }

        public static OpeningData Load(string filename)
        {
            OpeningData data;
            // The comparison is case-sensitive, so ".XML" goes to the protobuf branch.
            if (Path.GetExtension(filename) == ".xml")
            {
                XmlSerializer serializer = new XmlSerializer(typeof(OpeningData));
                using (FileStream s = new FileStream(filename, FileMode.Open, FileAccess.Read))
                {
                    data = (OpeningData)serializer.Deserialize(s);
                }
            }
            else
            {
                using (Stream stream = new FileStream(filename, FileMode.Open, FileAccess.Read))
                {
                    data = Serializer.Deserialize<OpeningData>(stream);
                }
            }
            // Without this pass, items would keep the default positions they were constructed
            // with, and matching would compare against those.
            data.ParseAll();
            return data;
        }

        public void Save(string filename)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(OpeningData));
            using (FileStream stream = new FileStream(filename, FileMode.Create))
            {
                serializer.Serialize(stream, this);
            }
        }

        public void SaveBinary(string filename)
        {
            using (Stream stream = new FileStream(filename, FileMode.Create))
            {
                Serializer.Serialize(stream, this);
            }
        }

        public OpeningGroup GroupAdd(string key, string text="")
        {
            OpeningGroup group = new OpeningGroup(key, text);
            Groups.Add(group);
            return group;
        }

        private void ParseAll()
        {
            foreach (OpeningGroup group in Groups)
            {
                group.ParseAll();
            }
        }
    }

    [ProtoContract]
    public class OpeningGroup
    {
        [ProtoMember(1)]
        public string Key { get; set; }

        /// <summary>
        /// DefaultValue lets both serializers leave Text out when it is empty.
        /// </summary>
        [ProtoMember(2)]
        [DefaultValue("")]
        public string Text { get; set; } = string.Empty;

        [ProtoMember(3)]
        [DefaultValue(OpeningTagType.Normal)]
        public OpeningTagType TagType { get; set; }

        [ProtoMember(4)]
        [XmlArrayItem("Item")]
        public List<OpeningItem> Items { get; } = new List<OpeningItem>();

        public OpeningGroup() { }

        // コンストラクタ
        public OpeningGroup(string key, string text="")
        {
            Key = key; // キー
            // Text is kept only when it differs from the key, so Name falls back to Key. For
            // example, ("A", "A") stores Text "" and Name returns "A".
            if (string.IsNullOrEmpty(text) || key == text)
            {
                Text = string.Empty;
            }
            else
            {
                Text = text;
            }
        }

        [XmlIgnore]
        public string Name {
            get {
                if (!string.IsNullOrEmpty(Text))
                {
                    return Text;
                }
                return Key;
            }
        }

        [XmlIgnore]
        public bool General { get { return TagType == OpeningTagType.General; } }

        public void AddItem(string name, int pri, OpeingItemTurnType turn, string usi, OpeningItemFonction func=OpeningItemFonction.None)
        {
            OpeningItem item = new OpeningItem(name)
            {
                Priority = pri,
                TurnType = turn,
                Usi = usi,
                Function = func,
            };
            // Parsed here because items built in code never pass through Load's ParseAll.
            item.ParseUsi();
            Items.Add(item);
        }

        public void ParseAll()
        {
            foreach (OpeningItem item in Items)
            {
                item.ParseUsi();
            }
        }
    }
}
