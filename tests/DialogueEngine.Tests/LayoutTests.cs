using DialogueEngine.Objects;
using Xunit;

namespace DialogueEngine.Tests
{
    public class LayoutTests
    {
        private static Shape Child(Shape parent, float x, float width)
        {
            Shape s = new Shape();
            s.Text = "at " + x;
            s.SetPosition(x, 0);
            s.SetDimension(width, 10);
            parent.AddChild(s);
            return s;
        }

        [Fact]
        public void BasicSortPlacesChildrenNearestFirstInColumns()
        {
            Shape parent = new Shape();
            Shape far = Child(parent, 3, 20);
            Shape near = Child(parent, 1, 10);
            Shape middle = Child(parent, 2, 10);
            BasicSort sort = new BasicSort { PositionArea = new Position(0, 0) };

            Position[] targets = parent.Sort(sort);

            Assert.Equal(new[] { "at 1", "at 2", "at 3" }, System.Array.ConvertAll(sort.Shapes, s => s.Text));
            // Columns of ceil(sqrt(3)) = 2, rows 30 apart; the next column starts 10 past the
            // widest shape, the one that opens it included.
            Assert.Equal(new[] { new Position(0, 30), new Position(0, 60), new Position(30, 30) }, targets);
            Assert.Same(far, parent.GetFirstChildNode());
        }
    }
}
