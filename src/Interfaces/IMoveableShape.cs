using System;
using DialogueEngine.Objects;

namespace DialogueEngine.Interfaces
{
    /// <summary>
    /// Defines an Interface Implementing a Moveable Shape
    /// </summary>
    public interface IMoveableShape : IShape
    {
        /// <summary>
        /// Gets or Sets the Destination of this Shape
        /// </summary>
        Position Destination { get; set; }

        /// <summary>
        /// Gets or Sets the Speed of this Shape
        /// </summary>
        float Speed { get; set; }

        /// <summary>
        /// Gets or Sets a Global Unique Identifier for this MoveableShape
        /// </summary>
        Guid Id { get; set; }

        /// <summary>
        /// Call this function to compute the IMoveableShape new Position
        /// </summary>
        void Move();
    }
}
