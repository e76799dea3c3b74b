using System;
using System.Collections.Generic;
using DialogueEngine.Objects;
using DialogueEngine.Interfaces;

namespace DialogueEngine.Interfaces
{
    /// <summary>
    /// Interface for Connectable Shape
    /// </summary>
    public interface IConnectable
    {
        /// <summary>
        /// Gets a List of Connectors for the Connectable Shape
        /// </summary>
        /// <returns>An Array Containing all Connectors for this Shape</returns>
        Connector[] getConnectors();

        /// <summary>
        /// Adds a Connector to the Connectable Shape
        /// </summary>
        /// <param name="sc">Connector</param>
        void addConnector(Connector sc);

        /// <summary>
        /// Removes a Connector from the Connectable Shape
        /// </summary>
        /// <param name="sc">Connector</param>
        void removeConnector(Connector sc);

        #region Reconnections Code
        /// <summary>
        /// An ID for this Connectable Shape
        /// </summary>
        Guid Id { get; set; }
        #endregion 
    }
}
