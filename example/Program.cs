/*
 * Builds a two-card scene and drives a pointer device through a press, a drag and a release, one
 * frame at a time, printing where the dragged card goes. It then gives votes to the device and a
 * card and renders the scene through a console backend. It saves the scene manager to XML and
 * loads that into a new one. Last, it stores and reads settings through a Persistor that has an
 * Encryptor.
 */
using System;
using System.IO;
using DialogueEngine;
using DialogueEngine.Lib;
using DialogueEngine.Objects;
using DialogueEngine.View;

namespace Example
{
    /// <summary>
    /// The backend is the caller's part: the library holds only the base Renderer, which draws
    /// nothing. This one prints each draw call and where its matrix places it.
    /// </summary>
    class ConsoleRenderer : Renderer
    {
        public override void DrawRect(Matrix m, int width, int height, byte r, byte g, byte b, byte alpha)
        {
            // Only the matrix's bottom row is read, so the printed point ignores scale and
            // rotation.
            Vector t = m.TranslateVector();
            Console.WriteLine("  rect at ({0},{1}) size {2}x{3}", t.X, t.Y, width, height);
        }

        public override void DrawLine(int startx, int starty, int endx, int endy, int width, byte r, byte g, byte b, byte alpha)
        {
            // Lines arrive as screen coordinates with no matrix, so they are printed as given.
            Console.WriteLine("  line from ({0},{1}) to ({2},{3})", startx, starty, endx, endy);
        }
    }

    /// <summary>
    /// A shape that accepts other shapes dropped on it.
    /// </summary>
    class Card : Shape
    {
        public override bool OnDroppedOn(Shape droppedshape, DialogueDevice device)
        {
            Console.WriteLine("'{0}' was dropped on '{1}'", droppedshape.Text, Text);
            // Returning true takes the drop, which ends the drop search at this card, as
            // DeviceTests shows.
            return true;
        }
    }

    class Program
    {
        static Card NewCard(string text, float x, float y)
        {
            Card c = new Card();
            c.Text = text;
            c.SetPosition(x, y);
            // Each card is 100x40, so the first covers X 50 to 150 and Y 50 to 90.
            c.SetDimension(100, 40);
            return c;
        }

        static void Main()
        {
            SceneManager sm = new SceneManager();
            DialogueScene scene = sm.AddScene(new DialogueScene(), true);
            Card first = NewCard("first", 50, 50);
            Card second = NewCard("second", 300, 50);
            scene.AddChild(first);
            scene.AddChild(second);
            scene.addConnector(new Connector(first, second));
            DialogueDevice device = new DialogueDevice();
            scene.AddDevice(device);

            // One frame each: press over the first card, drag it in two moves, release it over
            // the second.
            float[,] frames = { { 60, 60, 1 }, { 200, 60, 1 }, { 310, 70, 1 }, { 310, 70, 0 } };
            // The press at (60,60) grabs the first card 10 in from its corner. Keeping that
            // offset, the card moves to (190,50) and then to (300,60), over the second card at
            // (300,50).
            for (int f = 0; f < frames.GetLength(0); f++)
            {
                device.SetPosition(frames[f, 0], frames[f, 1]);
                device.SetButtonState(0, frames[f, 2] == 1);
                scene.Step();
                // Clicks are cleared after the Step that saw them, the same frame order
                // DeviceTests uses.
                device.clearClicks();
                Console.WriteLine("frame {0}: device at ({1},{2}), first at ({3},{4}), owned: {5}", f,
                    device.Position.X, device.Position.Y, first.Position.X, first.Position.Y, first.OwnerDevice != null);
            }
            Console.WriteLine("'first' ended at ({0},{1})", first.Position.X, first.Position.Y);

            BasicVote vote = new BasicVote();
            vote.VoteWeight = 2;
            device.AddVote(vote);
            second.AddVote(vote);
            second.AddVote(new BasicVote(), 3);
            // Each fresh BasicVote here only names the kind of vote to count and weigh; it is not
            // one of the card's votes.
            Console.WriteLine("'second' has {0} votes of weight {1}",
                second.getVoteCount(new BasicVote()), second.getVoteWeight(new BasicVote()));

            Console.WriteLine("drawing the scene:");
            ConsoleRenderer renderer = new ConsoleRenderer();
            // A scale of 1 on each axis gives Matrix.Update no rotation or translation, so this is
            // the identity and shapes draw where they stand.
            scene.Render(renderer, new Matrix(new Vector(1, 1, 1)));
            foreach (Connector c in scene.getConnectors())
                c.Render(renderer, null);

            string file = Path.Combine(Path.GetTempPath(), "dialogue-example.xml");
            // Positions are written with the invariant culture, so the file reads back the same
            // under any locale.
            sm.Save(file);
            SceneManager loaded = new SceneManager();
            loaded.Load(file);
            Console.WriteLine("loaded from {0}:", file);
            foreach (Shape s in loaded.ActiveScene.GetChildren())
                Console.WriteLine("  '{0}' at ({1},{2}) with {3} votes", s.Text, s.Position.X, s.Position.Y, s.VoteCount);
            Console.WriteLine("  {0} connector(s)", loaded.ActiveScene.getConnectors().Length);

            string folder = Path.Combine(Path.GetTempPath(), "dialogue-example");
            Directory.CreateDirectory(folder);
            Persistor settings = new Persistor(folder, "DialogueExample");
            // The Encryptor is set before SetEncValue and GetDecValue run, while getValue reads
            // the value as it is stored.
            settings.Encryptor = new Encryptor("a passphrase");
            settings.setIntValue("Window Width", 1024);
            settings.SetEncValue("password", "secret");
            Console.WriteLine("settings: window width {0}, password stored as {1}, read back as {2}",
                settings.getIntValue("windowwidth"), settings.getValue("password"), settings.GetDecValue("password"));
        }
    }
}
