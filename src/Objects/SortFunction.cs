/*
 * Base for the sort strategies: callers set Shapes, PositionArea and DimensionArea, and then Sort
 * returns one target position per shape, computed by a subclass.
 */
using DialogueEngine.Objects;

namespace DialogueEngine.Objects
{
    public class SortFunction
    {
        public SortFunction()
        {
        }

        private Shape parentShape;
        private Shape[] moveables;
        private Position position;
        private Dimension dimension;

        public Shape[] Shapes
        {
            get { return moveables; }
            set { moveables = value; }
        }

        public Shape ParentShape
        {
            get { return parentShape; }
            set { parentShape = value; }
        }

        public Position PositionArea
        {
            get { return position; }
            set { position = value; }
        }

        public Dimension DimensionArea
        {
            get { return dimension; }
            set { dimension = value; }
        }

        public virtual Position[] Sort()
        {
            // The base Sort returns a one-element array whatever the number of shapes, so its
            // length does not follow Shapes.
            return new Position[1];
        }
    }
}
