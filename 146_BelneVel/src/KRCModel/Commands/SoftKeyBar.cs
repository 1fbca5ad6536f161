/*
 * Stores the buttons of a soft-key bar together with the bar's module and name. Each SoftKeyButton
 * holds its text, user mode, rights string and a ModulProcIdentifyer command. A SoftKeyBar holds
 * up to seven such buttons. Buttons are placed through SetButton, which goes through
 * SetButtonInternal to check the index and allocate the slots, and then marks the bar dynamic.
 * Both classes support deep cloning: the bar's Clone uses a private copy constructor that clones
 * every non-null button.
 */
#region Using directives
using System;
using System.Windows.Input;
#endregion

namespace BelneVel.KRCModel.Commands
{
    ///<summary>Class to store data about a button in the SoftKey-Bar.</summary>
    public class SoftKeyButton : ICloneable
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public SoftKeyButton(string text, short procID, string parameter, string moduleName, short userMode)
            : this(text, new ModulProcIdentifyer(moduleName, procID, parameter), userMode) { }

        /// <summary>
        /// Constructor
        /// </summary>
        public SoftKeyButton(string text, short procID, string parameter, string moduleName)
            : this(text, procID, parameter, moduleName, 0) { }

        /// <summary>
        /// Constructor
        /// </summary>
        public SoftKeyButton(string text, ModulProcIdentifyer command)
            : this(text, command, 0) { }

        protected string buttonText = string.Empty;
        protected ModulProcIdentifyer command = null;
        protected short userMode;

        /// <summary>
        /// Constructor
        /// </summary>
        public SoftKeyButton(string text, ModulProcIdentifyer command, short userMode)
        {
            // All public constructors chain into this one. The string-based overloads always build
            // a ModulProcIdentifyer first, so only the text check can fail for them.
            if (text == null)
                throw new ArgumentNullException("text");
            if (command == null)
                throw new ArgumentNullException("command");
            this.buttonText = text;
            this.userMode = userMode;
            this.command = command;
        }

        #region Member Method and Properties

        public string ButtonText
        {
            get { return buttonText; }
            set { buttonText = value; }
        }

        public ModulProcIdentifyer Command
        {
            get { return command; }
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
        /// Rights string which is needed to press this key.
        /// </summary>
        public string RightsString { get; set; }

        #endregion

        #region Object Override

        public override bool Equals(object obj)
        {
            var other = obj as SoftKeyButton;
            if (other == null)
                return false;
            // Button text is compared case-sensitively here, while GetHashCode upper-cases it;
            // texts that are equal still give equal hashes.
            if (ButtonText != other.ButtonText)
                return false;
            if (UserMode != other.UserMode)
                return false;
            if (Command == null && other.Command != null)
                return false;
            if (!Command.Equals(other.Command))
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            return ButtonText.ToUpper().GetHashCode()
                    ^ UserMode.GetHashCode()
                    ^ Command.GetHashCode();
        }

        #endregion

        #region ICloneable Member

        public object Clone()
        {
            if (command != null)
                return new SoftKeyButton(ButtonText, command.ProcID, command.ParamList, command.PlugInName, UserMode) { RightsString = RightsString };

            // Fallback clone with procID -1 and empty parameter and module strings.
            return new SoftKeyButton(ButtonText, -1, string.Empty, string.Empty, UserMode) { RightsString = RightsString };
        }

        #endregion
    }

    public class SoftKeyBar : ICloneable
    {
        /// <summary>
        /// MaxSoftKeyNo is the highest valid button index; SoftKeyBarLength is the slot count, one
        /// more than that.
        /// </summary>
        public const short MaxSoftKeyNo = 6;
        public const short SoftKeyBarLength = 7;

        protected string moduleName;
        protected string softKeyBarName;
        /// <summary>
        /// Starts as an empty array; SetButtonInternal allocates the seven slots on the first
        /// button set.
        /// </summary>
        protected SoftKeyButton[] softKeyButtons = new SoftKeyButton[0];

        /// <summary>
        /// It stays false only for a bar built with a non-empty name that has had no SetButton call
        /// and no Clear. Every other path sets it to true.
        /// </summary>
        private bool isDynamic;

        /// <summary>
        /// The caller's array is stored as is, not copied, so later writes to it show through
        /// Buttons. It must have exactly SoftKeyBarLength (7) entries.
        /// </summary>
        public SoftKeyBar(SoftKeyButton[] btns)
        {
            if (btns == null)
                throw new ArgumentNullException("SoftKeyBar.SoftKeyBar: This argument may not be null!", "btns");
            if (btns.Length != SoftKeyBarLength)
                throw new ArgumentException("SoftKeyBar.SoftKeyBar: Array size is invalid!", "btns");

            softKeyButtons = btns;
            isDynamic = true;
        }

        public SoftKeyBar(string moduleName, string skBarName)
        {
            if (moduleName == null)
                throw new ArgumentNullException("moduleName");

            softKeyBarName = skBarName;
            this.moduleName = moduleName;
            // A bar without a name, null or "", counts as dynamic.
            isDynamic = string.IsNullOrEmpty(skBarName);
        }

