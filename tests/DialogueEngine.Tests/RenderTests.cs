/*
 * Checks what shapes, groups, votes, connectors and textures send to a renderer, by comparing the
 * call strings that RecordingRenderer and RecordingTexture collect with expected lists. Each test
 * builds a small scene, renders it once, and checks the strings in call order, so the order of
 * each list is part of what is tested. Texture sizing, copying and rectangle arithmetic are
 * checked directly, without a renderer.
 */
using DialogueEngine.Objects;
using DialogueEngine.View;
using Xunit;

namespace DialogueEngine.Tests
{
    public class RenderTests
    {
        /// <summary>
        /// A group emits a "rect" and a "box" call for its own frame before its children's calls.
        /// The child's position is relative to the group: 10+5 gives 15 on each axis.
        /// </summary>
        [Fact]
        public void AGroupDrawsItsFrameAndChildrenAtItsOwnPosition()
        {
            Group g = new Group();
            g.SetPosition(10, 10);
            g.SetDimension(50, 50);
            Shape child = new Shape();
            child.SetPosition(5, 5);
            child.SetDimension(10, 10);
            g.AddChild(child);

            RecordingRenderer r = new RecordingRenderer();
            g.Render(r, new Matrix(new Vector(1, 1, 1)));

            Assert.Equal(new[] { "rect 10,10 50x50", "box 10,10 50x50", "rect 15,15 10x10", "box 15,15 10x10" }, r.Calls);
        }

        /// <summary>
        /// The size comes from the second rectangle passed to RenderRegion (30x40), not from the
        /// first (8x8).
        /// </summary>
        [Fact]
        public void ATextureHasNoSizeUntilARegionIsRendered()
        {
            RenderTexture t = new RenderTexture();
            Assert.Equal(0, t.GetWidth());
            Assert.Equal(0, t.GetHeight());
            t.RenderRegion(new Rectangle(0, 0, 8, 8), new Rectangle(1, 2, 30, 40));
            Assert.Equal(30, t.GetWidth());
            Assert.Equal(40, t.GetHeight());

            t.SetColor(1, 0.5f, 0, 0.25f);
            t.Name = "card";
            t.OffSet.Set(3, 4);
            // The copy must carry colour, size and name, but its offset is a separate object:
            // resetting copy.OffSet leaves the original at (3,4).
            RenderTexture copy = t.Copy();
            Assert.Equal(new float[] { 1, 0.5f, 0, 0.25f, 30 }, new[] { copy.R, copy.G, copy.B, copy.A, copy.GetWidth() });
            Assert.Equal("card", copy.Name);
            copy.OffSet.Set(0, 0);
            Assert.Equal(new Position(3, 4), t.OffSet);
        }
        /// <summary>
        /// The vote is drawn through the shape's matrix, so its position (2,3) plus the shape's
        /// (10,10) gives 12,13. The 5x5 size is not set here and comes from the vote itself. The
        /// connector takes a null matrix and draws a line between the two shapes' positions.
        /// </summary>
        [Fact]
        public void ShapesVotesAndConnectorsDrawWhereTheirMatricesPlaceThem()
        {
            Shape s = new Shape();
            s.SetPosition(10, 10);
            s.SetDimension(20, 20);
            Shape child = new Shape();
            child.SetPosition(5, 5);
            child.SetDimension(10, 10);
            s.AddChild(child);
            Shape other = new Shape();
            other.SetPosition(50, 60);
            BasicVote v = new BasicVote();
            v.SetPosition(2, 3);
            Connector c = new Connector(s, other);

            RecordingRenderer r = new RecordingRenderer();
            s.Render(r, new Matrix(new Vector(1, 1, 1)));
            v.Render(r, s.MyMatrix);
            c.Render(r, null);

            Assert.Equal(new[] { "rect 10,10 20x20", "box 10,10 20x20", "rect 15,15 10x10", "box 15,15 10x10",
                "rect 12,13 5x5", "box 12,13 5x5", "line 10,10 50,60" }, r.Calls);
        }

        /// <summary>
        /// With a texture attached, the shape draws through the texture and not through the
        /// renderer, so r.Calls stays empty. AddTexture gives the texture its key as Name, and
        /// DeleteTexture disposes it and removes the key.
        /// </summary>
        [Fact]
        public void ATexturedShapeDrawsItsTextureAndTheManagerKeepsTexturesByName()
        {
            SceneManager sm = new SceneManager();
            RecordingTexture t = new RecordingTexture();
            sm.AddTexture(t, "card");
            Shape s = new Shape();
            s.SetPosition(4, 5);
            s.SetDimension(30, 20);
            s.Texture = sm.GetTexture("card");

            RecordingRenderer r = new RecordingRenderer();
            s.Render(r, new Matrix(new Vector(1, 1, 1)));
            sm.DeleteTexture("card");

            Assert.Equal("card", t.Name);
            Assert.Empty(r.Calls);
            Assert.Equal(new[] { "texture 4,5 30x20", "disposed" }, t.Calls);
            Assert.Null(sm.GetTexture("card"));
        }

        /// <summary>
        /// The overload without alignment arguments is expected to record Left and Top alignment.
        /// </summary>
        [Fact]
        public void TheShortPrintBoxAlignsLeftAndTop()
        {
            RecordingRenderer r = new RecordingRenderer();
            r.PrintBox(1, 2, 30, 40, "hi", 0, 0, 0, 255);
            Assert.Equal(new[] { "text hi Left Top" }, r.Calls);
        }

        /// <summary>
        /// Joining (0,0,2,2) with (1,1,3,3) gives the box that covers both, from 0 up to 1+3=4.
        /// Contains includes the far edge at 4 but not 4.1.
        /// </summary>
        [Fact]
        public void RectanglesJoinAndContainTheirEdges()
        {
            Rectangle joined = new Rectangle(0, 0, 2, 2) + new Rectangle(1, 1, 3, 3);
            Assert.Equal(new[] { 0, 0, 4, 4 }, new[] { joined.X, joined.Y, joined.Width, joined.Height });
            Assert.True(joined.Contains(new Position(4, 4)));
            Assert.False(joined.Contains(4.1f, 0));
            // The centre of a 5x5 rectangle at the origin is expected at (2,2), not (2.5,2.5).
            Assert.Equal(new Position(2, 2), new Rectangle(0, 0, 5, 5).Center);
        }
    }
}
