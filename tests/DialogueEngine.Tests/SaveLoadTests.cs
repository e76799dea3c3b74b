/*
 * Round-trips a scene manager through an XML file and checks that shapes, group nesting, votes,
 * connectors and settings are rebuilt from it. Objects are found again by the ids of the
 * originals, so ids must survive the save. A final check shows that a failed load leaves the
 * manager's active scene and static elements untouched.
 */
using System;
using System.IO;
using DialogueEngine.Objects;
using Xunit;

namespace DialogueEngine.Tests
{
    public class SaveLoadTests
    {
        [Fact]
        public void ADialogueSavedAndLoadedComesBackWithShapesGroupsVotesConnectorsAndSettings()
        {
            SceneManager sm = new SceneManager();
            DialogueScene scene = sm.AddScene(new DialogueScene(), true);
            Shape s1 = new Shape();
            s1.SetPosition(10, 20);
            s1.SetDimension(30, 40);
            s1.Text = "one";
            s1.AddVote(new BasicVote { VoteWeight = 3, VoteObjectName = "yes" });
            scene.AddChild(s1);
            Group g = new Group();
            scene.AddChild(g);
            Shape s2 = new Shape();
            s2.SetPosition(5, 5);
            g.AddChild(s2);
            Connector c = new Connector(s1, s2);
            c.PositionEnd = new Position(1, 2);
            // The connector joins a top-level shape to a shape nested in a group, so loading has
            // to resolve references across levels.
            scene.addConnector(c);
            sm.Settings.setValue("round", 2);

            // A fresh GUID file name keeps parallel test runs apart, and the finally block removes
            // the file even when an assertion fails.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            try
            {
                sm.Save(file);
                SceneManager loaded = new SceneManager();
                loaded.Load(file);

                // Load records the file name and its folder separately.
                Assert.Equal(Path.GetFileName(file), loaded.FileName);
                Assert.Equal(Path.GetDirectoryName(file), loaded.FilePath);
                Shape l1 = loaded.GetShapeById(s1.Id);
                Assert.Equal(new Position(10, 20), l1.Position);
                Assert.Equal(40, l1.Dimension.Height);
                Assert.Equal("one", l1.Text);
                // Only the BasicVote's weight of 3 is expected, so the vote's weight survives the
                // file.
                Assert.Equal(3, l1.getVoteWeight(new BasicVote()));
                Shape l2 = loaded.GetShapeById(s2.Id);
                Assert.IsType<Group>(l2.Parent);
                Assert.Equal(new Position(5, 5), l2.Position);

                Connector lc = Assert.Single(loaded.ActiveScene.getConnectors());
                Assert.Same(l1, lc.Start);
                Assert.Same(l2, lc.End);
                // The saved end position was (1,2). The loaded value equals that plus s2's
                // position (5,5).
                Assert.Equal(new Position(6, 7), lc.PositionEnd);
                Assert.Equal(2, loaded.Settings.Get("round").IntValue);

                Shape overlay = new Shape();
                loaded.RegisterStaticElement(overlay);
                loaded.AddStatics(loaded.ActiveScene);
                DialogueScene active = loaded.ActiveScene;
                // Loading a missing file throws an IOException or a subtype, and the asserts that
                // follow expect the active scene and the overlay's parent to stay as they were.
                Assert.ThrowsAny<IOException>(() => loaded.Load(file + ".missing"));
                Assert.Same(active, loaded.ActiveScene);
                Assert.Same(active, overlay.Parent);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