        /// <summary>
        /// A null button array stays null. Each non-null button is cloned, so the copy shares no
        /// button objects with the source.
        /// </summary>
        private SoftKeyBar(SoftKeyBar other)
        {
            if (other.softKeyButtons != null)
            {
                softKeyButtons = new SoftKeyButton[other.softKeyButtons.Length];
                for (var i = 0; i < other.Buttons.Length; i++)
                {
                    softKeyButtons[i] = other.softKeyButtons[i] == null ? null : (SoftKeyButton)other.softKeyButtons[i].Clone();
                }
            }
            else
                softKeyButtons = null;

            softKeyBarName = other.softKeyBarName;
            moduleName = other.moduleName;
            isDynamic = other.isDynamic;
        }

        /// <summary>
        /// Returns the internal array itself. Writing into it bypasses SetButton and leaves
        /// IsDynamic unchanged.
        /// </summary>
        public SoftKeyButton[] Buttons
        {
            get { return softKeyButtons; }
        }

        public bool IsDynamic
        {
            get { return isDynamic; }
        }

        public string Module
        {
            get { return moduleName; }
            set { moduleName = value; }
        }

        public string Name
        {
            get { return softKeyBarName; }
            set { softKeyBarName = value; }
        }

        /// <summary>
        /// Leaves a zero-length array, so the next SetButton allocates a fresh set of seven slots.
        /// </summary>
        public void Clear()
        {
            softKeyButtons = new SoftKeyButton[0];
            softKeyBarName = null;
            moduleName = null;
            isDynamic = true;
        }

        /// <summary>
        /// Name and module are compared case-insensitively, and null matches only null. Next the
        /// arrays are checked for null and length, then IsDynamic, then each slot in turn, where a
        /// null slot matches only a null slot.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as SoftKeyBar;
            if (other == null)
                return false;
            if (Name == null && other.Name != null || (Name != null && other.Name == null))
                return false;
            if (Name != null && Name.ToUpper() != other.Name.ToUpper())
                return false;

            if (Module == null && other.Module != null || (Module != null && other.Module == null))
                return false;
            if (Module != null && Module.ToUpper() != other.Module.ToUpper())
                return false;

            // Arrays identisch?
            if ((Buttons == null && other.Buttons != null) || (Buttons != null && other.Buttons == null))
                return false;

            if (Buttons == null && other.Buttons == null)
                return true;

            if (Buttons.Length != other.Buttons.Length)
                return false;

            if (isDynamic != other.isDynamic)
                return false;

            for (var i = 0; i < Buttons.Length; i++)
            {
                if (Buttons[i] == null)
                {
                    if (other.Buttons[i] != null)
                        return false;
                    continue;
                }

                if (!Buttons[i].Equals(other.Buttons[i]))
                    return false;
            }

            // Alle Proberties sind gleich!
            return true;
        }

        /// <summary>
        /// Only the upper-cased name and module plus the button count feed the hash. Bars that
        /// differ only in their buttons collide, but bars that are equal still hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return (Name == null ? 0 : Name.ToUpper().GetHashCode())
                    ^ (Module == null ? 0 : Module.ToUpper().GetHashCode())
                    ^ (Buttons == null ? 0 : Buttons.Length.GetHashCode());
        }

        /// <summary>
        /// Set an softkey
        /// </summary>
        /// <param name="index">Buttonindex between 0 and 6</param>
        /// <param name="sk">New softkey-Object</param>
        public void SetButton(int index, SoftKeyButton sk)
        {
            // Marks the bar dynamic only after the slot was written. If the index check throws,
            // isDynamic is left as it was.
            SetButtonInternal(index, sk);
            isDynamic = true;
        }

        /// <summary>
        /// Set softkey with Plugin
        /// </summary>
        /// <remarks>
        /// If procID is -1 the passed procedure will be called in the GSV module that can
        /// be accessed by SoftkeyBar.Module.
        /// 
        /// If procID is unequal -1 the procID specifies the procedure number in the specified plugin module.
        /// </remarks>
        /// <param name="index">Key index </param>
        /// <param name="text">Text on the key</param>
        /// <param name="procID">procedure number in the GSV module.</param>
        /// <param name="parameter">parameter to pass</param>
        /// <param name="userMode">User mode.</param>
        public void SetButton(int index, string text,
                                short procID, string parameter, string moduleName, short userMode)
        {
            // The button is constructed before any index check, so a null text throws
            // ArgumentNullException even when the index is out of range.
            SetButton(index, new SoftKeyButton(text, procID, parameter, moduleName, userMode));
        }

        /// <summary>
        /// Set softkey with Plugin
        /// </summary>
        public void SetButton(int index, string text, short procID, string parameter, string moduleName)
        {
            // User mode defaults to 0.
            SetButton(index, text, procID, parameter, moduleName, 0);
        }

        /// <summary>
        /// Public, but unlike SetButton it doesn't change IsDynamic. Passing null as sk empties a
        /// slot.
        /// </summary>
        public void SetButtonInternal(int index, SoftKeyButton sk)
        {
            // Valid indexes run from 0 to 6. For example, index 7 or -1 throws
            // ArgumentOutOfRangeException.
            if (index < 0 || index > MaxSoftKeyNo)
            {
                throw new ArgumentOutOfRangeException("index", "Invalid button index");
            }

            // A bar built from module and name starts with a zero-length array, so seven slots are
            // created here. An array of seven passed to the other constructor is kept.
            if (softKeyButtons == null || softKeyButtons.Length == 0)
                softKeyButtons = new SoftKeyButton[SoftKeyBarLength];

            softKeyButtons[index] = sk;
        }

        #region ICloneable Member

        /// <summary>
        /// Returns a deep copy through the private copy constructor.
        /// </summary>
        public object Clone()
        {
            return new SoftKeyBar(this);
        }

        #endregion
    }
}
