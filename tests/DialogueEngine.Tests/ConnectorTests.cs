/*
 * Drags one end shape of a connector and checks that the connector's ends follow their shapes and
 * that the move marks the connector for validation. It also checks that a shape's own connector
 * list adds and removes it.
 */
using DialogueEngine.Objects;
using Xunit;

namespace DialogueEngine.Tests
{
    public class ConnectorTests
    {
        [Fact]
        public void AConnectorsEndsFollowItsShapesAndItMovesWithThem()
        {
            SceneManager sm = new SceneManager();
            DialogueScene scene = sm.AddScene(new DialogueScene(), true);
            Shape a = new Shape();
            a.SetDimension(50, 50);
            Shape b = new Shape();
            b.SetPosition(200, 0);
            scene.AddChild(a);
            scene.AddChild(b);
            a.ToFront();
            Connector c = new Connector(a, b);
            scene.addConnector(c);
            a.addConnector(c);
            DialogueDevice d = new DialogueDevice();
            scene.AddDevice(d);

            // The press at (10,10) lands in a, which covers 0 to 50, and the move to (110,10)
            // shifts a by 100 to (100,0).
            d.SetPosition(10, 10);
            d.SetButtonState(0, true);
            scene.Step();
            d.clearClicks();
            Assert.False(c.IsMarkedForValidation);
            d.SetPosition(110, 10);
            scene.Step();

            Assert.Equal(new Position(100, 0), c.PositionStart);
            Assert.Equal(new Position(200, 0), c.PositionEnd);
            // Writing OldPositionStart leaves PositionStart unchanged, since PositionStart follows
            // the shape.
            c.OldPositionStart = new Position(5, 5);
            Assert.Equal(new Position(100, 0), c.PositionStart);
            Assert.True(c.IsMarkedForValidation);
            Assert.Same(c, Assert.Single(a.getConnectors()));
            a.removeConnector(c);
            Assert.Empty(a.getConnectors());
        }
    }
}
