using System;
using System.Linq;
using BelneVel.Common.ViewModel;


namespace BelneVel.Common.ApplicationServices.UserkeyBar.Implementation
{
    /// <summary>
    /// This is an implementation for a userkey that may be used in an IUserkeyBar.
    /// </summary>
    public class UserkeyImpl : PropertyChangedNotifier, IUserkey
    {
        string id;
        bool isDoubleKey;
        IUserkeyBar owner;
        int position;
        ILayoutedArea view;
        bool isCritical;
        bool autoRepeat;
        bool isActive = true;
        IActivationSettings activationConditions;

        /// <summary>
        /// Every key gets its own activation settings object.
        /// </summary>
        private UserkeyImpl()
        {
            activationConditions = new ActivationSettingsImpl();
        }
        /// <summary>
        /// Trivial constructor.
        /// </summary>
        /// <param name="owner">The IUserkeyBar the key belongs to.</param>
        public UserkeyImpl(IUserkeyBar owner): this()
        {
            // Registers the key in the bar's list right away, with a null ID. Later ID checks see
            // this entry.
            if (owner == null)
            {
                throw new ArgumentException("IUserkeyBar must not be null", "owner");
            }
            this.owner = owner;

            owner.Userkeys.Add(this);
        }

        #region IUserkey Members

        /// <summary>
        /// Gets or sets the IUserkey Id. It is checked if the ID is already used by another key
        /// the Id is assigned by the IUserkeyBar.
        /// </summary>
        public string ID
        {
            get { return id; }
            set
            {
                // A value already used by any key in the bar is rejected, including a duplicate of
                // this key's own ID.
                if (owner.Userkeys.Any(uk => uk.ID == value))
                {
                    throw new ArgumentException("ID needs to be unique!", "ID");
                }
                id = value;
            }
        }
        /// <summary>
        /// True if the Userkey is the left one of a double key.
        /// Hints to a view model, that the key is a double key with userkey on position+1.
        /// </summary>
        public bool IsDoubleKey
        {
            get { return isDoubleKey; }
            set
            {
                if (isDoubleKey != value)
                {
                    isDoubleKey = value;
                    FirePropertyChanged("IsDoubleKey");
                }
            }
        }
        /// <summary>
        ///  Gets or sets the userkey owner.
        /// </summary>
        public IUserkeyBar OwnerBar
        {
            // Reassigning the owner does not move the key between bar lists.
            get { return owner; }
            set { owner = value; }
        }
        /// <summary>
        ///  Gets or sets the userkey position.
        /// </summary>
        public int Position
        {
            get { return position; }
            set { position = value; }
        }
        /// <summary>
        /// Gets or sets the userkey's view. Internally it is granted that the mapping between 
        /// area and position in keyBar is unique.
        /// </summary>
        public ILayoutedArea View
        {
            get { return view; }
            set { view = value; }
        }
        /// <summary>
        /// Switch whether this key is pressed down and should be visualized as such
        /// or not.
        /// </summary>
        public bool IsActive
        {
            // Defaults to true.
            get { return isActive; }
            set
            {
                if (isActive != value)
                {
                    isActive = value;
                    FirePropertyChanged("IsActive");
                }
            }
        }
        /// <summary>
        /// It is called to switch if the userkey needs a confirmation if the userkey is pressed down. A
        /// Confirmation can be done via a topic. If the confirmation topic arrives a UserkeyEventArgs object will
        /// be created and the delegate to the client is called with appropriate information.
        /// </summary>
        public bool IsCritical
        {
            get { return isCritical; }
            set
            {
                // Notifies on every assignment, even when the value does not change.
                this.isCritical = value; 
                FirePropertyChanged("IsCritical");
            }
        }



        /// <summary>
        /// For future use, to define conditions to en- and disable userkeys. Currently not used.
        /// </summary>
        public IActivationSettings ActivationConditions
        {
            get { return activationConditions; }
            private set { activationConditions = value; }
        }

        /// <summary>
        /// Indicates that fast consecutive firing of key events.
        /// 
        /// </summary>
        public bool AutoRepeat
        {
            get { return autoRepeat; }
            set { autoRepeat = value; }
        }

        #endregion
    }
}
