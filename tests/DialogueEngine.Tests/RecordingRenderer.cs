using System.Collections.Generic;
using DialogueEngine.Objects;
using DialogueEngine.View;

namespace DialogueEngine.Tests
{
    /// <summary>
    /// The caller's part: a Renderer backend that records each draw call and where its matrix puts it.
    /// </summary>
    public class RecordingRenderer : Renderer
    {
        public List<string> Calls = new List<string>();

        private void Record(string call, Matrix m, int width, int height)
        {
            Vector t = m.TranslateVector();
            Calls.Add(call + " " + t.X + "," + t.Y + " " + width + "x" + height);
        }

        public override void DrawRect(Matrix m, int width, int height, byte r, byte g, byte b, byte alpha)
        {
            Record("rect", m, width, height);
        }

        public override void DrawBox(Matrix m, int width, int height, byte r, byte g, byte b, byte alpha)
        {
            Record("box", m, width, height);
        }

        public override void DrawLine(int startx, int starty, int endx, int endy, int width, byte r, byte g, byte b, byte alpha)
        {
            Calls.Add("line " + startx + "," + starty + " " + endx + "," + endy);
        }
    }
}
