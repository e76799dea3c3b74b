using System;
using System.Drawing;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using DialogueEngine.View;
using DialogueEngine.Interfaces;
using System.Xml;
using Rectangle = System.Drawing.Rectangle;
namespace DialogueEngine.Objects
{
	/// <summary>
	/// This is the base class for a shape on the screen
	/// It is used as a container for child nodes and enables
	/// you to insert a shape anywhere in the tree.
	/// </summary>
	/// <remarks>
	/// It handles the following events
	///		OnClick(device, buttonindex):		Enables DialogueDevice drag of a shape (can be overriden)
	///		OnDrag(device, buttonindex):		Enables DialogueDevice move of a shape (can be overriden)
	///		OnRelease(device):					Disables the drag & move events (can be overriden)
	/// </remarks>
	public class Shape : IConnectable, ICloneable, IComparable, IVoteable, IMoveableShape, IShape, IPersistable, IDisposable
	{
		// tree list functionality (ordered)
		private Shape previousnode;
		private Shape nextnode;
		public virtual Shape PreviousNode
		{
			get { return previousnode; }
			set { previousnode = value; }
		}
		public virtual Shape NextNode
		{
			get { return nextnode; }
			set { nextnode = value; }
		}
		/// <summary>
		/// Returns the element on the top of the tree
		/// </summary>
		/// <returns></returns>
		public Shape GetLastChildNode()
		{
			// Starts from any child and walks NextNode to the end of the list. Returns null when
			// there are no children.
			Shape[] temp = GetChildren();
			if (temp.Length > 0)
			{
				Shape retval = temp[0];
				while (retval.NextNode != null)
					retval = retval.NextNode;
				return retval;
			}
			return null;

		}
		/// <summary>
		/// Returns the element on the bottom of the tree
		/// </summary>
		/// <returns></returns>
		public Shape GetFirstChildNode()
		{
			Shape[] temp = GetChildren();
			if (temp.Length > 0)
			{
				Shape retval = temp[0];
				while (retval.PreviousNode != null)
					retval = retval.PreviousNode;
				return retval;
			}
			return null;
		}
		/// <summary>
		/// Returns the first node in the tree (parent < child[0] < child[child.length-1]) < child::child[0] < child::child[child.length-1] < parent::child[0] < parent::child[child.length-1] ....
		/// </summary>
		/// <returns></returns>
		public Shape GetFirstNode()
		{
			Shape retval = this;
			while (retval.PreviousNode != null)
				retval = retval.PreviousNode;
			return retval;
		}
		/// <summary>
		/// Returns the last node in the tree (parent < child[0] < child[child.length-1]) < child::child[0] < child::child[child.length-1] < parent::child[0] < parent::child[child.length-1] ....
		/// </summary>
		/// <returns></returns>
		public Shape GetLastNode()
		{
			Shape retval = this;
			while (retval.NextNode != null)
				retval = retval.NextNode;
			return retval;
		}
		/// <summary>
		/// Inserts this node before s
		/// </summary>
		/// <param name="s">Then node before this node</param>
		private void InsertBeforeNode(Shape s)
		{
			if (s == null)
				return;
			// This shape's previous link is read from s before s is relinked, so the order of
			// these steps matters.
			this.NextNode = s;
			this.PreviousNode = s.PreviousNode;
			if (PreviousNode != null)
				PreviousNode.NextNode = this;
			NextNode.PreviousNode = this;
		}
		/// <summary>
		/// Inserts this node after s
		/// </summary>
		/// <param name="s">The node before this node</param>
		private void InsertAfterNode(Shape s)
		{
			if (s == null)
				return;
			this.PreviousNode = s;
			this.NextNode = s.NextNode;
			if (NextNode != null)
				NextNode.PreviousNode = this;
			PreviousNode.NextNode = this;
		}
		/// <summary>
		/// Deletes this node
		/// </summary>
		private void DeleteNode()
		{
			if (PreviousNode != null)
				PreviousNode.NextNode = NextNode;
			if (NextNode != null)
				NextNode.PreviousNode = PreviousNode;
			// The detached node's own links are cleared, so it can no longer reach its old
			// neighbours.
			PreviousNode = null;
			NextNode = null;
		}
		/// <summary>
		/// Moves the shape to top
		/// </summary>
		public void ToFront()
		{
			// Front of the node list is the top of the stack, since Render draws children from the
			// last node back to the first. The first node is found before DeleteNode, because
			// after unlinking this shape can no longer reach the list. If this shape is already
			// first it stays put; going on would insert it before itself.
			Shape n = GetFirstNode();
			if (n == this)
				return;
			DeleteNode();

			if (AlwaysOnTop == false)
			{
				// Ordinary shapes go in front of the first node that isn't always on top, so they
				// never cover always-on-top shapes. If every node is always on top, the walk ends
				// on the last node and the shape goes just before it.
				while (n.NextNode != null && n.AlwaysOnTop == true)
				{
					n = n.NextNode;
				}
				InsertBeforeNode(n);
			}
			else
			{
				// Always-on-top shapes are ordered among themselves by ZIndex, higher nearer the
				// front, with ties going to the later Created time. The walk stops at the first
				// node this shape outranks, the first node not always on top, or the last node.
				while (n.AlwaysOnTop == true && (ZIndex < n.ZIndex || (ZIndex == n.ZIndex && this.Created < n.Created)) && n.NextNode != null)
				{
					n = n.NextNode;
				}
				// Stopping short of the end means n is where this shape belongs, so it goes in
				// front of n. At the last node the rank test runs once more to choose between
				// before and after it.
				if (n.NextNode != null)
				{
					InsertBeforeNode(n);
				}
				else if (ZIndex < n.ZIndex || (ZIndex == n.ZIndex && this.Created < n.Created))
				{
					InsertAfterNode(n);
				}
				else
					InsertBeforeNode(n);
			}
		}
		/// <summary>
		/// This variable is updated by the onclick event, and represents difference 
		/// </summary>
		private Position clickeddifPosition;
		public Position ClickedPositionDiff
		{
			get { return clickeddifPosition; }
			set { clickeddifPosition = value; }
		}
		/// <summary>
		/// Which device is controlling this shape.
		/// </summary>
		private DialogueDevice ownerdevice = null;
		public DialogueDevice OwnerDevice
		{
			get { return ownerdevice; }
			set { ownerdevice = value; }
		}
		/// <summary>
		/// Buttions clicked events
		/// </summary>
		/// <param name="device">The device the user is using</param>
		/// <param name="buttonindex">Button index</param>
		/// <returns>If the object accepts the event, if false tha event is up in the tree accepted or lost</returns>
		public virtual bool OnClick(DialogueDevice device, int buttonindex)
		{
			// Only the first device to click claims the shape. Other devices get false until
			// OnRelease clears the owner.
			if (ownerdevice == null)
			{
				// Records the offset from the device to the shape's origin, so dragging keeps the
				// grab point under the device. For example, a shape at (100,50) clicked at
				// (120,60) stores (-20,-10); moving the device to (200,100) then places the shape
				// at (180,90).
				this.clickeddifPosition = this.Position - device.Position;
				ownerdevice = device;
				ToFront();
				if (Parent != null)
					Parent.ToFront();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Higher levels of customization, changes y position of shape if it is moved along the y-axiz
		/// </summary>
		/// <param name="device">The device that controles this shape ()</param>
		/// <returns>If the event is accepted not...</returns>
		public virtual bool OnMove(DialogueDevice device)
		{
			// Should validate, because the shape is moved
			MarkForValidation();
			return false;
		}
		public virtual bool OnResize(Dimension newDimension)
		{
			// Should valdate, because the shape is resized
			MarkForValidation();
			return true;
		}
		public virtual bool OnDeviceOver(DialogueDevice device)
		{
			// Marks only when the first device arrives. Further devices over an already hovered
			// shape don't trigger a redraw.
			if (!this.IsHovered)
				// Should validate, if the state is changing
				MarkForValidation();
			AddHoverDevice(device);
			return true;
		}
		/// <summary>
		/// Internal table, to keep track of whom are hovering over the shape
		/// </summary>
		private Hashtable hovertable;
		/// <summary>
		/// Add device to the hovering table
		/// </summary>
		/// <param name="device">Device</param>
		protected void AddHoverDevice(DialogueDevice device)
		{
			// Each device is counted once, and IsHovered stays true while any device remains.
			if (!hovertable.Contains(device))
				hovertable.Add(device, true);
		}
		/// <summary>
		/// Remove device from the hovering table
		/// </summary>
		/// <param name="device">Device</param>
		protected void RemoveHoverDevice(DialogueDevice device)
		{
			if (hovertable.Contains(device) == true)
			{
				hovertable.Remove(device);
				if (!this.IsHovered)
					// Should ValIdate, if the state is switching
					MarkForValidation();
			}
		}
		/// <summary>
		/// Unique id for the object
		/// </summary>
		private Guid id;
		/// <summary>
		/// Unique identifier of the object
		/// </summary>
		public Guid Id
		{
			get { return id; }
			set { id = value; }
		}
		/// <summary>
		/// Device changes
		/// </summary>
		/// <param name="device">The device that gets in contact with the shape</param>
		/// <returns>If the event is propegated down the tree</returns>
		public virtual bool OnDeviceOut(DialogueDevice device)
		{
			RemoveHoverDevice(device);
			// Marks whenever no device is left, even if the device wasn't recorded.
			if (!this.IsHovered)
				// Should Validate, if the state is changed
				MarkForValidation();
			return true;
		}
		/// <summary>
		/// This event is fired when we have onclickdrag (2. click). It
		/// updates the position, to be the position of the device + the diff
		/// </summary>
		/// <param name="device"></param>
		/// <param name="buttonindex"></param>
		/// <returns></returns>
		public virtual bool OnDrag(DialogueDevice device, int buttonindex)
		{
			// With no stored offset there was no preceding click, so the drag is refused.
			if (clickeddifPosition == null)
				return false;
			// While the same device drags the parent, the child must not move itself; its position
			// is relative to the parent, so it already follows.
			if (this.Parent != null)
				if (device.Dragging == Parent)
					return false;
			SetPosition(device.Position + clickeddifPosition);
			return true;
		}
		/// <summary>
		/// Called when someone drops this object on someone
		/// </summary>
		/// <param name="device">Whom it is dropped on</param>
		/// <returns></returns>
		public virtual bool OnDrop(Shape dropdestination, DialogueDevice device)
		{

			// Base shapes accept being dropped but refuse other shapes dropped on them
			// (OnDroppedOn returns false).
			return true;
		}
		/// <summary>
		/// Called when this object gets another shape dropt on
		/// </summary>
		/// <param name="droppedshape">Who got dropped on us</param>
		/// <param name="device">the device that dropped it</param>
		/// <returns></returns>
		public virtual bool OnDroppedOn(Shape droppedshape, DialogueDevice device)
		{

			return false;
		}

		/// <summary>
		/// This event fires when someone lets go of the shape
		/// </summary>
		/// <param name="device">The device that lets go of the shape</param>
		/// <returns></returns>
		public virtual bool OnRelease(DialogueDevice device)
		{
			ownerdevice = null;
			// Should Validate, if the state is switching
			MarkForValidation();
			return true;
		}
		/// <summary>
		/// This event fires when someone changes the text of the shape
		/// </summary>
		/// <param name="newvalue">The new value for our text</param>
		/// <returns></returns>
		public virtual bool OnTextChanged(string newvalue)
		{
			// Should Validate, if the state is switching
			MarkForValidation();
			return true;
		}
		/// <summary>
		/// Temporary field for propeties added by code
		/// Use this field to keep track of your styles
		/// </summary>
		private Hashtable myproperty;
		/// <summary>
		/// Sets a key in the property table to a value
		/// </summary>
		/// <param name="name">The name of the key</param>
		/// <param name="p">The value, object can be anything</param>
		public void setProperty(string name, object p)
		{
			if (myproperty == null)
				myproperty = new Hashtable();

			myproperty[name] = p;
		}
		/// <summary>
		/// Gets a  property based on the name of the key
		/// </summary>
		/// <param name="name">The name of the property to return</param>
		/// <returns></returns>
		public object getProperty(string name)
		{
			if (myproperty == null)
				myproperty = new Hashtable();
			// A missing key returns null.
			return myproperty[name];
		}
		/// <summary>
		/// Adds the device as the selected owner of this shape
		/// </summary>
		/// <param name="owner">The device(mouse) to sleect the shape</param>
		public void Select(DialogueDevice owner)
		{
			selectedowner = owner;
		}
		/// <summary>
		/// Clears the currently selected owner
		/// </summary>
		public void DeSelect()
		{
			selectedowner = null;
		}

		/// <summary>
		/// Which device has selected this shape
		/// </summary>
		private DialogueDevice selectedowner;
		/// <summary>
		/// Returns whether a DialogueDevice has selected this shape
		/// </summary>
		public bool IsSelected
		{
			get
			{
				return !(selectedowner == null);
			}
		}
		public DialogueDevice SelectedOwner
		{
			get { return selectedowner; }
		}
		private Shape parent = null;
		/// <summary>
		/// The child shapes of this shape
		/// </summary>
		private ArrayList children;
		/// <summary>
		/// The size of the shape
		/// </summary>
		private Dimension mydimension;
		/// <summary>
		/// The 4x4 matrix presentation of the rotation, scale and the position of this shape
		/// </summary>
		private Matrix myMatrix;

		/// <summary>
		/// 3d positioning of the shape
		/// </summary>
		private Vector scale;
		private double rotation;
		private bool visible, enabled;

		public Matrix MyMatrix
		{
			// Rebuilt from Rotation, Position and Scale on every read, so changes made through
			// those properties show up.
			get { myMatrix.Update(Rotation, Position, scale); return myMatrix; }
			set { myMatrix = value; }
		}

		/// <summary>
		/// Gets the dimension of the shape
		/// </summary>
		public Dimension Dimension
		{
			get { return mydimension; }
			set { oldDimension = mydimension; mydimension = value; }
		}
		/// <summary>
		/// OnResize should be placed here to test the objects constrains (shoud be used to font, and graphical limitations)
		/// </summary>
		/// <param name="width"></param>
		/// <param name="height"></param>
		public virtual void SetDimension(float width, float height)
		{
			// The old size is captured before OnResize runs, so the base OnResize marks the area
			// of the old size. A subclass that returns false from OnResize keeps the current size.
			oldDimension = new Dimension(mydimension.Width, mydimension.Height);
			if (OnResize(new Dimension(width, height)) == false)
				return;
			else
			{
				mydimension.Width = width;
				mydimension.Height = height;
			}
		}
		/// <summary>
		/// Gets the scale vector of the shape
		/// </summary>
		public Vector Scale
		{
			get { return scale; }
			set { scale = value; }
		}
		/// <summary>
		/// Gets the rotation of the shape
		/// </summary>
		public double Rotation
		{
			get { return rotation; }
			set { rotation = value; }
		}

		/// <summary>
		/// Gets o sets whether the shape shape will render itself
		/// </summary>
		public bool Visible
		{
			get { return visible; }
			set { visible = value; }
		}

		/// <summary>
		/// Gets or sets whether the shape is enabled
		/// </summary>
		public bool Enabled
		{
			get { return enabled; }
			set { enabled = value; }
		}
		/// <summary>
		/// Caret position
		/// </summary>
		private int caretposition;
		/// <summary>
		/// Determines if a Position is in a shapes absolute area
		/// </summary>
		/// <param name="p"></param>
		/// <returns></returns>
		public virtual bool InArea(Position p)
		{
			// The point is brought into the shape's local frame: translated, rotated by Rotation,
			// then divided by Scale. For example, with the shape at (10,10), scale 2 and size
			// 50x30, the point (60,40) becomes (25,15), which is inside. Points on the right and
			// bottom edges count as inside, and there is no upper limit on Z.
			Position pp = p - this.Position;
			pp.Rotate(Rotation);
			pp.Set(
				pp.X / Scale.X,
				pp.Y / Scale.Y,
				pp.Z / Scale.Z);
			if (pp.X < 0)
				return false;
			else if (pp.Y < 0)
				return false;
			else if (pp.Z < 0)
				return false;
			else
				return (pp.X <= this.Dimension.Width && pp.Y <= this.Dimension.Height);
		}
		/// <summary>
		/// Returns the absolute position relative to the parent element
		/// </summary>
		public Position AbsPosition
		{
			get
			{
				if (Parent != null)
					return Parent.AbsPosition + Position;
				return Position;
			}
		}
		/// <summary>
		/// Returns the position of the shape + the dimension
		/// </summary>
		public Position BottomRightBack
		{
			get { return new Position(Position.X + Dimension.Width, Position.Y + Dimension.Height, Position.Z + Dimension.Depth); }
		}
		/// <summary>
		/// Returns the position of the shape + dimension height and depth
		/// </summary>
		/// <returns></returns>
		public Position BottomLeftBack
		{
			get { return new Position(Position.X, Position.Y + Dimension.Height, Position.Z + Dimension.Depth); }
		}
		/// <summary>
		/// Returns the position of the shape + dimension width and depth
		/// </summary>
		public Position TopRightBack
		{
			get { return new Position(Position.X + Dimension.Width, Position.Y, Position.Z + Dimension.Depth); }
		}
		/// <summary>
		/// Ensures that the shape is big enough to fulfill it's contents
		/// </summary>
		public void Blow()
		{
			// The size becomes the largest bottom-right corner among the children, measured from
			// this shape's origin, so it can shrink as well as grow. For example, children at
			// (10,10) sized 20x20 and at (40,0) sized 10x50 give 50x50. Z is tracked but not
			// applied.
			if (children.Count < 1)
				return;
			Shape[] temp = GetChildren();
			Position p = null;
			foreach (Shape s in temp)
			{
				if (p == null)
				{
					p = new Position(s.BottomRightBack);
					continue;
				}
				if (s.BottomRightBack.X > p.X)
					p.SetX(s.BottomRightBack.X);
				if (s.BottomRightBack.Y > p.Y)
					p.SetY(s.BottomRightBack.Y);
				if (s.BottomRightBack.Z > p.Z)
					p.SetZ(s.BottomRightBack.Z);

			}
			SetDimension(p.X, p.Y);
		}
		/// <summary>
		/// Sorting function for the shapes, needs to be used if we want to make functions that
		/// should handle sorting shapes geometricly
		/// </summary>
		/// <param name="sf">A sorting function</param>
		/// <returns>Returns an array of sorted positions</returns>
		public virtual Position[] Sort(SortFunction sf)
		{
			sf.Shapes = GetChildren();
			sf.ParentShape = this;
			return sf.Sort();
		}
		/// <summary>
		/// Ranking of the shapes, only points on one axiz combined with two sortings, one for each axiz
		/// </summary>
		/// <param name="rf">Rank function</param>
		public virtual void Rank(RankFunction rf)
		{
			rf.Shapes = GetChildren();
			rf.Rank();
		}
		/// <summary>
		/// Returns the object's center point
		/// </summary>
		public Position Center
		{
			get
			{
				// Halves the size on each axis. For example, a shape at (10,20) sized 100x40 has
				// its center at (60,40). The setter ignores Z.
				return new Position(Position.X + Dimension.Width / 2, Position.Y + Dimension.Height / 2, Position.Z + Dimension.Depth / 2);
			}
			set
			{
				SetPosition(value.X - Dimension.Width / 2, value.Y - Dimension.Height / 2);
			}
		}
		/// <summary>
		/// Move the caret to the left
		/// </summary>
		public void CaretLeft()
		{
			if (caretposition > 0)
				caretposition--;
		}
		/// <summary>
		/// Move the caret to the right
		/// </summary>
		public void CaretRight()
		{
			// The caret may sit one past the last character, at Text.Length, but no further.
			if (caretposition > Text.Length - 1)
				return;
			caretposition++;
		}
		public int CaretPosition
		{
			get { return caretposition; }
			set { caretposition = value; }
		}
		private string text = "";
		/// <summary>
		/// Gets or sets the text for this shape
		/// </summary>
		public virtual string Text
		{
			get
			{
				return text;
			}
			set
			{
				// The setter runs only for a changed value. OnTextChanged may veto the change, and
				// after a change the caret moves to the end.
				if (text != value && OnTextChanged(value))
				{
					text = value;
					caretposition = text.Length;
				}

			}
		}
		/// <summary>
		/// Appends one character to the Text
		/// </summary>
		/// <param name="c">The character to insert</param>
		public virtual void AddChar(char c)
		{
			// Goes through the Text setter, so subclass vetoes apply and the caret jumps to the
			// end.
			Text += c;
		}
		/// <summary>
		/// Removes the last character of the Text
		/// </summary>
		public virtual void DeleteChar()
		{
			if (Text.Length == 0)
				return;
			Text = Text.Substring(0, Text.Length - 1);
		}
		public Shape Parent
		{
			get { return parent; }
			set { parent = value; }
		}
		public DialogueScene Scene
		{
			get
			{
				// Walks up the parents until it reaches a DialogueScene. A root shape outside any
				// scene needs SceneManager set, because it falls back to SceneManager.ActiveScene.
				if (Parent is DialogueScene)
					return (DialogueScene)Parent;
				else if (Parent != null)
					return Parent.Scene;
				else
					return this.SceneManager.ActiveScene;
			}
			// Assigns the parent field directly, bypassing AddChild, so the shape is neither added
			// to children nor linked into the sibling list.
			set { parent = value; }
		}
		/// <summary>
		/// Adds a shape as a child of this shape
		/// </summary>
		/// <param name="newShape">The new shape to add as a child</param>
		public void AddChild(Shape newShape)
		{
			// The shape is detached from its parent first, this one included, so it leaves that
			// parent's children and sibling list before being linked here.
			if (newShape.Parent != null)
				newShape.Parent.RemoveChild(newShape);
			newShape.Parent = this;
			// The new child goes in front of the current first child, so the newest child is drawn
			// on top. With no children, n is null and the new child stays unlinked.
			Shape n = GetFirstChildNode();
			newShape.InsertBeforeNode(n);

			children.Add(newShape);
		}
		/// <summary>
		/// Gets the children of this shape as an array
		/// </summary>
		/// <returns>Returns an array of all added childrem in the shape</returns>
		public Shape[] GetChildren()
		{
			int num = children.Count;
			Shape[] retval = new Shape[num];
			if (children.Count > 0)
				children.CopyTo(0, retval, 0, num);
			return retval;
		}
		/// <summary>
		/// Gets all added children from this shape of a certain type
		/// </summary>
		/// <param name="type">The type to get</param>
		/// <returns>Returns an array of the childres of the given type</returns>
		public Shape[] GetChildren(Type type)
		{
			ArrayList list = new ArrayList();
			for (int i = 0; i < children.Count; i++)
			{
				// Matches the exact runtime type only; subclasses are not included.
				if (children[i].GetType() == type)
				{
					list.Add(children[i]);
				}
			}
			Shape[] ret = new Shape[list.Count];
			list.CopyTo(ret);
			return ret;
		}
		/// <summary>
		/// Gets all added children from this shape of certain types
		/// </summary>
		/// <param name="type">The type to get</param>
		/// <returns>Returns an array of the childres of the given type</returns>
		public Shape[] GetChildren(Type[] type)
		{
			ArrayList list = new ArrayList();
			for (int i = 0; i < children.Count; i++)
			{
				for (int j = 0; j < type.Length; j++)
					if (children[i].GetType() == type[j])
					{
						list.Add(children[i]);
					}
			}
			Shape[] ret = new Shape[list.Count];
			list.CopyTo(ret);
			return ret;
		}
		/// <summary>
		/// Gets the name of the class of the children
		/// </summary>
		/// <param name="name">Name of the native class of the children</param>
		/// <returns>Returns an array of the childres of the given type</returns>
		public Shape[] GetChildren(string name)
		{
			ArrayList list = new ArrayList();
			for (int i = 0; i < children.Count; i++)
			{
				if (children[i].GetType().Name == name)
				{
					list.Add(children[i]);
				}
			}
			Shape[] ret = new Shape[list.Count];
			list.CopyTo(ret);
			return ret;
		}
		/// <summary>
		/// Determine if the shape has children
		/// </summary>
		public bool HasChildren
		{
			get { return children.Count > 0; }
		}
		/// <summary>
		/// Counts all children including subchildren
		/// Child A
		///		Child AA
		///		Child AB
		/// Child B
		/// =4
		/// </summary>
		public int ChildCount
		{
			get
			{
				if (children.Count == 0)
					return 0;
				int count = children.Count;
				foreach (Shape s in children)
				{
					count += s.ChildCount;
				}
				return count;
			}
		}
		/// <summary>
		/// Gets all children of a given type recursivly
		/// </summary>
		/// <param name="type">The type</param>
		/// <returns>Returns an array of the childres of the given type</returns>
		public Shape[] GetChildrenRecursive(Type type)
		{
			ArrayList list = new ArrayList();
			Shape[] retval = null;
			for (int i = 0; i < children.Count; i++)
			{
				Shape s = (children[i] as Shape);
				if (s != null)
				{

					if (s.GetType() == type)
						list.Add(s);
					retval = s.GetChildrenRecursive(type);
					list.AddRange(retval);
				}
			}
			retval = new Shape[list.Count];
			list.CopyTo(retval);
			return retval;
		}
		/// <summary>
		/// Gets all children of a given class name recursivly from this shape
		/// </summary>
		/// <param name="name">The name of the type</param>
		/// <returns>Returns an array of the childres of the given type</returns>
		public Shape[] GetChildrenRecursive(string name)
		{
			ArrayList list = new ArrayList();
			Shape[] retval = null;
			// Pre-order: each child comes before its descendants. The copy lets the tree change
			// during the walk.
			foreach (Shape s in children.ToArray())
			{
				if (s.GetType().Name == name)
					list.Add(s);
				retval = s.GetChildrenRecursive(name);
				list.AddRange(retval);
			}
			retval = new Shape[list.Count];
			list.CopyTo(retval);
			return retval;
		}
		/// <summary>
		/// Get all children recursive for all types, from this shape
		/// </summary>
		/// <returns>Returns an array of the children recursive</returns>
		public Shape[] GetChildrenRecursive()
		{
			ArrayList list = new ArrayList();
			Shape[] retval = null;
			Shape[] temp = new Shape[children.Count];
			children.CopyTo(temp);
			foreach (Shape s in temp)
			{
				list.Add(s);
				retval = s.GetChildrenRecursive();
				list.AddRange(retval);
			}
			retval = new Shape[list.Count];
			list.CopyTo(retval);
			return retval;
		}
		/// <summary>
		/// Removes a given shape from this shape
		/// </summary>
		/// <param name="shape">The shape to remove</param>
		public void RemoveChild(Shape shape)
		{
			// The removed shape keeps its own children. Its parent field is cleared and it is
			// unlinked from the node list even if it wasn't in this shape's children.
			children.Remove(shape);
			shape.parent = null;
			shape.DeleteNode();
		}
		/// <summary>
		/// Clears all the children of this shape
		/// </summary>
		public void ClearChildren()
		{
			// Children are cleared only after the loop, because changing an ArrayList while a
			// foreach runs over it throws.
			foreach (Shape s in children)
			{
				s.parent = null;
				s.Dispose();
			}
			children.Clear();
		}

		public Shape()
		{
			children = new ArrayList();
			connectors = new ArrayList();
			mydimension = new Dimension();
			myposition = new Position();
			mydestination = new Position();
			oldPosition = new Position();
			oldDimension = new Dimension();
			hovertable = new Hashtable();
			// The scale is set to (1,1,1) before the matrix is built from it, so a new shape is
			// unscaled.
			myMatrix = new Matrix(scale = new Vector(1, 1, 1));
			AlwaysOnTop = false;
			text = "";
			visible = true;
			Enabled = true;
			// Created breaks ZIndex ties in ToFront and is saved to XML.
			this.Created = DateTime.Now;
			ZIndex = 0;
			Id = System.Guid.NewGuid();
			// A single static Random is shared by all shapes and created by the first shape
			// constructed.
			if (MyRandom == null)
				MyRandom = new Random();
			PreviousNode = null;
			NextNode = null;
			parent = null;
		}
		public int Order;
		public DateTime Created;
		/// <summary>
		/// Temporary random field
		/// </summary>
		public static Random MyRandom;
		#region IMoveableShape Members
		private Position myposition;
		private Position mydestination;
		private Position oldPosition;
		private Dimension oldDimension;
		public bool AlwaysOnTop;
		
		public int ZIndex;
		/// <summary>
		/// Gets the position
		/// </summary>
		public Position Position
		{
			get { return myposition; }
		}
		/// <summary>
		/// Gets the previous position
		/// </summary>
		public Position OldPosition
		{
			get { return oldPosition; }
		}
		/// <summary>
		/// Gets the previous dimension
		/// </summary>
		public Dimension OldDimension
		{
			get { return oldDimension; }
		}
		/// <summary>
		/// Sets the objects position
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		public void SetPosition(float x, float y)
		{
			// The old position is saved before overwriting it, so InvalidateArea covers both
			// places. This overload leaves Z unchanged.
			oldPosition.Set(myposition.X, myposition.Y);
			myposition.Set(x, y);
			myMatrix.Position(myposition);
		}
		public void SetPositionX(float x)
		{
			oldPosition.SetX(myposition.X);
			myposition.SetX(x);
			myMatrix.Position(myposition);
		}
		public void SetPositionY(float y)
		{
			oldPosition.SetY(myposition.Y);
			myposition.SetY(y);
			myMatrix.Position(myposition);
		}
		/// <summary>
		/// Sets the position of the object
		/// </summary>
		/// <param name="pos"></param>
		public void SetPosition(Position pos)
		{
			oldPosition.Set(myposition.X, myposition.Y, myposition.Z);
			myposition.Set(pos.X, pos.Y, pos.Z);
			myMatrix.Position(myposition);
		}
		/// <summary>
		/// Gets or sets the destination of the shape
		/// </summary>
		public Position Destination
		{
			get
			{
				return mydestination;
			}
			set { mydestination = value; }
		}
		/// <summary>
		/// The speed of the shape, always 0
		/// </summary>
		public float Speed
		{
			get
			{
				return 0;
			}
			set
			{

			}
		}
		/// <summary>
		/// Does nothing for the base shape
		/// </summary>
		public void Move()
		{

		}

		#endregion
		#region IPersistable Members
		/// <summary>
		/// The type of the dialogue element, can be used to create an object after the -->dlg saveformat.
		/// </summary>
		public virtual string DialogueObjectType
		{
			get { return "shape"; }
		}
		/// <summary>
		/// Create a new object of the type of this object
		/// </summary>
		/// <returns></returns>
		public virtual IPersistable Create()
		{
			return new Shape();
		}
		private SceneManager mySceneManager;
		/// <summary>
		/// The object can be identified through it's scene manager if it's scene is null
		/// </summary>
		public SceneManager SceneManager
		{
			get { return mySceneManager; }
			set { mySceneManager = value; }
		}
		/// <summary>
		/// Saves the object to xml
		/// </summary>
		/// <param name="doc">The document is the factory pattern for xmlnode</param>
		/// <returns>returns an element object</returns>
		public virtual XmlNode ToXml(XmlDocument doc)
		{
			XmlElement t = doc.CreateElement(DialogueObjectType);
			XmlNode node;

			// Saved as whole seconds since 1970-01-01, so fractions of a second are lost on a
			// round trip. For example, a shape created at 1970-01-02 00:00:01.6 is saved as
			// "86402".
			TimeSpan ts = Created - new DateTime(1970, 1, 1, 0, 0, 0);
			double created = Math.Round(ts.TotalSeconds, 0);
			node = doc.CreateNode(XmlNodeType.Attribute, "created", string.Empty);
			node.Value = created.ToString();
			t.Attributes.SetNamedItem(node);

			t.AppendChild(Position.ToXml(doc));
			t.AppendChild(Dimension.ToXml(doc));
			node = doc.CreateNode(XmlNodeType.Attribute, "visible", string.Empty);
			node.Value = Visible ? "true" : "false";
			t.Attributes.SetNamedItem(node);
			node = doc.CreateNode(XmlNodeType.Attribute, "enabled", string.Empty);
			node.Value = Enabled ? "true" : "false";
			t.Attributes.SetNamedItem(node);
			node = doc.CreateNode(XmlNodeType.Attribute, "id", string.Empty);
			node.Value = Id.ToString();
			t.Attributes.SetNamedItem(node);
			node = doc.CreateNode(XmlNodeType.Element, "text", string.Empty);
			XmlNode txt = doc.CreateNode(XmlNodeType.Text, "", string.Empty);
			txt.Value = Text;
			node.AppendChild(txt);
			t.AppendChild(node);
			IVoteObject[] votes;
			if (VoteCount > 0)
			{
				node = doc.CreateNode(XmlNodeType.Element, "votes", string.Empty);
				t.AppendChild(node);
				votes = GetVotes();
				foreach (IVoteObject v in votes)
					node.AppendChild(v.ToXml(doc));
			}
			Shape[] elements = GetChildren();
			if (elements.Length > 0)
			{
				node = doc.CreateNode(XmlNodeType.Element, "elements", string.Empty);
				t.AppendChild(node);
				foreach (Shape s in elements)
				{
					XmlNode cn = s.ToXml(doc);
					if (cn != null)
						node.AppendChild(cn);
				}
			}

			return t;
		}
		/// <summary>
		/// Loads the object from a non-null node
		/// </summary>
		/// <param name="node">The parent node the object should be loaded from</param>
		/// <param name="scenemanager">Gives access to the scenemanaer's objects factory to create childs-objects</param>
		public virtual void FromXml(XmlNode node, SceneManager scenemanager)
		{
			if (node.Attributes["created"] != null)
			{
				double created;
				try
				{
					created = Double.Parse(node.Attributes["created"].Value);
					// Multiplying by the ticks in a second undoes the whole-second count written
					// by ToXml. For example, 86401 gives 864,010,000,000 ticks, which is one day
					// and one second after 1970-01-01.
					Created = new DateTime(1970, 1, 1, 0, 0, 0) + new TimeSpan((long)(created * TimeSpan.TicksPerSecond));
				}
				catch { }
			}
			if (node.Attributes["visible"] != null)
			{
				// Any value other than exactly "true" makes the shape invisible.
				this.Visible = node.Attributes["visible"].Value == "true";
			}
			if (node.Attributes["enabled"] != null)
			{
				this.Enabled = node.Attributes["enabled"].Value == "true";
			}
			if (node.Attributes["id"] != null)
			{
				try
				{
					// An unreadable id or created value is ignored, and the value set by the
					// constructor is kept.
					this.Id = new Guid(node.Attributes["id"].Value);
				}
				catch { }
			}
			// Elements are matched by name. Votes and child elements are built by the scene
			// manager's factory from the element name, which ToXml writes as DialogueObjectType.
			foreach (XmlNode n in node.ChildNodes)
			{
				if (n.Name == "text")
				{
					Text = n.InnerText;
				}
				if (n.Name == "position")
				{
					Position.FromXml(n, scenemanager);
				}
				if (n.Name == "dimension")
				{
					Dimension.FromXml(n, scenemanager);
				}
				if (n.Name == "votes")
				{
					foreach (XmlNode cn in n.ChildNodes)
					{
						IPersistable v = scenemanager.GetObject(cn.Name);
						if (v != null && v is IVoteObject)
						{
							v.FromXml(cn, scenemanager);
							AddVote((IVoteObject)v);
						}
					}
				}
				if (n.Name == "elements")
				{
					// Each loaded child passes through AddChild and goes in front, so after
					// loading the last element in the XML is drawn on top.
					foreach (XmlNode cn in n.ChildNodes)
					{
						IPersistable v = scenemanager.GetObject(cn.Name);
						if (v != null && v is Shape)
						{
							v.FromXml(cn, scenemanager);
							AddChild((Shape)v);
						}
					}
				}
			}
		}
		#endregion
		#region IConnectable Members
		private ArrayList connectors;
		/// <summary>
		/// Gets all connectors of this shape
		/// </summary>
		/// <returns></returns>
		public Connector[] getConnectors()
		{
			Connector[] s = new Connector[connectors.Count];
			connectors.CopyTo(s);
			return s;
		}
		/// <summary>
		/// Adds an connection to the shape
		/// </summary>
		/// <param name="sc"></param>
		public void addConnector(Connector sc)
		{
			connectors.Add(sc);
		}
		/// <summary>
		/// Removes the connection to the shape
		/// </summary>
		/// <param name="sc"></param>
		public void removeConnector(Connector sc)
		{
			connectors.Remove(sc);
		}
		#endregion
		#region ICloneable Members
		/// <summary>
		/// Clone the shape
		/// </summary>
		/// <returns></returns>
		public virtual object Clone()
		{
			// A new Id and Created time are assigned. Children, votes and connectors are not
			// copied.
			Shape o = new Shape();
			o.SetPosition(Position);
			o.Dimension = new Dimension(Dimension);
			o.Text = text;
			return o;
		}

		#endregion

		#region ICompareable Members
		/// <summary>
		/// Compares two shapes by their order
		/// </summary>
		/// <param name="obj">An object to test</param>
		/// <returns></returns>
		public int CompareTo(object obj)
		{
			if (obj is Shape)
			{
				Shape s = (Shape)obj;
				// Orders shapes by Order, ascending. Objects that aren't shapes compare as equal.
				return Order - s.Order;
			}
			else
				return 0;
		}

		#endregion
		#region IVoteable Members
		public virtual void AddVote(IVoteObject ivob)
		{
			if (ivob != null)
			{
				ivob.Container = this;
				this.VoteContainer.AddVote(ivob);
			}
		}
		public virtual void RemoveVote(IVoteObject ivob)
		{
			if (ivob != null)
			{
				ivob.Container = null;
				this.VoteContainer.RemoveVote(ivob);
			}
		}
		public virtual void AddVote(IVoteObject ivob, int nr)
		{
			if (ivob != null)
			{
				// A fresh instance is created for each of the nr votes. An nr of zero or less adds
				// nothing.
				for (int i = 0; i < nr; i++)
				{
					ivob = (IVoteObject)ivob.Create();
					ivob.Container = this;
					this.VoteContainer.AddVote(ivob);
				}
			}
		}
		public int getVoteCount(IVoteObject objtype)
		{
			return this.VoteContainer.getVoteCount(objtype);
		}
		public int getVoteWeight(IVoteObject objtype)
		{
			return this.VoteContainer.getVoteWeight(objtype);
		}
		public int getVoteWeightRecursivly(IVoteObject objtype)
		{
			int weight = this.VoteContainer.getVoteWeight(objtype);
			foreach (Shape s in this.GetChildrenRecursive())
			{
				weight += s.VoteContainer.getVoteWeight(objtype);
			}

			return weight;
		}
		public void RemoveVotesByOwner(DialogueDevice owner)
		{
			this.VoteContainer.RemoveVotesByOwner(owner);
		}

		public void RemoveVoteByOwner(DialogueDevice owner)
		{
			this.VoteContainer.RemoveVoteByOwner(owner);
		}

		public void ClearVotes()
		{
			this.VoteContainer.ClearVotes();
		}
		public void RemoveVotesByType(IVoteObject ivob)
		{
			this.VoteContainer.RemoveVotesByType(ivob);
		}
		public IVoteObject RemoveVote()
		{
			return this.VoteContainer.RemoveVote();
		}
		public int VoteCount
		{
			get { return this.VoteContainer.VoteCount; }
		}

		#region IVoteable Members


		void IVoteable.RemoveVotesByType(IVoteObject objtype)
		{
			this.VoteContainer.RemoveVotesByType(objtype);
		}
		public IVoteObject[] GetVotesByOwner(DialogueDevice owner)
		{
			return this.VoteContainer.GetVotesByOwner(owner);
		}

		public IVoteObject GetVoteByOwner(DialogueDevice owner)
		{
			return this.VoteContainer.GetVoteByOwner(owner);
		}

		public IVoteObject[] GetVotesByType(IVoteObject obj)
		{
			return this.VoteContainer.GetVotesByType(obj);
		}

		public IVoteObject[] GetVotes()
		{
			return this.VoteContainer.GetVotes();
		}
		#endregion
		/// <summary>
		/// Container for all votes for this shape
		/// </summary>
		private VoteContainer myvotecontainer;
		/// <summary>
		/// Initializes the container if you get it first
		/// </summary>
		public VoteContainer VoteContainer
		{
			get
			{
				if (myvotecontainer == null)
				{
					// Created on first access, using the text the shape has at that moment.
					myvotecontainer = new VoteContainer(text);
				}
				return myvotecontainer;
			}
			set { myvotecontainer = value; }
		}

		#endregion
		/// <summary>
		/// Primary texture
		/// </summary>
		private RenderTexture texture;
		/// <summary>
		/// alternative texture
		/// </summary>
		private RenderTexture texture2;
		public RenderTexture Texture
		{
			get { return texture; }
			set { texture = value; }
		}
		public RenderTexture Texture2
		{
			get { return texture2; }
			set { texture2 = value; }
		}

		public override string ToString()
		{
			return text;
		}
		protected bool IsHovered
		{
			get
			{
				return hovertable.Count > 0;
			}
		}
		/// <summary>
		/// Basic render, that draws a pink rectangle with black outline
		/// </summary>
		/// <param name="target"></param>
		/// <param name="m"></param>
		public virtual void Render(Renderer target, Matrix m)
		{
			// The parent's matrix is combined with this shape's own, so nested shapes inherit the
			// translation, rotation and scale of their ancestors.
			m = MyMatrix.Multiplied(m);
			if (texture != null)
			{
				Texture.Render(m, (int)Dimension.Width, (int)Dimension.Height);
			}
			else
			{
				target.DrawRect(m, (int)Dimension.Width, (int)Dimension.Height, 255, 0, 255, 128);
				target.DrawBox(m, (int)Dimension.Width, (int)Dimension.Height, 0, 0, 0, 255);
			}
			// Children are drawn from the back of the node list to the front, so the front node is
			// drawn last and appears on top. The combined matrix m places them relative to this
			// shape.
			for (Shape s = GetLastChildNode(); s != null; s = s.PreviousNode)
			{
				s.Render(target, m);
			}
		}
		/// <summary>
		/// The area covered by the shape at its old and current position
		/// </summary>
		public virtual Region InvalidateArea
		{
			// The old and current rectangles are joined, so a move repaints both where the shape
			// was and where it is. The extra pixel in each direction covers the outline. For
			// example, a 20x20 shape moved from (10,10) to (30,10) covers x from 10 to 51.
			get { Region retval = new Region(new Rectangle((int)oldPosition.X, (int)oldPosition.Y, (int)Dimension.Width + 1, (int)Dimension.Height + 1));
			retval.Union(new Rectangle((int)Position.X, (int)Position.Y, (int)Dimension.Width + 1, (int)Dimension.Height + 1)); return retval;
			}
		}
		public bool IsMarkedForValidation = false;
		/// <summary>
		/// Marks the shape and adds its area to the scene manager's area to redraw
		/// </summary>
		public void MarkForValidation()
		{
			IsMarkedForValidation = true;
			// Without a scene manager only the flag is set and nothing is queued for redraw.
			if (SceneManager != null)
			{
				// The scene manager's region is shared by every shape, so the union is done under
				// its lock.
				lock (SceneManager.InvalidateArea)
					using (Region area = InvalidateArea)
						SceneManager.InvalidateArea.Union(area);
			}
		}
		public virtual bool MustRender
		{
			get
			{
				lock (SceneManager.InvalidateArea)
				{
					// Needs SceneManager to be set. It reports whether any part of the current
					// rectangle lies in the accumulated redraw area.
					if (SceneManager.InvalidateArea.IsVisible(new Rectangle((int)Position.X, (int)Position.Y, (int)Dimension.Width, (int)Dimension.Height))) return true;
				}

				return false;
			}
		}
		public void Validate()
		{
			// The old position is reset to the current one, so the next InvalidateArea covers only
			// the current rectangle until the shape moves again.
			IsMarkedForValidation = false;
			oldPosition.Set(Position);
		}

		public Shape GetShapeById(string sId)
		{
			try
			{
				Guid id = new Guid(sId);
				return GetShapeById(id);
			}
			catch
			{
				return null;
			}
		}
		public Shape GetShapeById(Guid id)
		{
				// Searches descendants only, not this shape itself. A malformed string in the
				// string overload returns null.
				Shape[] c = GetChildrenRecursive();
				var d = from s in c where s.Id == id select s;
				return d.FirstOrDefault();
		}
		#region IDisposable Members

		public void Dispose()
		{
			Dispose(true);
			
			// Suppressed after Dispose(true), so the finalizer won't run Dispose(false) as well.
			// Subclasses override Dispose(bool) to release resources.
			GC.SuppressFinalize(this);
		}
		~Shape()
		{
			Dispose(false);
		}
		public virtual void Dispose(bool disposing)
		{
			
		}
		#endregion
	}
}
