#region Using directives
using System;
using System.Windows.Input;
#endregion

namespace BelneVel.KRCModel.Commands
{
    /// <summary>
    /// Carries the key state and the plus/minus direction to KeyClick, KeyDown and KeyUp handlers.
    /// The fields are readonly, so one handler cannot change what later handlers of the same event
    /// see.
    /// </summary>
    public class StateKeyEventArgs
    {
        public readonly bool Plus;
        public readonly int State;

        public StateKeyEventArgs(int iState, bool bPlus)
        {
            State = iState;
            Plus = bPlus;
        }
    }

    public class ParamKeyButton
    {
        protected bool enabled;
        /// <summary>
        /// Stays -1 until the button is stored through the ParamKeyBar indexer, which writes this
        /// field. It is protected internal so the bar can set it while callers only read Index.
        /// </summary>
        protected internal int index = -1;
        protected string buttonText = string.Empty;
        protected string currentValue = string.Empty;
        /// <summary>
        /// A button built with the parameterless constructor has a boxed 0 here, not null.
        /// </summary>
        protected object tag = 0;
        protected short userMode;

        /// <summary>
        /// Constructor
        /// </summary>
        public ParamKeyButton()
        {
            enabled = true;
        }

        /// <summary>
        /// Constructor with params
        /// </summary>
        /// <param name="text">Text of the button</param>
        /// <param name="valueText">Current value text of the button</param>
        /// <param name="userMode">User mode</param>
        /// <param name="tag">Tag object created by the user</param>
        /// <param name="enabled">Is the button enabled</param>
        public ParamKeyButton(string text, string valueText, short userMode, object tag, bool enabled)
        {
            this.buttonText = text;
            this.currentValue = valueText;
            this.userMode = userMode;
            this.tag = tag;
            this.enabled = enabled;
        }

