using System;
using System.Globalization;
using System.Xml;
using DialogueEngine.Interfaces;

namespace DialogueEngine.Objects
{
    /// <summary>
    /// A point with X, Y and Z. The operators give new positions; the Set methods change this one.
    /// </summary>
    public class Position : IPersistable
    {
        private float x;
        private float y;
        private float z;
        private SceneManager mySceneManager;

        public Position()
        {
        }

        public Position(float x, float y)
        {
            Set(x, y, 0);
        }

        public Position(float x, float y, float z)
        {
            Set(x, y, z);
        }

        public Position(Position otherposition)
        {
            Set(otherposition);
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

        public void SetX(float x)
        {
            this.x = x;
        }

        public void SetY(float y)
        {
            this.y = y;
        }

        public void SetZ(float z)
        {
            this.z = z;
        }

        /// <summary>
        /// Sets X and Y and leaves Z as it is.
        /// </summary>
        public void Set(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public void Set(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public void Set(Position p)
        {
            Set(p.x, p.y, p.z);
        }

        public static Position operator +(Position p1, Position p2)
        {
            return new Position(p1.x + p2.x, p1.y + p2.y, p1.z + p2.z);
        }

        public static Position operator -(Position p1, Position p2)
        {
            return new Position(p1.x - p2.x, p1.y - p2.y, p1.z - p2.z);
        }

        public static Position operator *(Position p, float f)
        {
            return new Position(p.x * f, p.y * f, p.z * f);
        }

        /// <summary>
        /// Positions are equal when X, Y and Z are; two nulls are equal, a null and a position are not.
        /// </summary>
        public static bool operator ==(Position p1, Position p2)
        {
            if (ReferenceEquals(p1, null) || ReferenceEquals(p2, null))
                return ReferenceEquals(p1, p2);
            return p1.x == p2.x && p1.y == p2.y && p1.z == p2.z;
        }

        public static bool operator !=(Position p1, Position p2)
        {
            return !(p1 == p2);
        }

        public override bool Equals(object obj)
        {
            return obj is Position && this == (Position)obj;
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ (y.GetHashCode() * 31) ^ (z.GetHashCode() * 961);
        }

        /// <summary>
        /// The straight-line distance to another position.
        /// </summary>
        public double DistanceTo(Position p)
        {
            double dx = p.x - x;
            double dy = p.y - y;
            double dz = p.z - z;
            return Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        /// <summary>
        /// Returns this point transformed by the matrix.
        /// </summary>
        public Position Multiplied(Matrix m)
        {
            return new Position(
                (float)(x * m[0, 0] + y * m[1, 0] + z * m[2, 0] + m[3, 0]),
                (float)(x * m[0, 1] + y * m[1, 1] + z * m[2, 1] + m[3, 1]),
                (float)(x * m[0, 2] + y * m[1, 2] + z * m[2, 2] + m[3, 2]));
        }

        /// <summary>
        /// Rotates this point about the Z axis by the angle in radians, the other way round from
        /// the rotation Matrix.Update puts in a shape's matrix, so a point on the screen is brought
        /// back into the shape's own frame.
        /// </summary>
        public void Rotate(double angle)
        {
            double cos = Math.Cos(angle);
            double sin = Math.Sin(angle);
            Set((float)(x * cos + y * sin), (float)(-x * sin + y * cos));
        }

        public XmlNode ToXml(XmlDocument doc)
        {
            XmlElement node = doc.CreateElement("", this.DialogueObjectType, "");
            node.SetAttribute("x", x.ToString(CultureInfo.InvariantCulture));
            node.SetAttribute("y", y.ToString(CultureInfo.InvariantCulture));
            node.SetAttribute("z", z.ToString(CultureInfo.InvariantCulture));
            return node;
        }

        /// <summary>
        /// All three attributes must be present numbers, as with Dimension.
        /// </summary>
        public void FromXml(XmlNode node, SceneManager scenemanager)
        {
            x = float.Parse(node.Attributes["x"].Value, CultureInfo.InvariantCulture);
            y = float.Parse(node.Attributes["y"].Value, CultureInfo.InvariantCulture);
            z = float.Parse(node.Attributes["z"].Value, CultureInfo.InvariantCulture);
        }

        public SceneManager SceneManager
        {
            get { return mySceneManager; }
            set { mySceneManager = value; }
        }

        public IPersistable Create()
        {
            return new Position();
        }

        public string DialogueObjectType
        {
            get { return "position"; }
        }
    }
}
