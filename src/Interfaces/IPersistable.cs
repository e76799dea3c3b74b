using System.Xml;

namespace DialogueEngine.Interfaces
{
    /// <summary>
    /// Interface which Defines a Persistable Class
    /// </summary>
    public interface IPersistable
    {
        /// <summary>
        /// This method should take the child nodes of an xml object which this class has previously saved, and load the nodes into the objects fields
        /// </summary>
        /// <param name="node">Node Containing the Child Nodes of the Class</param>
        /// <param name="scenemanager">The SceneManager calling this function - required for Blocks Resolution</param>
        void FromXml(XmlNode node, SceneManager scenemanager);

        /// <summary>
        /// Gets the class type as a string
        /// </summary>
        string DialogueObjectType { get; }

        /// <summary>
        /// Gets or Sets the class SceneManager for Block Resolution
        /// </summary>
        SceneManager SceneManager { get; set; }

        /// <summary>
        /// Stores the Class into an xml data structure
        /// </summary>
        /// <param name="doc">The XmlDocument that contains the object which will call this function</param>
        /// <returns>XmlNode containing the class data and child XmlNodes</returns>
        XmlNode ToXml(XmlDocument doc);

        /// <summary>
        /// Creates an instance of this very same class and returns it without copy (references are maintained)
        /// </summary>
        /// <returns></returns>
        IPersistable Create();
    }
}
