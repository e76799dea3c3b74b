/*
 * Tests the shape tree: adding, walking, filtering, counting and removing children; drawing order,
 * including always-on-top shapes ranked by ZIndex; fitting a parent to its children; cloning; and
 * caret editing of text. Drawing order is read from the first child node along NextNode.
 */
using System.Collections.Generic;
using DialogueEngine.Objects;
using Xunit;

namespace DialogueEngine.Tests
{
    public class ShapeTests
    {
        private static Shape New(string text, float x, float y, float width, float height)
        {
            Shape s = new Shape();
            s.Text = text;
            s.SetPosition(x, y);
            s.SetDimension(width, height);
            return s;
        }

        /// <summary>
        /// The children's texts from the front of the drawing order to the back.
        /// </summary>
        private static List<string> FrontToBack(Shape parent)
        {
            List<string> order = new List<string>();
            for (Shape s = parent.GetFirstChildNode(); s != null; s = s.NextNode)
                order.Add(s.Text);
            return order;
        }

        /// <summary>
        /// ChildCount is recursive: it counts a, b and the grandchild aa. GetChildrenRecursive goes
        /// depth-first, each child followed by its own descendants.
        /// </summary>
        [Fact]
        public void ATreeOfChildrenIsWalkedCountedFittedAndPlaced()
        {
            Shape parent = New("parent", 100, 100, 0, 0);
            Shape a = New("a", 10, 10, 20, 20);
            Group b = new Group();
            b.Text = "b";
            b.SetPosition(40, 0);
            b.SetDimension(10, 50);
            Shape aa = New("aa", 1, 2, 5, 5);
            parent.AddChild(a);
            parent.AddChild(b);
            a.AddChild(aa);

            Assert.Equal(3, parent.ChildCount);
            Assert.Equal(new[] { "a", "aa", "b" }, System.Array.ConvertAll(parent.GetChildrenRecursive(), s => s.Text));
            // Filtering by Type or by type name selects only the Group b.
            Assert.Same(b, Assert.Single(parent.GetChildren(typeof(Group))));
            Assert.Same(b, Assert.Single(parent.GetChildren("Group")));
            Assert.Same(aa, Assert.Single(parent.GetChildrenRecursive("Shape"), s => s.Parent == a));
            // The child added last is at the front until ToFront moves a ahead.
            Assert.Equal(new[] { "b", "a" }, FrontToBack(parent));
            a.ToFront();
            Assert.Equal(new[] { "a", "b" }, FrontToBack(parent));

            // Blow fits the parent to the far edges of its children. Width is b's 40+10 = 50, and
            // height is b's 0+50 = 50. The centre is 100 + 50/2 = 125 on each axis.
            parent.Blow();
            Assert.Equal(50, parent.Dimension.Width);
            Assert.Equal(50, parent.Dimension.Height);
            Assert.Equal(new Position(125, 125), parent.Center);
            // The absolute position adds every ancestor's offset: 100+10+1 and 100+10+2.
            Assert.Equal(new Position(111, 112), aa.AbsPosition);
            Assert.Same(aa, parent.GetShapeById(aa.Id.ToString()));
            Assert.Null(parent.getProperty("colour"));
            parent.setProperty("colour", "red");
            Assert.Equal("red", parent.getProperty("colour"));

            // A clone gets a new id, keeps position and text, has no children, and has its own
            // dimension, so resizing it leaves a at 20.
            Shape copy = (Shape)a.Clone();
            Assert.NotEqual(a.Id, copy.Id);
            Assert.Equal(a.Position, copy.Position);
            Assert.Equal("a", copy.Text);
            Assert.Equal(0, copy.ChildCount);
            copy.SetDimension(1, 1);
            Assert.Equal(20, a.Dimension.Width);

            // Removing a child clears its Parent, and ClearChildren clears the Parent of every
            // remaining child.
            parent.RemoveChild(a);
            Assert.Null(a.Parent);
            Assert.Equal(new[] { "b" }, FrontToBack(parent));
            parent.ClearChildren();
            Assert.Equal(0, parent.ChildCount);
            Assert.Null(b.Parent);
        }

        /// <summary>
        /// Children are added in the order plain1, plain2, low, high. Always-on-top shapes stay
        /// ahead of plain ones, with the higher ZIndex frontmost. low.ToFront cannot pass high (5
        /// &gt; 1), and plain1.ToFront only passes plain2.
        /// </summary>
        [Fact]
        public void AlwaysOnTopShapesStayInFrontOrderedByZIndex()
        {
            Shape parent = new Shape();
            Shape plain1 = New("plain1", 0, 0, 1, 1);
            Shape plain2 = New("plain2", 0, 0, 1, 1);
            Shape low = New("low", 0, 0, 1, 1);
            Shape high = New("high", 0, 0, 1, 1);
            low.AlwaysOnTop = high.AlwaysOnTop = true;
            low.ZIndex = 1;
            high.ZIndex = 5;
            foreach (Shape s in new[] { plain1, plain2, low, high })
                parent.AddChild(s);

            low.ToFront();
            Assert.Equal(new[] { "high", "low", "plain2", "plain1" }, FrontToBack(parent));
            plain1.ToFront();
            Assert.Equal(new[] { "high", "low", "plain1", "plain2" }, FrontToBack(parent));
            // Once low's ZIndex of 9 beats high's 5, ToFront puts it in front.
            low.ZIndex = 9;
            low.ToFront();
            Assert.Equal(new[] { "low", "high", "plain1", "plain2" }, FrontToBack(parent));
        }

        [Fact]
        public void TextIsEditedAtTheEndAndTheCaretStaysWithinIt()
        {
            Shape s = new Shape();
            s.Text = "ab";
            // Setting Text puts the caret at its end. CaretRight stops there, and CaretLeft stops
            // at 0.
            Assert.Equal(2, s.CaretPosition);
            s.CaretRight();
            Assert.Equal(2, s.CaretPosition);
            s.CaretLeft();
            s.CaretLeft();
            s.CaretLeft();
            Assert.Equal(0, s.CaretPosition);

            // The character is appended at the end even though the caret was at 0, giving "abc"
            // rather than "cab", and the caret moves to 3.
            s.AddChar('c');
            Assert.Equal("abc", s.Text);
            Assert.Equal(3, s.CaretPosition);
            // The fourth DeleteChar runs on an empty text and leaves it empty.
            s.DeleteChar();
            s.DeleteChar();
            s.DeleteChar();
            s.DeleteChar();
            Assert.Equal("", s.Text);
        }
    }
}
