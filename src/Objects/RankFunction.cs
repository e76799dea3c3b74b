namespace DialogueEngine.Objects
{
    /// <summary>
    /// The base class for rankings. Shape.Rank hands it the children to rank in Shapes and calls
    /// Rank; a caller derives from it to rank them its own way.
    /// </summary>
    public abstract class RankFunction
    {
        private Shape[] shapes;

        public Shape[] Shapes
        {
            get { return shapes; }
            set { shapes = value; }
        }

        public abstract void Rank();
    }
}
