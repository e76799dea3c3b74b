using DialogueEngine.Objects;

namespace DialogueEngine.Interfaces
{
    /// <summary>
    /// Interface for Shapes
    /// </summary>
    public interface IShape
    {
        /// <summary>
        /// Gets the Shape Current Position
        /// </summary>
        Position Position { get;}

        /// <summary>
        /// Gets the Shape Previous Position
        /// </summary>
        Position OldPosition { get;}

        /// <summary>
        /// Gets or Sets the Shape Scale
        /// </summary>
        Vector Scale { get; set; }
    }
}
