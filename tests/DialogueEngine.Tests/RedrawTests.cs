/*
 * Moves a validated shape and checks what gets marked and the old and new areas collected for
 * redraw.
 */
using DialogueEngine.Objects;
using Xunit;

namespace DialogueEngine.Tests
{
    public class RedrawTests
    {
        [Fact]
        public void AMovedShapeIsMarkedAndItsOldAndNewAreaCollected()
        {
            SceneManager sm = new SceneManager();
            DialogueScene scene = sm.AddScene(new DialogueScene(), true);
            DialogueDevice d = new DialogueDevice();
            scene.AddDevice(d);
            Shape s = new Shape();
            s.SceneManager = sm;
            s.SetDimension(20, 20);
            s.SetPosition(10, 10);
            scene.AddChild(s);
            // Both Validate calls clear the marks left by setup, so only the move is measured.
            s.Validate();
            sm.Validate();
            Assert.False(s.MustRender);

            s.SetPosition(30, 10);
            s.MarkForValidation();

            Assert.True(s.IsMarkedForValidation);
            // On X the shape goes from 10 to 30 over to 30 to 50. So 15 is in the old box, 50 sits
            // on the new right edge, and 52 is past both.
            Assert.True(sm.InvalidateArea.IsVisible(15, 15));
            Assert.True(sm.InvalidateArea.IsVisible(50, 15));
            Assert.False(sm.InvalidateArea.IsVisible(52, 15));
            Assert.True(s.MustRender);
            var marked = scene.GetMarkedForInvalidation();
            Assert.Equal(2, marked.Count);
            Assert.Same(s, marked[0]);
            Assert.Same(d, marked[1]);

            s.Validate();
            Assert.False(s.IsMarkedForValidation);
            Assert.False(s.InvalidateArea.IsVisible(15, 15));
        }
    }
}
