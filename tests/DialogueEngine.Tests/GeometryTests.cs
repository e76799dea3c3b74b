/*
 * Checks a shape's matrix and InArea against a hand-worked transform of scale, rotation and
 * translation, and checks that the inverse undoes it.
 */
using System;
using DialogueEngine.Objects;
using Xunit;

namespace DialogueEngine.Tests
{
    public class GeometryTests
    {
        [Fact]
        public void InAreaHitsWhereTheMatrixPlacesAMovedScaledRotatedShape()
        {
            Shape s = new Shape();
            s.SetPosition(10, 20);
            s.SetDimension(40, 30);
            s.Scale = new Vector(2, 3, 1);
            s.Rotation = 0.5;

            // In the row form p * M, (40,30) is scaled to (80,90), rotated by 0.5 radians and
            // moved by the (10,20) offset, which the expected values spell out.
            Position corner = new Position(40, 30).Multiplied(s.MyMatrix);
            Assert.Equal(10 + 80 * Math.Cos(0.5) - 90 * Math.Sin(0.5), corner.X, 3);
            Assert.Equal(20 + 80 * Math.Sin(0.5) + 90 * Math.Cos(0.5), corner.Y, 3);

            // Points half a unit inside or outside the 40x30 box in the shape's frame, placed by
            // the matrix, test each edge.
            Assert.True(s.InArea(new Position(0.5f, 0.5f).Multiplied(s.MyMatrix)));
            Assert.True(s.InArea(new Position(39.5f, 29.5f).Multiplied(s.MyMatrix)));
            Assert.False(s.InArea(new Position(40.5f, 15).Multiplied(s.MyMatrix)));
            Assert.False(s.InArea(new Position(20, -0.5f).Multiplied(s.MyMatrix)));
            // The inverse brings a placed point back to where it started.
            Position back = corner.Multiplied(s.MyMatrix.Inversed());
            Assert.Equal(40, back.X, 3);
            Assert.Equal(30, back.Y, 3);
        }
    }
}
