/*
 * Drives a shape through device frames and checks ownership, dragging, hit testing in nested
 * shapes and the drop search, using the event names a RecordingShape logs. The constructor builds
 * each test fresh: one 50x50 shape at (100,100) in the active scene, with one device. The Frame
 * helper keeps the order a caller must follow for each frame.
 */
using System.Linq;
using DialogueEngine.Objects;
using Xunit;

namespace DialogueEngine.Tests
{
    public class DeviceTests
    {
        private DialogueScene scene;
        private DialogueDevice device;
        private RecordingShape shape;

        public DeviceTests()
        {
            SceneManager sm = new SceneManager();
            scene = sm.AddScene(new DialogueScene(), true);
            // The shape covers X and Y from 100 to 150, and the coordinates below are picked
            // inside or outside that box.
            shape = new RecordingShape(100, 100, 50, 50);
            scene.AddChild(shape);
            device = new DialogueDevice();
            scene.AddDevice(device);
        }

        /// <summary>
        /// One frame as a caller drives it: the device's state, a Step, then the clicks cleared.
        /// </summary>
        private void Frame(DialogueDevice d, float x, float y, int button, bool down)
        {
            d.SetPosition(x, y);
            d.SetButtonState(button, down);
            scene.Step();
            d.clearClicks();
        }

        [Fact]
        public void ClickThenMoveDragsTheShapeAndReleaseDropsIt()
        {
            RecordingShape target = new RecordingShape(300, 100, 50, 50);
            scene.AddChild(target);
            // After the move both shapes cover (310,110), and ToFront puts the dragged one ahead
            // of the target there.
            shape.ToFront();

            Frame(device, 110, 110, 1, true);
            Assert.Same(device, shape.OwnerDevice);

            Frame(device, 310, 110, 1, true);
            // The grab offset of (10,10) is kept: the device moves 200 to the right, and so does
            // the shape.
            Assert.Equal(new Position(300, 100), shape.Position);
            Assert.Same(shape, device.Dragging);

            Frame(device, 310, 110, 1, false);
            Assert.Null(shape.OwnerDevice);
            Assert.Null(device.Dragging);

            // A frame far from both shapes brings the closing out event.
            Frame(device, 600, 600, 1, false);
            // OnMove comes once for each button the scene asks after the drag, so repeats are dropped.
            Assert.Equal(new[] { "over", "click", "drag", "move", "over", "drop", "release", "out" },
                shape.Events.Where((e, i) => i == 0 || e != shape.Events[i - 1]));
            Assert.Equal(new[] { "droppedon" }, target.Events);
        }

        [Fact]
        public void ButtonZeroClicksToo()
        {
            Frame(device, 110, 110, 0, true);
            Assert.Same(device, shape.OwnerDevice);
            Assert.Same(shape, device.SelectedShape);
        }

        [Fact]
        public void ASecondDeviceCannotClaimOrDragAnOwnedShape()
        {
            DialogueDevice other = new DialogueDevice();
            scene.AddDevice(other);
            Frame(device, 110, 110, 0, true);

            Frame(other, 120, 120, 0, true);
            // Neither the press nor the move by the second device changes the owner or the
            // position.
            Frame(other, 400, 400, 0, true);

            Assert.Same(device, shape.OwnerDevice);
            Assert.Equal(new Position(100, 100), shape.Position);
        }

        [Fact]
        public void HitTestsFollowNestingAndAChildStaysPutInItsDraggedParent()
        {
            Shape child = new Shape();
            child.SetPosition(10, 10);
            child.SetDimension(20, 20);
            shape.AddChild(child);

            // (115,115) is inside the child, which spans 110 to 130 absolute, so the innermost
            // shape is claimed and the parent is not.
            Frame(device, 115, 115, 0, true);
            Assert.Same(device, child.OwnerDevice);
            Assert.Null(shape.OwnerDevice);
            Frame(device, 115, 115, 0, false);

            // (140,140) is inside the parent but outside the child, so the parent is dragged by
            // 100 on each axis while the child keeps its relative place.
            Frame(device, 140, 140, 0, true);
            Frame(device, 240, 240, 0, true);
            Assert.Equal(new Position(200, 200), shape.Position);
            Assert.Equal(new Position(10, 10), child.Position);
            Assert.Equal(new Position(210, 210), child.AbsPosition);

            // Even a child that holds a grab offset refuses to drag while its parent is dragged.
            child.OnClick(device, 0);
            Assert.False(child.OnDrag(device, 0));
            Assert.Equal(new Position(10, 10), child.Position);
        }

        [Fact]
        public void TheDropSearchStopsAtTheFirstShapeThatTakesTheDrop()
        {
            // All three overlap at the drop point, and only the first of them refuses.
            RecordingShape refuses = new RecordingShape(300, 100, 50, 50);
            RecordingShape takes = new RecordingShape(300, 100, 50, 50) { AcceptsDrop = true };
            RecordingShape never = new RecordingShape(300, 100, 50, 50) { AcceptsDrop = true };
            scene.AddChild(refuses);
            scene.AddChild(takes);
            scene.AddChild(never);
            shape.ToFront();

            Frame(device, 110, 110, 0, true);
            Frame(device, 310, 110, 0, true);
            Frame(device, 310, 110, 0, false);

            Assert.Equal(new[] { "droppedon" }, refuses.Events);
            Assert.Equal(new[] { "droppedon" }, takes.Events);
            Assert.Empty(never.Events);
            // The dragged shape gets one drop call for each shape it is offered to: refuses, then
            // takes, and the search stops before never.
            Assert.Equal(2, shape.Events.FindAll(e => e == "drop").Count);
        }
    }
}
