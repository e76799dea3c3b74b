/*
 * Moves a shape from its current position to a fixed end position over a frame count, easing along
 * a logistic curve. The constructors store the target and frame count, then init captures the
 * start and offset; each Step places the shape and counts down until a final snap sets Done.
 */
using System;
using xml = System.Xml;

namespace DialogueEngine.Objects {
    public class LineairAnimation : Animation {
        private Shape shape;
        private Position endPosition;
        private Position stepPosition;
        private Position startPosition;
        private DialogueScene Scene;
        private float frames;
        private float dt;
        private float t;

        public LineairAnimation(Position EndPosition, int frames, Shape S, DialogueScene scene) {
            this.Scene = scene;
            this.endPosition = new Position(EndPosition);
            this.frames = frames;
            this.shape = S;
            init();
        }

        public LineairAnimation(Position EndPosition, float seconds, Shape S, DialogueScene scene) {
            this.Scene = scene;
            this.endPosition = new Position(EndPosition);
            this.frames = seconds * DialogueScene.FRAMERATE;
            this.shape = S;
            init();
        }

        private void init() {
            dt = 1 / frames;
            // Start and offset are captured once here, so later moves of the shape by other code
            // do not change the path.
            stepPosition = endPosition - shape.Position;
			startPosition = new Position(shape.Position);
            Done = false;
        }

        public override void Step() {
            // The curve only reaches about 0.9975 at t=1, so this last Step snaps exactly to
            // endPosition.
            if (frames <= 0) {
                Done = true;
                shape.SetPosition(endPosition);
                shape.MarkForValidation();
                return;
            }
			
            // Logistic curve over t*12-6 in [-6,6]; with frames=4, t=0, .25, .5, .75 gives about
            // 0.0025, 0.047, 0.5, 0.953.
            float eased = (float)(1 / (1 + Math.Pow(Math.E, -(t * 12 - 6))));

			shape.SetPosition(startPosition + (stepPosition*eased));           
			shape.MarkForValidation();
			
            frames--;
            t += dt;
        }
    }
}
