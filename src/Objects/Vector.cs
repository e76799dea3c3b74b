namespace DialogueEngine.Objects
{
    /// <summary>
    /// A direction or scale along X, Y and Z.
    /// </summary>
    public class Vector
    {
        private float x;
        private float y;
        private float z;

        public Vector(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float X
        {
            get { return x; }
        }

        public float Y
        {
            get { return y; }
        }

        public float Z
        {
            get { return z; }
        }
    }
}
