using DialogueEngine.Objects;
using DialogueEngine.View;
using Xunit;

namespace DialogueEngine.Tests
{
    public class RenderTests
    {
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

        [Fact]
        public void ATextureHasNoSizeUntilARegionIsRendered()
        {
            RenderTexture t = new RenderTexture();
            Assert.Equal(0, t.GetWidth());
            Assert.Equal(0, t.GetHeight());
            t.RenderRegion(new Rectangle(0, 0, 8, 8), new Rectangle(1, 2, 30, 40));
            Assert.Equal(30, t.GetWidth());
            Assert.Equal(40, t.GetHeight());
        }
    }
}
