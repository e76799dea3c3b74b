/*
 * Integer axis-aligned rectangle with an origin and a size. The + operator forms the bounding box
 * of two rectangles, and Contains tests points with both edges inclusive.
 */
using DialogueEngine.Objects;
using System;

namespace DialogueEngine.View
{
    public class Rectangle
    {
        private int x;
        private int y;
        private int width, height;

        /// <summary>
        /// Returns the smallest box that covers both rectangles, including any gap between them.
        /// For example, (0,0,10,10) + (5,5,10,10): minx is 0, width is max(10,15) - 0 = 15, giving
        /// (0,0,15,15).
        /// </summary>
        public static Rectangle operator +(Rectangle r1, Rectangle r2)
        {
            int minx = Math.Min(r1.X, r2.X);
            int miny = Math.Min(r1.Y, r2.Y);

            int maxwidth = Math.Max(r1.X + r1.Width, r2.X + r2.Width) - minx;
            int maxheight = Math.Max(r1.Y + r1.height, r2.Y + r2.Height) - miny;

            return new Rectangle(minx, miny, maxwidth, maxheight);
        }

        public Rectangle() { x = 0; y = 0; width = 0; height = 0; }

        public Rectangle(Objects.Position p, Objects.Dimension d)
        {
            // The float-to-int casts truncate toward zero, so 2.7 becomes 2 and -2.7 becomes -2.
            this.x = (int)p.X;
            this.y = (int)p.Y;
            this.Width = (int)d.Width;
            this.Height = (int)d.Height;
        }

        public Rectangle(int x, int y, int width, int height) { this.x = x; this.y = y; this.width = width; this.height = height; }

        public bool Contains(DialogueEngine.Objects.Position p)
        {
            return Contains(p.X, p.Y);
        }

        public Position Center
        {
            get
            {
                // Uses integer division, so a width of 5 puts the centre 2 units from X, not 2.5.
                return new Position(X + Width / 2, Y + Height / 2);
            }
        }

        public bool Contains(float x, float y)
        {
            // Both edges are inclusive, so x = 0 with width 10 covers 0 through 10, and a 0x0
            // rectangle still contains its own origin point.
            if (x >= this.x && x <= this.x + width && y >= this.y && y <= this.y + height)
                return true;
            return false;
        }

        public int X
        {
            get { return x; }
            set { x = value; }
        }
        public int Y
        {
            get { return y; }
            set { y = value; }
        }
        public int Width
        {
            get { return width; }
            set { width = value; }
        }
        public int Height
        {
            get { return height; }
            set { height = value; }
        }
    }
}
