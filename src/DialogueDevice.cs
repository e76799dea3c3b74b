/*
 * Tracks the up or down state of a pointing device's three buttons and records which shapes the
 * device is over, dragging or has selected, for the scene's event pass to read and update.
 * SetButtonState raises a button's click flag only on an up-to-down change, and the flag stays set
 * until clearClicks resets every button. The device is itself a Shape, so votes it adds name it as
 * their owner.
 */
using System;
using DialogueEngine.Objects;
using DialogueEngine.Interfaces;

namespace DialogueEngine
{
public class DialogueDevice : Shape
    {
        /// <summary>
        /// These are the values stored in buttonstate, and a new bool array starts all false, so
        /// every button begins up.
        /// </summary>
        static public bool BUTTONSTATE_DOWN = true;
	    static public bool BUTTONSTATE_UP = false;

        private bool[] buttonclicked;
        private bool[] buttonstate;

        private int buttoncount;
        private int id;
        private int index;
        private Shape dragging;
        private Shape selectedshape;
        private Shape deviceoverlast;

        public int ButtonCount
        {
            get { return buttoncount; }
        }

        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        public void setClick(int button, bool value)
        {
            // Indexes at or past the end are ignored, but a negative index is not checked and
            // throws IndexOutOfRangeException.
            if (button>=buttonclicked.Length)  return;
            buttonclicked[button]=value;
        }

        public void SetButtonState(int button, bool state)
        {
            if (button >= buttonstate.Length) return;
            // Only a transition counts: setting a button down twice in a row raises its click flag
            // once, and setting it up never clears the flag.
            if (buttonstate[button] == BUTTONSTATE_UP && state == BUTTONSTATE_DOWN) { setClick(button, true); }
            buttonstate[button] = state;
        }
        
        public Shape Dragging
        {
            get { return dragging; }
            set { dragging = value; }
        }

        public Shape SelectedShape
        {
            get { return selectedshape; }
            set { selectedshape = value; }
        }

        public Shape DeviceOverLast
        {
            get { return deviceoverlast; }
            set { deviceoverlast = value; }
        }

        public bool GetButtonState(int button)
        {
            if (button >= buttonstate.Length) return false;
            return buttonstate[button];
        }

        public bool isClicked(int button)
        {
            if (button>=buttonclicked.Length) return false;
            return buttonclicked[button];
        }

        public void clearClicks()
        {
            for (int i=0;i<buttonclicked.Length;i++)
            {
                buttonclicked[i]=false;
            }
        }

        /// <summary>
        /// There are three buttons, indexed 0 to 2, and the scene asks for each of them.
        /// </summary>
        public DialogueDevice()
        {
            buttoncount = 3;
            buttonclicked = new bool[buttoncount];
            buttonstate = new bool[buttoncount];
            clearClicks();
            dragging = null;
        }

        public override void AddVote(IVoteObject ivob)
		{
            
            if (ivob != null)
            {
                // A null vote is ignored; otherwise the device stamps itself as owner before the
                // vote is stored.
                ivob.VoteOwner = this;
                VoteContainer.AddVote(ivob);
            }
        }

        /// <summary>
        /// A new copy is created for each of the nr votes added. If nr is zero or less, nothing is
        /// added.
        /// </summary>
        public override void AddVote(IVoteObject ivob, int nr)
        {
            if (ivob != null)
            {
                for (int i = 0; i < nr; i++)
                {
                    // ivob is replaced by each new instance, so each copy is created from the
                    // previous copy, and the object passed in is never stored itself.
                    ivob = (IVoteObject)ivob.Create();
                    ivob.VoteOwner = this;
                    VoteContainer.AddVote(ivob);
                }
            }
        }

    }
}
