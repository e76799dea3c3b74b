/*
 * Runs a LineairAnimation toward (100,50) over 4 frames and checks its first steps by hand. It
 * then lets the scene step the animation to its end and remove it.
 */
using System.Threading;
using DialogueEngine.Objects;
using Xunit;

namespace DialogueEngine.Tests
{
    public class AnimationTests
    {
        [Fact]
        public void AShapeEasesToItsTargetSnapsThereAndTheAnimationIsDropped()
        {
            DialogueScene scene = new DialogueScene();
            Shape s = new Shape();
            scene.AddChild(s);
            LineairAnimation a = new LineairAnimation(new Position(100, 50), 4, s, scene);
            scene.AddAnimation(a);

            a.Step();
            Assert.True(s.Position.X < 1);
            a.Step();
            a.Step();
            // Halfway through the frames the easing is at one half.
            Assert.Equal(50, s.Position.X, 3);
            Assert.Equal(25, s.Position.Y, 3);

            // The loop is capped at 100 steps of 20 ms, so an animation that never finishes fails
            // the asserts instead of hanging.
            for (int i = 0; i < 100 && scene.getAnimations().Length > 0; i++)
            {
                Thread.Sleep(20);
                scene.Step();
            }
            Assert.True(a.Done);
            Assert.Empty(scene.getAnimations());
            Assert.Equal(new Position(100, 50), s.Position);
        }
    }
}
