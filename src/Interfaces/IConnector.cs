/*
 * Internal contract for a link running from one connectable shape to another.
 */
using DialogueEngine.Objects;

namespace DialogueEngine.Interfaces
{
    internal interface IConnector
    {
        IConnectable Start { get; set; }
        IConnectable End { get; set; }
    }
}