        /// <summary>
        /// Is the button enabled?
        /// </summary>
        public bool Enabled
        {
            get { return enabled; }
            set
            {
                // EnabledChanged fires only on a real change. Assigning the current value raises
                // nothing, so handlers need not filter out repeats.
                if (enabled != value)
                {
                    enabled = value;
                    if (EnabledChanged != null)
                        EnabledChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Index in the parameter key bar
        /// </summary>
        public int Index
        {
            get { return index; }
        }

        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        /// <summary>
        /// Text of the parameter key
        /// </summary>
        public string Text
        {
            get { return buttonText; }
            set
            {
                // TextChanged fires only when the text actually differs. The comparison is ordinal
                // and case-sensitive, so a change of case alone still raises the event.
                if (buttonText != value)
                {
                    buttonText = value;
                    if (TextChanged != null)
                        TextChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Userm mode which is needed to press this key
        /// </summary>
        /// <remarks>
        /// 0 Operator (always), 1 Key user, 2 Expert, 3 Safety, 128 PLC publick HMI, 
        /// 129 PLC Hide Robot Service-Keymaps, 140 Secured ParamKeys</remarks>
        public short UserMode
        {
            get { return userMode; }
            set { userMode = value; }
        }

        /// <summary>
        /// Current value of the parameter key
        /// </summary>
        public string Value
        {
            get { return currentValue; }
            set
            {
                // ValueChanged fires only when the value actually differs, using the same ordinal
                // comparison as Text.
                if (currentValue != value)
                {
                    currentValue = value;
                    if (ValueChanged != null)
                        ValueChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Two buttons are equal when Text, Value, UserMode and Enabled match. Tag, Index and
        /// attached handlers are ignored, so the same button data at two different slots compares
        /// equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as ParamKeyButton;
            if (other == null)
                return false;
            if (Text != other.Text || Value != other.Value || UserMode != other.UserMode || Enabled != other.Enabled)
                return false;

            return true;
        }

        /// <summary>
        /// Text and Value are hashed upper-cased. Texts that Equals treats as equal always give the
        /// same hash, and texts that differ only in case also collide.
        /// </summary>
        public override int GetHashCode()
        {
            return Text.ToUpper().GetHashCode()
                    ^ Value.ToUpper().GetHashCode()
                    ^ UserMode.GetHashCode()
                    ^ Enabled.GetHashCode();
        }

        /// <summary>
        /// The Raise methods let the owning code fire the events from outside the class. With no
        /// subscriber, each one does nothing.
        /// </summary>
        public void RaiseIncParam(IncrementEventArgs ea)
        {
            if (Increment != null)
                Increment(this, ea);
        }

        public void RaiseKeyClick(StateKeyEventArgs ea)
        {
            if (KeyClick != null)
                KeyClick(this, ea);
        }

        public void RaiseKeyDown(StateKeyEventArgs ea)
        {
            if (KeyDown != null)
                KeyDown(this, ea);
        }

        public void RaiseKeyUp(StateKeyEventArgs ea)
        {
            if (KeyUp != null)
                KeyUp(this, ea);
        }

        #region Events

        /// <summary>
        /// Event if the enabled state changes
        /// </summary>
        public event EventHandler EnabledChanged;

        /// <summary>
        /// Event if there is a value change by using the increment buttons
        /// </summary>
        public event IncrementEventHandler Increment;

        /// <summary> 
        /// Event for the parameter key press
        /// </summary>
        public event StateKeyEventHandler KeyClick;

        /// <summary>
        /// Event for the parameter key press
        /// </summary>
        public event StateKeyEventHandler KeyDown;

        /// <summary>
        /// Event for the parameter key press
        /// </summary>
        public event StateKeyEventHandler KeyUp;

        /// <summary>
        /// Event which happens after a 'Text' change
        /// </summary>
        public event EventHandler TextChanged;

        /// <summary>
        /// Event which happens after a 'Value' change
        /// </summary>
        public event EventHandler ValueChanged;

        #endregion
    }

    /// <summary>
    /// A bar has ParamKeyBarLength (5) slots addressed 0 to MaxParamKeyNo (4), with 0 on the left.
    /// </summary>
    public class ParamKeyBar
    {
        public const short MaxParamKeyNo = 4;
        public const short ParamKeyBarLength = 5;

        protected string moduleName;
        protected string paramKeyBarName;
        /// <summary>
        /// Slots start as null, and an unassigned slot stays null.
        /// </summary>
        protected internal ParamKeyButton[] paramKeyButtons = new ParamKeyButton[ParamKeyBarLength];

        /// <summary>
        /// Constructor
        /// </summary>
        public ParamKeyBar(string moduleName, string paramKeyBarName)
        {
            this.paramKeyBarName = paramKeyBarName;
            this.moduleName = moduleName;
        }

        public string Module
        {
            get { return moduleName; }
            set { moduleName = value; }
        }

        public string Name
        {
            get { return paramKeyBarName; }
            set { paramKeyBarName = value; }
        }

        /// <summary>
        /// Set an parameter key
        /// </summary>
        /// <param name="index">Position where to set the ParamKey</param>
        /// <remarks>0 = left</remarks>
        public ParamKeyButton this[int index]
        {
            get { return paramKeyButtons[index]; }
            set
            {
                // The slot number is written into the button before it is stored, so button.Index
                // always reports the slot it was last placed in.
                value.index = index;
                paramKeyButtons[index] = value;
            }
        }

        /// <summary>
        /// Clears this ParamKeyBar-Object
        /// </summary>
        public void Clear()
        {
            // Name and module become empty strings rather than null, so Equals and GetHashCode can
            // still call ToUpper on them after a Clear.
            paramKeyButtons = new ParamKeyButton[ParamKeyBarLength];
            paramKeyBarName = string.Empty;
            moduleName = string.Empty;
        }

        public override bool Equals(object obj)
        {
            var other = obj as ParamKeyBar;
            if (other == null)
                return false;
            // Bar name and module compare case-insensitively.
            if (Name.ToUpper() != other.Name.ToUpper() || Module.ToUpper() != other.Module.ToUpper())
                return false;

            // Arrays identisch?
            if ((paramKeyButtons == null && other.paramKeyButtons != null) || (paramKeyButtons != null && other.paramKeyButtons == null))
                return false;
            if (paramKeyButtons == null && other.paramKeyButtons == null)
                return true;
            if (paramKeyButtons.Length != other.paramKeyButtons.Length)
                return false;
            for (var i = 0; i < paramKeyButtons.Length; i++)
            {
                // Slots holding the same reference, including two nulls, skip the deeper
                // comparison.
                if (paramKeyButtons[i] == other.paramKeyButtons[i])
                    continue;

                if (paramKeyButtons[i] == null && other.paramKeyButtons[i] != null)
                    return false;

                if (!paramKeyButtons[i].Equals(other.paramKeyButtons[i]))
                    return false;
            }

            // Alle Proberties sind gleich!
            return true;
        }

        public override int GetHashCode()
        {
            return Name.ToUpper().GetHashCode()
                    ^ Module.ToUpper().GetHashCode()
                    ^ ButtonsHashCode();
        }

        private int ButtonsHashCode()
        {
            var hash = 0;
            if (paramKeyButtons == null)
                return hash;
            foreach (var button in paramKeyButtons)
                hash = unchecked(hash * 31 + (button == null ? 0 : button.GetHashCode()));
            return hash;
        }
    }
}
