using System;

namespace DialogueEngine.Objects
{
    /// <summary>
    /// A 4x4 transform for points written as rows, p' = p * M: the top 3x3 holds scale and
    /// rotation, the bottom row the translation. A.Multiplied(B) is A followed by B.
    /// </summary>
    public class Matrix
    {
        private double[,] m = new double[4, 4];

        public Matrix(Vector scale)
        {
            Update(0, new Position(), scale);
        }

        private Matrix()
        {
        }

        /// <summary>
        /// The element at row and column, for renderers that place their drawing by it.
        /// </summary>
        public double this[int row, int column]
        {
            get { return m[row, column]; }
        }

        /// <summary>
        /// Rebuilds the matrix as scale, then rotation about Z (radians), then translation.
        /// </summary>
        public void Update(double rotation, Position position, Vector scale)
        {
            double cos = Math.Cos(rotation);
            double sin = Math.Sin(rotation);
            Array.Clear(m, 0, m.Length);
            m[0, 0] = scale.X * cos;
            m[0, 1] = scale.X * sin;
            m[1, 0] = -scale.Y * sin;
            m[1, 1] = scale.Y * cos;
            m[2, 2] = scale.Z;
            m[3, 3] = 1;
            Position(position);
        }

        /// <summary>
        /// Sets the translation part only.
        /// </summary>
        public void Position(Position p)
        {
            m[3, 0] = p.X;
            m[3, 1] = p.Y;
            m[3, 2] = p.Z;
        }

        /// <summary>
        /// Returns this transform followed by the other one.
        /// </summary>
        public Matrix Multiplied(Matrix other)
        {
            Matrix r = new Matrix();
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    for (int k = 0; k < 4; k++)
                        r.m[i, j] += m[i, k] * other.m[k, j];
            return r;
        }

        /// <summary>
        /// Returns the inverse transform: the inverse of the top 3x3, and the translation undone.
        /// </summary>
        public Matrix Inversed()
        {
            Matrix r = new Matrix();
            double det = m[0, 0] * (m[1, 1] * m[2, 2] - m[1, 2] * m[2, 1])
                       - m[0, 1] * (m[1, 0] * m[2, 2] - m[1, 2] * m[2, 0])
                       + m[0, 2] * (m[1, 0] * m[2, 1] - m[1, 1] * m[2, 0]);
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                {
                    // The cofactor of element (j, i), with the sign taken care of by the cyclic order.
                    int j1 = (j + 1) % 3, j2 = (j + 2) % 3, i1 = (i + 1) % 3, i2 = (i + 2) % 3;
                    r.m[i, j] = (m[j1, i1] * m[j2, i2] - m[j1, i2] * m[j2, i1]) / det;
                }
            for (int j = 0; j < 3; j++)
                r.m[3, j] = -(m[3, 0] * r.m[0, j] + m[3, 1] * r.m[1, j] + m[3, 2] * r.m[2, j]);
            r.m[3, 3] = 1;
            return r;
        }

        /// <summary>
        /// Returns this transform followed by a translation by v.
        /// </summary>
        public Matrix Translated(Vector v)
        {
            Matrix r = new Matrix();
            r.m = (double[,])m.Clone();
            r.m[3, 0] += v.X;
            r.m[3, 1] += v.Y;
            r.m[3, 2] += v.Z;
            return r;
        }

        /// <summary>
        /// The translation part.
        /// </summary>
        public Vector TranslateVector()
        {
            return new Vector((float)m[3, 0], (float)m[3, 1], (float)m[3, 2]);
        }
    }
}
