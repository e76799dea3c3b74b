/*
 * Test doubles for the view and input layers. A renderer and a texture log each call as a short
 * string, and a shape logs each device event and can be told to accept drops. A vote kind differs
 * from BasicVote only by its type. Tests assert on these logs rather than on drawn output.
 */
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

        /// <summary>
        /// Only the bottom-row translation and the size are logged, as "rect x,y WxH", so calls
        /// that differ only in scale, rotation or colour log alike.
        /// </summary>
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
            // Line ends come as screen coordinates and are logged as given.
            Calls.Add("line " + startx + "," + starty + " " + endx + "," + endy);
        }

        public override void PrintBox(int x, int y, int width, int height, string text, byte r, byte g, byte b, byte alpha, TextAlignment horizontalalignment, TextAlignment verticalalignment)
        {
            // The text box's position and size are left out; only the text and both alignments are
            // logged.
            Calls.Add("text " + text + " " + horizontalalignment + " " + verticalalignment);
        }
    }

    /// <summary>
    /// A backend's texture that records when it is drawn and disposed.
    /// </summary>
    public class RecordingTexture : RenderTexture
    {
        public List<string> Calls = new List<string>();

        public override void Render(Matrix m, float Width, float Height)
        {
            Vector t = m.TranslateVector();
            // Logged like Record, but with the float size the texture receives.
            Calls.Add("texture " + t.X + "," + t.Y + " " + Width + "x" + Height);
        }

        public override void Dispose()
        {
            Calls.Add("disposed");
        }
    }

    /// <summary>
    /// A caller's shape that records the device events it receives, and accepts drops when told to.
    /// </summary>
    public class RecordingShape : Shape
    {
        /// <summary>
        /// One entry per event, repeats included, in the order the shape receives them.
        /// </summary>
        public List<string> Events = new List<string>();
        /// <summary>
        /// This is false by default, so a recording shape refuses drops unless a test sets it.
        /// </summary>
        public bool AcceptsDrop;

        public RecordingShape(float x, float y, float width, float height)
        {
            SetPosition(x, y);
            SetDimension(width, height);
        }

        /// <summary>
        /// Each handler logs first and then returns the base result, so ownership and dragging
        /// still work as in a plain Shape.
        /// </summary>
        public override bool OnDeviceOver(DialogueDevice device)
        {
            Events.Add("over");
            return base.OnDeviceOver(device);
        }

        public override bool OnDeviceOut(DialogueDevice device)
        {
            Events.Add("out");
            return base.OnDeviceOut(device);
        }

        public override bool OnClick(DialogueDevice device, int buttonindex)
        {
            Events.Add("click");
            return base.OnClick(device, buttonindex);
        }

        public override bool OnDrag(DialogueDevice device, int buttonindex)
        {
            Events.Add("drag");
            return base.OnDrag(device, buttonindex);
        }

        public override bool OnMove(DialogueDevice device)
        {
            Events.Add("move");
            return base.OnMove(device);
        }

        public override bool OnRelease(DialogueDevice device)
        {
            Events.Add("release");
            return base.OnRelease(device);
        }

        public override bool OnDrop(Shape dropdestination, DialogueDevice device)
        {
            Events.Add("drop");
            return base.OnDrop(dropdestination, device);
        }

        public override bool OnDroppedOn(Shape droppedshape, DialogueDevice device)
        {
            Events.Add("droppedon");
            // Unlike the other handlers, this one skips the base and answers with AcceptsDrop
            // alone.
            return AcceptsDrop;
        }
    }

    /// <summary>
    /// A second kind of vote, for the filters by exact type.
    /// </summary>
    public class SpecialVote : BasicVote
    {
    }
}
