/*
 * A vote placed on a shape, carrying a weight, a name, the device that cast it and the time it was
 * given. It draws itself as a small marker and saves itself to XML. Only the weight, the name and
 * the owner's ID are written.
 */
using System;
using System.Xml;
using DialogueEngine.Interfaces;
using DialogueEngine.View;

namespace DialogueEngine.Objects
{
    public class BasicVote : Shape, IVoteObject, IPersistable
    {
        private DialogueDevice voteOwner;
        private int voteWeight;
        private DateTime dtvotegiven;
        private string objectName;
        private IVoteable container;

        public BasicVote()
        {
            // Every new vote, including one made by Create, starts with weight 1, no owner and an
            // empty name.
            voteWeight = 1;
            voteOwner = null;
            objectName = "";
        }

        public DialogueDevice VoteOwner
        {
            get { return voteOwner; }
            set { voteOwner = value; }
        }

        public int VoteWeight
        {
            get { return voteWeight; }
            set { voteWeight = value; }
        }

        public DateTime DateTimeVoteGiven
        {
            get { return dtvotegiven; }
            set { dtvotegiven = value; }
        }

        public string VoteObjectName
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public IVoteable Container
        {
            get { return container; }
            set { container = value; }
        }

        public override XmlNode ToXml(XmlDocument doc)
        {
            // The element is named by DialogueObjectType, so a subclass that overrides the type
            // name writes a different tag.
            XmlElement node = doc.CreateElement(DialogueObjectType);
            XmlNode attr = doc.CreateNode(
                                XmlNodeType.Attribute,
                                "weight",
                                string.Empty
                          );
            attr.Value = VoteWeight.ToString();
            node.Attributes.SetNamedItem(attr);

            // The name starts as an empty string, so it is written unless it has been set to null.
            if (this.VoteObjectName != null)
            {
                attr = doc.CreateNode(
                                XmlNodeType.Attribute,
                                "voteobjectname",
                                string.Empty
                          );
                attr.Value = VoteObjectName;
                node.Attributes.SetNamedItem(attr);
            }

            if (this.VoteOwner != null)
            {
                attr = doc.CreateNode(
                                XmlNodeType.Attribute,
                                "voteowner",
                                string.Empty
                          );
                // The owner is saved as its numeric device ID, not as a nested element.
                attr.Value = VoteOwner.ID.ToString();
                node.Attributes.SetNamedItem(attr);
            }


            return node;
        }

        public override void FromXml(XmlNode node, SceneManager scenemanager)
        {
            // The weight attribute is required. The name is left out when it was null, and the
            // vote then keeps its empty name.
            if (node.Attributes["voteobjectname"] != null)
                this.VoteObjectName = node.Attributes["voteobjectname"].Value;
            // A weight that is not a whole number makes int.Parse throw FormatException.
            this.VoteWeight = int.Parse(node.Attributes["weight"].Value);
        }

        public override IPersistable Create()
        {
            return new BasicVote();
        }

        public override string DialogueObjectType
        {
            get { return "basicvote"; }
        }

        public override void Render(Renderer target, Matrix m)
        {
            // The vote's own matrix is combined with the one passed from its parent before
            // drawing.
            Matrix retmat = MyMatrix.Multiplied(m);
            // With a texture, the vote draws it at its Dimension size; without one, it draws a
            // fixed-size fallback with DrawRect followed by DrawBox.
            if (this.Texture != null)
            {
                this.Texture.Render(retmat, this.Dimension.Width, this.Dimension.Height);
            }
            else
            {
                target.DrawRect(retmat, 5, 5, 0, 255, 0, 255);
                target.DrawBox(retmat, 5, 5, 0, 0, 0, 255);
            }
        }
    }
}
