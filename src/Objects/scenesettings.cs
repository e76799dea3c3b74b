/*
 * Keeps named string settings in a hashtable keyed by each setting's key, and round-trips them
 * through XML as a "scenesettings" element with one "setting" child per entry. Both setValue
 * overloads and FromXml go through Set, which replaces any entry with the same key, so a key
 * repeated in the XML keeps the last value read. ToXml writes key and value attributes in
 * hashtable enumeration order, not insertion order.
 */
using DialogueEngine.Interfaces;
using System;
using System.Collections;
using System.Xml;

namespace DialogueEngine.Objects
{
    // A key value pair store that uses a string as the primary key
    public class SceneSettings : IPersistable
    {
        /// <summary>
        /// Maps a key string to its Setting object. Set stores only Setting objects here, which is
        /// why Exists can treat a null lookup as "absent".
        /// </summary>
        private Hashtable mysettings;
        private SceneManager scenemanager;

        public SceneSettings()
        {
            mysettings = new Hashtable();
        }

        public void Set(Setting s)
        {
            // Hashtable.Add throws on a duplicate key, so new keys use Add and existing keys are
            // overwritten through the indexer. Either way the latest Setting wins.
            if (!Exists(s.Key))
            {
                mysettings.Add(s.Key, s);
            }
            else
                mysettings[s.Key] = s;
        }

        public void setValue(string key, int v)
        {
            Setting s = new Setting(key, v.ToString());
            Set(s);
        }

        public void setValue(string key, string v)
        {
            Setting s = new Setting(key, v);
            Set(s);
        }

        public bool Exists(string key)
        {
            // The Hashtable indexer returns null for a missing key instead of throwing. A null
            // key, however, throws ArgumentNullException.
            if (mysettings[key] == null)
                return false;
            else
                return true;
        }

        public Setting Get(string key)
        {
            // Returns null for an unknown key, so callers should check Exists first or test the
            // result.
            return (Setting)mysettings[key];
        }

        public void FromXml(XmlNode node, SceneManager scenemanager)
        {
            // A node with any other name is ignored, and the current settings stay as they are.
            if (node.Name != DialogueObjectType)
                return;

            foreach (XmlNode n in node.ChildNodes)
            {
                if (n.Name == "setting")
                {
                    // Attributes["key"] or Attributes["value"] is null when that attribute is
                    // missing, so reading .Value on it throws NullReferenceException.
                    string key = n.Attributes["key"].Value;
                    string val = n.Attributes["value"].Value;

                    Setting s = new Setting(key, val);

                    Set(s);
                }
            }
        }

        public XmlNode ToXml(XmlDocument doc)
        {
            XmlElement element = doc.CreateElement(DialogueObjectType);
            foreach (string key in mysettings.Keys)
            {
                Setting setting = (Setting)mysettings[key];
                XmlNode settingnode = doc.CreateNode(XmlNodeType.Element, "setting", string.Empty);
                XmlNode att;

                att = doc.CreateNode(XmlNodeType.Attribute, "key", string.Empty);
                att.Value = setting.Key;
                settingnode.Attributes.SetNamedItem(att);

                att = doc.CreateNode(XmlNodeType.Attribute, "value", string.Empty);
                att.Value = setting.Value;
                settingnode.Attributes.SetNamedItem(att);


                element.AppendChild(settingnode);
            }

            return element;
        }

        public SceneManager SceneManager
        {
            get { return scenemanager; }
            set { scenemanager = value; }
        }

        public IPersistable Create()
        {
            return new SceneSettings();
        }

        public string DialogueObjectType
        {
            get { return "scenesettings"; }
        }
    }

    public class Setting
    {
        private string key;
        public string Key
        {
            get { return key; }
        }

        private string val;
        public string Value
        {
            get { return val; }
        }

        public int IntValue
        {
            // int.Parse throws FormatException for text such as "abc". setValue("n", 5) stores
            // "5", so IntValue then returns 5.
            get { return int.Parse(val); }
        }

        public Setting(string key, string v)
        {
            this.key = key;
            this.val = v;
        }
    }
}
