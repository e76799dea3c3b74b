using DialogueEngine.Objects;
using Xunit;

namespace DialogueEngine.Tests
{
    public class DeviceTests
    {
        private DialogueScene scene;
        private DialogueDevice device;
        private Shape shape;

        public DeviceTests()
        {
            SceneManager sm = new SceneManager();
            scene = sm.AddScene(new DialogueScene(), true);
            shape = new Shape();
            shape.SetPosition(100, 100);
            shape.SetDimension(50, 50);
            scene.AddChild(shape);
            device = new DialogueDevice();
            scene.AddDevice(device);
        }

        /// <summary>
        /// One frame as a caller drives it: the device's state, a Step, then the clicks cleared.
        /// </summary>
        private void Frame(float x, float y, int button, bool down)
        {
            device.SetPosition(x, y);
            device.SetButtonState(button, down);
            scene.Step();
            device.clearClicks();
        }

        [Fact]
        public void ClickThenMoveDragsTheShapeAndReleaseLetsGo()
        {
            Frame(110, 110, 1, true);
            Assert.Same(device, shape.OwnerDevice);

            Frame(200, 150, 1, true);
            Assert.Equal(new Position(190, 140), shape.Position);
            Assert.Same(shape, device.Dragging);

            Frame(200, 150, 1, false);
            Assert.Null(shape.OwnerDevice);
            Assert.Null(device.Dragging);
        }

        [Fact]
        public void ButtonZeroClicksToo()
        {
            Frame(110, 110, 0, true);
            Assert.Same(device, shape.OwnerDevice);
            Assert.Same(shape, device.SelectedShape);
        }
    }
}
