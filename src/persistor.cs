/*
 * Stores application strings as attributes on "data" elements under a root element named after the
 * application, in settings.xml inside the given folder. Keys are normalised by removing spaces and
 * lowercasing, so "My Key" and "mykey" are the same entry. Each setValue writes the whole document
 * back to disk; a write error is printed, not thrown. The Enc/Dec variants pass values through an
 * Encryptor on the way in and out, and getIntValue turns a missing or unparsable value into 0.
 */
using System;
using System.Xml;
using System.Collections;
using DialogueEngine.Lib;
using System.IO;

namespace DialogueEngine
{
    public class Persistor
    {
        private string filename;
        public string Filename
        {
            get { return filename; }
            set { filename = value; }
        }

        private string filepath;
        public string Filepath
        {
            get { return filepath; }
            set { filepath = value; }
        }

        public Encryptor Encryptor { get; set; }

        private string applicationname;
        private XmlDocument doc;
        /// <summary>
        /// Maps a normalised key to a boxed bool. Exists fills it, and setValue sets it to true.
        /// </summary>
        private Hashtable existingkeys;
        private XmlNode rootnode;

        public Persistor(string filepath, string applicationname)
        {
            this.applicationname = applicationname;
            filename = "settings.xml";
            this.filepath = filepath;
            existingkeys = new Hashtable();
            doc = new XmlDocument();
            // Keeps the loaded file's whitespace so a later save does not reformat it.
            doc.PreserveWhitespace = true;

            try
            {
                // Only FileNotFoundException is handled. A missing folder
                // (DirectoryNotFoundException) or malformed XML (XmlException) propagates out of
                // the constructor.
                doc.Load(filepath + "/" + filename);
                rootnode = doc.DocumentElement;
            }
            catch (FileNotFoundException)
            {
                XmlNode node = doc.CreateNode(XmlNodeType.XmlDeclaration, "", "");
                doc.AppendChild(node);

                // A new document gets a root named after applicationname. A loaded file's root
                // name is not checked against it.
                rootnode = doc.CreateElement("", this.applicationname, "");
                doc.AppendChild(rootnode);
            }
        }

        /// <summary>
        /// Results, including misses, are cached per key, normalised as setValue does it, and only
        /// setValue updates that cache.
        /// </summary>
        public bool Exists(string aKey)
        {
            aKey = aKey.Replace(" ", "").ToLower();
            if (existingkeys[aKey] != null)
                return (bool)existingkeys[aKey];

            // Hit the node
            if (getValue(aKey) == null)
            {
                existingkeys[aKey] = false;
                return false;
            }

            existingkeys[aKey] = true;
            return true;
        }

        public void setIntValue(string aKey, int aValue)
        {
            setValue(aKey, aValue.ToString());
        }

        public void setValue(string aKey, string aValue)
        {
            aKey = aKey.Replace(" ", "");
            aKey = aKey.ToLower();
            // Remove existing
            XmlNode newNode = getNode(aKey);

            if (newNode == null)
            {
                newNode = doc.CreateNode(XmlNodeType.Element, "data", string.Empty);
            }

            XmlNode attribute = doc.CreateNode(XmlNodeType.Attribute, aKey, string.Empty);
            attribute.Value = aValue;
            newNode.Attributes.SetNamedItem(attribute);

            // AppendChild on a node already in the document moves it, so an updated key's element
            // ends up last instead of being duplicated.
            rootnode.AppendChild(newNode);
            existingkeys[aKey] = true;

            try
            {
                // Every set triggers a full save. On failure the message goes to the console and
                // the in-memory value stays changed, so disk and memory can differ.
                doc.Save(filepath + "/" + filename);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Does not normalise aKey itself, so callers must pass the spaceless lowercase form, as
        /// setValue does.
        /// </summary>
        public XmlNode getNode(string aKey)
        {
            foreach (XmlNode n in rootnode.ChildNodes)
            {
                if (n.Name == "data")
                {
                    // The first "data" element that carries the attribute wins.
                    XmlAttribute attribute = n.Attributes[aKey];
                    if (attribute != null)
                    {
                        return n;
                    }
                }
            }

            // Do not have the attribute registered
            return null;
        }

        public string getValue(string aKey)
        {
            aKey = aKey.Replace(" ", "");
            aKey = aKey.ToLower();
            foreach (XmlNode n in rootnode.ChildNodes)
            {
                if (n.Name == "data")
                {
                    XmlAttribute attribute = n.Attributes[aKey];
                    if (attribute != null)
                    {
                        return attribute.Value;
                    }
                }
            }

            // Do not have the attribute registered
            return null;
        }

        public string GetDecValue(string aKey)
        {
            if (Encryptor == null)
                throw new Exception("No Encryptor defined");

            // Throws a plain Exception when no Encryptor is set, instead of reading the raw value.
            return GetDecValue(aKey, Encryptor);
        }

        public void SetEncValue(string aKey, string aValue)
        {
            if (Encryptor == null)
                throw new Exception("No Encryptor defined");

            SetEncValue(aKey, aValue, Encryptor);
        }

        public string GetDecValue(string aKey, Encryptor encryptor)
        {
            // Reads through getValue, so the same key normalisation applies before decrypting.
            string retString = getValue(aKey);
            return encryptor.Dec(retString);
        }

        public void SetEncValue(string aKey, string aValue, Encryptor encryptor)
        {
            // The encrypted text is what setValue stores and saves to disk.
            string setString = encryptor.Enc(aValue);
            setValue(aKey, setString);
        }

        public int getIntValue(string aKey)
        {
            string retStr = getValue(aKey);

            if (retStr == null)
            {
                return 0;
            }
            else
            {
                try
                {
                    // "42" gives 42, while "4.2" or "abc" fall to the catch and give 0. A stored
                    // "0" and a missing key therefore look the same.
                    return int.Parse(retStr);
                }
                catch
                {
                    return 0;
                }
            }
        }
    }
}
