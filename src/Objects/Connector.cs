/*
 * A line between two endpoints that either follow connected shapes or stay at fixed positions.
 * Each end stores an offset, and unless isPositionAbsolute is set, an end whose target is an
 * IMoveableShape sits at that shape's Position plus the offset. The Old* properties give the
 * matching previous positions, which the scene compares to decide whether to call OnMove. ToXml
 * and FromXml save the ends by shape Id.
 */
using DialogueEngine.Interfaces;
using System.Xml;
using DialogueEngine.View;

namespace DialogueEngine.Objects
{
    public class Connector : Shape, IPersistable
    {
        public bool isPositionAbsolute;
        public bool isLocking;
        private Position posstart;
        private Position posend;
        private Position oldposstart;
        private Position oldposend;

        private IConnectable start;
        private IConnectable end;

        public Position PositionStart
        {
            get
            {
                // Example: a start shape at (100, 50) with posstart (10, 0) gives (110, 50). With
                // isPositionAbsolute set, or with a start that is not an IMoveableShape, posstart
                // (10, 0) is returned as it is.
                if (!isPositionAbsolute && start is IMoveableShape)
                    return ((IMoveableShape)start).Position + posstart;
                else
                    return posstart;
            }
            set
            {
                posstart = value;
            }
        }

        public Position PositionEnd
        {
            get
            {
                if (!isPositionAbsolute && end is IMoveableShape)
                    return ((IMoveableShape)end).Position + posend;
                else
                    return posend;
            }
            set
            {
                posend = value;
            }
        }

        public Position OldPositionStart
        {
            get
            {
                // In the relative case, the old start is the shape's OldPosition plus oldposstart.
                // Otherwise this returns posstart, the current value, so the old and new start are
                // equal and this end cannot trigger the scene's move check.
                if (!isPositionAbsolute && start is IMoveableShape)
                    return ((IMoveableShape)start).OldPosition + oldposstart;
                else
                    return posstart;
            }
            set
            {
                // The setter changes only oldposstart, which the getter uses only in the relative
                // case.
                oldposstart = value;
            }
        }

        public Position OldPositionEnd
        {
            get
            {
                // Like OldPositionStart, this returns the current posend when the connector is
                // absolute or the end is not moveable.
                if (!isPositionAbsolute && end is IMoveableShape)
                    return ((IMoveableShape)end).OldPosition + oldposend;
                else
                    return posend;
            }
            set
            {
                oldposend = value;
            }
        }

        public IConnectable Start
        {
            get { return start; }
            set { start = value; }
        }

        public IConnectable End
        {
            get { return end; }
            set { end = value; }
        }

        public Connector(IConnectable start, IConnectable end)
        {
            this.start = start;
            this.end = end;
            posstart = new Position();
            posend = new Position();
            oldposstart = new Position();
            oldposend = new Position();

            isPositionAbsolute = false;
        }

        public Connector(Position start, Position end)
        {
            // With no connected shapes, Start and End stay null, so both ends are read as the
            // given positions even though isPositionAbsolute is false.
            posstart = start;
            posend = end;
            oldposstart = new Position();
            oldposend = new Position();

            isPositionAbsolute = false;
        }

        public Connector()
        {
            posstart = new Position();
            posend = new Position();
            oldposstart = new Position();
            oldposend = new Position();

            isPositionAbsolute = false;
        }

        public override void Render(Renderer target, Matrix m)
        {
            // The line is drawn between the computed end positions with coordinates truncated to
            // whole numbers, and the matrix m is not applied.
            target.DrawLine((int)PositionStart.X, (int)PositionStart.Y, (int)PositionEnd.X, (int)PositionEnd.Y, 3, 0, 0, 255, 128);
        }

        /// <summary>
        /// Reads what ToXml wrote and links Start and End again to the scene's shapes by their Ids.
        /// </summary>
        public virtual void FromXml(System.Xml.XmlNode node, SceneManager scenemanager, DialogueScene scene)
        {
            base.FromXml(node, scenemanager);
            // A missing start or end attribute keeps the current link at that end.
            if (node.Attributes["start"] != null)
                start = scene.GetShapeById(node.Attributes["start"].Value);
            if (node.Attributes["end"] != null)
                end = scene.GetShapeById(node.Attributes["end"].Value);
            // Only the exact text "true", as ToXml writes it, sets the flag; any other value
            // clears it, and a missing attribute keeps the current flag.
            if (node.Attributes["ispositionabsolute"] != null)
                isPositionAbsolute = node.Attributes["ispositionabsolute"].Value == "true";
            foreach (XmlNode n in node.ChildNodes)
            {
                // Only the first child of each element is read, and an empty element leaves the
                // stored offset unchanged.
                if (n.Name == "positionstart" && n.FirstChild != null)
                    posstart.FromXml(n.FirstChild, scenemanager);
                if (n.Name == "positionend" && n.FirstChild != null)
                    posend.FromXml(n.FirstChild, scenemanager);
            }
        }

        /// <summary>
        /// Adds the Ids of Start and End when they are set, the two stored end positions, each in
        /// an element of its own so Shape.FromXml does not take it for the shape's position, and
        /// isPositionAbsolute.
        /// </summary>
        public override XmlNode ToXml(XmlDocument doc)
        {
            XmlElement node = (XmlElement)base.ToXml(doc);
            // An unset Start or End writes no attribute, so a connector read into a new instance
            // stays unlinked at that end.
            if (start != null)
                node.SetAttribute("start", start.Id.ToString());
            if (end != null)
                node.SetAttribute("end", end.Id.ToString());
            node.SetAttribute("ispositionabsolute", isPositionAbsolute ? "true" : "false");
            node.AppendChild(doc.CreateElement("positionstart")).AppendChild(posstart.ToXml(doc));
            node.AppendChild(doc.CreateElement("positionend")).AppendChild(posend.ToXml(doc));
            return node;
        }

        public override IPersistable Create()
        {
            return new Connector();
        }

        public override string DialogueObjectType
        {
            get { return "connector"; }
        }
    }
}
