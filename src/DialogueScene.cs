/*
 * Holds a scene's input devices and animations, and on each Step advances them against the wall
 * clock and turns device state into shape events. Step validates every descendant shape and runs
 * animations in fixed ticks. It then passes each enabled device through GenerateEvents, which
 * walks the child tree depth first and calls FindDropTarget when a drag is released. Connectors
 * are saved under a connectors element and restored through the SceneManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using DialogueEngine.Objects;
using DialogueEngine.View;
using DialogueEngine.Interfaces;

namespace DialogueEngine
{
    public class DialogueScene : Shape
    {
        /// <summary>
        /// FRAMERATE sets the animation tick; at 60, each tick is 1000 / 60, about 16.67 ms.
        /// </summary>
        public static float FRAMERATE = 60;
        public static float DOUBLECLICKTIME = 0.5f;

        private ArrayList devices;
        private ArrayList animations;
        private long elapsedTime;
        private long lastTime;
        private long currentTime;
        public long deltaTime;
        private DateTime DateTimeCreated;
        private DateTime DateTimeModified;

        private bool isactive;
        
        public bool IsActive
        {
            get { return isactive; }
            set { isactive = value; }
        }

        public virtual void AddDevice(DialogueDevice wd)
        {
            devices.Add(wd);
        }

        public DialogueDevice[] getDevices()
        {
            // Returns a copy, so callers may add or remove devices while going through the result;
            // an empty scene gives an empty array rather than null.
            if (devices == null || devices.Count == 0) return new DialogueDevice[0];

            DialogueDevice[] dd = new DialogueDevice[devices.Count];
            devices.CopyTo(dd);
            return dd;
        }

        public Animation[] getAnimations()
        {
            Animation[] an = new Animation[animations.Count];
            animations.CopyTo(an);
            return an;
        }

        public void AddDevices(DialogueDevice[] ddar)
        {
            if (ddar!=null)
            {
                foreach(DialogueDevice dd in ddar)
                    AddDevice(dd);
            }
        }

        public virtual void ClearDevices()
        {
            devices.Clear();
        }

        public void RemoveDevice(DialogueDevice wd)
        {
            devices.Remove(wd);
        }

        public DialogueDevice getDeviceByIndex(int index)
        {
            // Indexes at or past the count give null, while a negative index makes the ArrayList
            // indexer throw ArgumentOutOfRangeException.
            if (index < devices.Count)
                return (DialogueDevice)devices[index];
            return null;
        }

        public int getDeviceCount()
        {
            return devices.Count;
        }

        private void Init(int x, int y, int width, int height)
        {
            SetPosition(x, y);
            SetDimension(width, height);
            
            devices = new ArrayList();
            animations = new ArrayList();

            DateTimeCreated = DateTime.Now;
            DateTimeModified = DateTime.Now;

            // Times are kept in milliseconds.
            lastTime = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
            elapsedTime = 0;

            Visible = false;
        }

        public DialogueScene()
        {
            Init(0, 0, 1024, 768);
        }

        public DialogueScene(int width, int height)
        {
            Init(0, 0, width, height);
        }

        public DialogueScene(int x, int y, int width, int height)
        {
            Init(x, y, width, height);
        }

        public void AddAnimation(Animation animation)
        {
            animations.Add(animation);
        }

        public virtual void PreStep()
        {
        }

        public virtual void PostStep()
        {
        }

        public void Step()
        {
            currentTime = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
            deltaTime = currentTime - lastTime;
            elapsedTime += deltaTime;
            // validate all shapes

            Shape[] shapes = GetChildrenRecursive();

            foreach(Shape shape in shapes)
            {
                shape.Validate();
            }

            // The count and the array are taken once, so an animation added during this call waits
            // for the next Step.
            int animationlength = animations.Count;
            Animation[] anims = getAnimations();
            // Example: with 40 ms elapsed, the loop runs while the total is over 16.67 and
            // subtracts the truncated 16 each time. The total goes from 40 to 24 to 8, which gives
            // two ticks and carries 8 ms forward.
            while (elapsedTime > 1000 / FRAMERATE)
            {
                elapsedTime -= (long)(1000 / FRAMERATE);

                for (int i = 0; i < animationlength; i++)
                {
                    if (anims[i].Done)
                    {
                        // A finished animation is removed instead of stepped. On later ticks of
                        // the same call it is still in anims, and removing it again from the
                        // ArrayList does nothing.
                        animations.Remove(anims[i]);
                    }
                    else
                        anims[i].Step();
                }
            }

            // lastTime moves only here, so the next delta covers everything since this call read
            // the clock.
            lastTime = currentTime;


            PreStep();

            DateTimeModified = DateTime.Now;

            for (int j = 0; j < getDeviceCount(); j++)
            {
                // find shape which should receive button events!
                DialogueDevice wd = getDeviceByIndex(j);
                if (wd.Enabled)
                {
                    GenerateEvents(this, wd, MyMatrix);

                    // generate on move
                    if (wd.OldPosition != wd.Position)
                        wd.OnMove(wd);
                    // A connector counts as moved when either end differs from its old position.
                    // With several enabled devices, a moved connector gets one OnMove per device.
                    Connector[] connectors = getConnectors();
                    foreach (Connector cn in connectors)
                        if (cn.PositionStart != cn.OldPositionStart || cn.PositionEnd != cn.OldPositionEnd)
                            cn.OnMove(wd);

                }
            }

            // help alwaysOnTop objects
            Shape lastchild = GetLastChildNode();
            while (lastchild != null)
            {
                if (lastchild.AlwaysOnTop)
                    lastchild.ToFront();
                lastchild = lastchild.PreviousNode;
            }

            PostStep();
            GC.Collect();
        }

        public List<Shape> GetMarkedForInvalidation()
        {
            Shape[] shapes = GetChildrenRecursive();
            var marked = from s in shapes where s.IsMarkedForValidation == true select s;
            var result = marked.ToList();
            // Devices are appended after the filtered shapes whether or not they are marked.
            foreach (Shape sh in devices)
            {
                result.Add(sh);
            }
            return result;
        }
            /// <summary>
            /// Generates the device events for a shape and its children. The children are visited first; the first one that handles an event stops the chain.
            /// Otherwise the shape itself receives the over, click, drag and release events of the device.
            /// </summary>
            /// <param name="wd"></param>
        private bool GenerateEvents(Shape s, DialogueDevice wd, Matrix m)
        {
            // A disabled shape ends the walk for itself and all its children and reports no event.
            if (!s.Enabled) return false;
            // While a device drags a shape, that shape's children are skipped for this device.
            if (wd.Dragging!=null && wd.Dragging==s.Parent)
                return false;
            Shape child=s.GetFirstChildNode();
            // Each handler overwrites _event, so the value returned is that of the last handler
            // that ran, or false if none ran.
            bool _event = false;
            // The hit test maps the device position into this level's space with the inverse of m,
            // and it is taken before the children run.
            bool inarea = s.InArea(wd.Position.Multiplied(m.Inversed()) );
            while (child!=null)
            {
                
                // Children get m shifted by this shape's translation only. The first child that
                // reports an event ends the walk with true, so this shape and its later siblings
                // get nothing.
                _event = GenerateEvents(child, wd, m.Translated(s.MyMatrix.TranslateVector() ));
                if (_event)
                    return true;
                child=child.NextNode;
            }


            // generate events based upon devices position
            if (inarea)
            {
                _event = s.OnDeviceOver(wd);
                // When the device moves from one shape to another, the old shape gets OnDeviceOut
                // once before DeviceOverLast is replaced.
                if (wd.DeviceOverLast != null && wd.DeviceOverLast != s)
                    wd.DeviceOverLast.OnDeviceOut(wd);
                wd.DeviceOverLast = s;
            }


            bool btnStateAnyButtonDown = false;
            // Buttons are counted from 0 to ButtonCount - 1, as the device holds them.
            for (int bc = 0; bc < wd.ButtonCount; bc++)
            {

                // first check if its clicked...
                if (wd.isClicked(bc) && wd.GetButtonState(bc) == DialogueDevice.BUTTONSTATE_DOWN)
                {
                    // A press counts as a click while its flag is still set, and it reaches this
                    // shape only if the device is over it; that shape then becomes the selection.
                    if (inarea)
                    {
                        _event = s.OnClick(wd, bc);
                        wd.SelectedShape = s;
                    }
                }

                // then check if the button is down on we are dragging something...
                if (!wd.isClicked(bc) && wd.GetButtonState(bc) == DialogueDevice.BUTTONSTATE_DOWN && s.OwnerDevice == wd)
                {
                    // Once the click flag is cleared, a held button drags only the shape whose
                    // OwnerDevice is this device, whether or not the device is over it.
                    wd.Dragging = s;
                    _event = s.OnDrag(wd, bc);
                }

                if (s.OldPosition != s.Position) s.OnMove(wd);

                if (wd.GetButtonState(bc) == DialogueDevice.BUTTONSTATE_DOWN) btnStateAnyButtonDown = true;

            }
            // Release fires once no button is down. The drop target is found first, because
            // FindDropTarget reads Dragging, and then Dragging and OwnerDevice are cleared.
            if (!btnStateAnyButtonDown && s.OwnerDevice == wd)
            {
                FindDropTarget(wd.Dragging, wd, m);
                wd.Dragging = null;
                _event = s.OnRelease(wd);
                s.OwnerDevice = null;
            }
            // return true if anything is happening
            return _event;
        }

        protected void FindDropTarget(Shape droppedshape, DialogueDevice d, Matrix m)
        {
            // Candidates are all descendants of the scene, not only the released shape's siblings,
            // and each is tested against the position mapped through the inverse of m.
            Shape[] shapes = GetChildrenRecursive();
            foreach (Shape s in shapes)
            {
                // A null dropped shape finds no target, and the dropped shape is never offered to
                // itself.
                if (droppedshape != null && s != droppedshape)
                {
                    bool dropOn = s.InArea(d.Position.Multiplied(m.Inversed()));
                    if (dropOn)
                    {
                        droppedshape.OnDrop(s, d);
                        // Each hit shape and the dropped shape are told of the drop. The search
                        // stops at the first target whose OnDroppedOn returns true, and otherwise
                        // it continues through the remaining shapes.
                        if (s.OnDroppedOn(droppedshape, d))
                            break;
                    }
                }
            }
        }

        public override XmlNode ToXml(XmlDocument doc)
        {
            XmlNode node = base.ToXml(doc);

            XmlNode attr=doc.CreateNode(XmlNodeType.Attribute, "isactive", string.Empty);
            attr.Value=this.IsActive.ToString();
            node.Attributes.SetNamedItem(attr);

            Connector[] connectorlist = getConnectors();
            if (connectorlist.Length > 0)
            {
                attr=doc.CreateNode(XmlNodeType.Element, "connectors", string.Empty);
                node.AppendChild(attr);
                foreach (Connector c in connectorlist)
                {
                    XmlNode connectornode = c.ToXml(doc);
                    if (connectornode != null)
                        attr.AppendChild(connectornode);
                }
            }
            return node;
        }

        public override void FromXml(XmlNode node, SceneManager scenemanager)
        {
            base.FromXml(node, scenemanager);
            foreach (XmlNode subnode in node.ChildNodes)
            {
                if (subnode.Name == "connectors")
                {
                    foreach (XmlNode n in subnode.ChildNodes)
                    {
                        // Each child element's name picks the object from the scene manager; names
                        // that give null, or give something other than a Connector, are skipped.
                        IPersistable p = scenemanager.GetObject(n.Name);
                        if (p != null && p is Connector)
                        {
                            ((Connector)p).FromXml(n, scenemanager, this);
                            addConnector((Connector)p);
                        }
                    }

                }
            }
        }

        public override IPersistable Create()
        {
            return new DialogueScene();
        }

        public override string DialogueObjectType
        {
            get { return "scene"; }
        }

        public override bool OnDrag(DialogueDevice device, int buttonindex)
        {
            return false;
        }
        public override bool OnClick(DialogueDevice device, int buttonindex)
        {
            return false;
        }

    }
}
