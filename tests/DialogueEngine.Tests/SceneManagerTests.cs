/*
 * Steps a scene manager through its scenes and checks that the active scene's devices and the
 * registered static elements move to whichever scene becomes active. Child scenes attach to the
 * active scene, and getAllScenes includes them.
 */
using DialogueEngine.Objects;
using Xunit;

namespace DialogueEngine.Tests
{
    public class SceneManagerTests
    {
        [Fact]
        public void ScenesAreAddedSteppedThroughAndListedWithDevicesAndStaticsFollowing()
        {
            SceneManager sm = new SceneManager();
            DialogueScene a = sm.AddScene(new DialogueScene(), true);
            DialogueScene b = sm.AddScene(new DialogueScene(), false);
            DialogueDevice d = new DialogueDevice();
            a.AddDevice(d);
            Shape overlay = new Shape();
            sm.RegisterStaticElement(overlay);

            // b is expected first and a last, even though a was added first and made active.
            Assert.Same(b, sm.First());
            Assert.Same(a, sm.Last());

            // Next from a, the last scene, returns b. The device added to a moves to b and the
            // overlay is reparented there.
            Assert.Same(b, sm.Next());
            Assert.Same(b, sm.ActiveScene);
            Assert.Same(d, Assert.Single(b.getDevices()));
            Assert.Empty(a.getDevices());
            Assert.Same(b, overlay.Parent);

            Assert.Same(a, sm.Previous());
            Assert.Same(a, overlay.Parent);
            // A registered static can be found by id through the manager.
            Assert.Same(overlay, sm.GetShapeById(overlay.Id));

            // The child scene is parented to the active scene a and is counted among all 3 scenes.
            DialogueScene c = sm.AddChildScene(new DialogueScene(), false);
            Assert.Same(a, c.Parent);
            DialogueScene[] all = sm.getAllScenes();
            Assert.Equal(3, all.Length);
            Assert.Contains(all, s => s == c);

            // ClearStatics detaches the overlay and removes it from id lookup.
            sm.ClearStatics();
            Assert.Null(overlay.Parent);
            Assert.Null(sm.GetShapeById(overlay.Id));
        }
    }
}
