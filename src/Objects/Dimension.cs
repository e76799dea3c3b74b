/*
 * Holds a width, height and depth and saves them to and from a "dimension" element with one
 * attribute each. The values are floats in memory but whole numbers in XML, so a round trip
 * truncates them.
 */
using System;
using DialogueEngine.Interfaces;
using System.Xml;

namespace DialogueEngine.Objects
{

    public class Dimension : IPersistable
    {
        private float width;
        private float height;
        private float depth;
        /// <summary>
        /// FromXml neither uses its scenemanager argument nor sets this field.
        /// </summary>
        private SceneManager mySceneManager;

        public Dimension(float width, float height, float depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        /// <summary>
        /// Copies the three values from another Dimension; a null argument throws
        /// NullReferenceException.
        /// </summary>
        public Dimension(Dimension otherdimension)
        {
            this.width = otherdimension.width;
            this.height = otherdimension.height;
            this.depth = otherdimension.depth;
        }

        public Dimension()
        {
            width = 0;
            height = 0;
            depth = 0;
        }

        /// <summary>
        /// Depth is 0 for two-dimensional sizes.
        /// </summary>
        public Dimension(float width, float height)
        {
            this.width = width;
            this.height = height;
            this.depth = 0;
        }

        public float Width
        {
            get { return width; }
            set { width = value; }
        }

        public float Height
        {
            get { return height; }
            set { height = value; }
        }

        public float Depth
        {
            get { return depth; }
            set { depth = value; }
        }

        public XmlNode ToXml(XmlDocument doc)
        {
            XmlElement node = doc.CreateElement("", this.DialogueObjectType, "");

            XmlNode attribute = doc.CreateNode(
                    XmlNodeType.Attribute,
                    "width",
                    string.Empty);
            // The cast drops the fraction toward zero, so 12.7 is written as 12 and -2.5 as -2.
            attribute.Value = ((int)width).ToString();
            node.Attributes.SetNamedItem(attribute);
            attribute = doc.CreateNode(
                    XmlNodeType.Attribute,
                    "height",
                    string.Empty);
            attribute.Value = ((int)height).ToString();
            node.Attributes.SetNamedItem(attribute);
            attribute = doc.CreateNode(
                    XmlNodeType.Attribute,
                    "depth",
                    string.Empty);
            attribute.Value = ((int)depth).ToString();
            node.Attributes.SetNamedItem(attribute);

            return node;
        }

        public SceneManager SceneManager
        {
            get { return mySceneManager; }
            set { mySceneManager = value; }
        }

        public void FromXml(XmlNode node, SceneManager scenemanager)
        {
            // All three attributes are required: a missing one makes the indexer return null and
            // the Value access throw, and text that is not a whole number makes int.Parse throw.
            width = int.Parse(node.Attributes["width"].Value);
            height = int.Parse(node.Attributes["height"].Value);
            depth = int.Parse(node.Attributes["depth"].Value);
        }

        public IPersistable Create()
        {
            // Create returns a zero-sized Dimension for FromXml to fill.
            return new Dimension();
        }

        public string DialogueObjectType
        {
            get { return "dimension"; }
        }
    }
}
