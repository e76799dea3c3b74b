/*
 * Base font and paragraph classes whose virtual members do nothing: Text returns an empty string,
 * GetHeight returns 0, and setters discard their input. A rendering back end has to override them
 * before any text is drawn or measured.
 */
using DialogueEngine.Objects;

namespace DialogueEngine.View
{
    public class RenderFont
    {
        public virtual void PrepareState() { }
        public virtual void FinishState() { }

        public virtual void Render(float xoffset, float yoffset, string Text) { }

        public virtual void Load(string Name, float size) { }
    }

    public class Paragraph
    {
        public virtual string Text
        {
            get { return ""; }
            set { }
        }

        public virtual void Render(float xoffset, float yoffset) { }

        public virtual void Render(Matrix m) { }

        public virtual void SetFont(RenderFont inFont) { }

        public virtual void SetWidth(float MaxWidth) { }

        public virtual float GetHeight(float MaxWidth) { return 0.0f; }

        public virtual void SetSize(float Size) { }

        public virtual void GetText(string Text) { }


    }
}
