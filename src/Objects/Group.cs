using DialogueEngine.Interfaces;
using DialogueEngine.View;

namespace DialogueEngine.Objects {
    public class Group : Shape {
        public Group() : base() { }
        public override IPersistable Create() { return new Group(); }
        public override string DialogueObjectType { get { return "group"; } }
        public override void Render(Renderer target, Matrix m) {
            // The group's own matrix is combined with the parent's, as in Shape.Render. The red
            // frame is drawn before the children, so they cover it.
            m = MyMatrix.Multiplied(m);
            target.DrawRect(m, (int)Dimension.Width, (int)Dimension.Height, 255, 0, 0, 100);
            target.DrawBox(m, (int)Dimension.Width, (int)Dimension.Height, 255, 0, 0, 100);

            // Children are drawn from the last one back to the first, so earlier children end up
            // on top.
            for (Shape child = GetLastChildNode(); child != null; child = child.PreviousNode) {
                child.Render(target, m);
            }
        }
    }
}
