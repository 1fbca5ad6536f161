using System;
using System.Collections.Generic;
using System.Linq;


namespace BelneVel.Common.ApplicationServices.UserkeyBar.Implementation
{
    /// <summary>
    /// An implementation of a user key bar that can be used in the IUserbarProvider interface.
    /// </summary>
    public class UserkeyBarImpl : IUserkeyBar
    {
        private readonly string barID;
        private readonly string ownerID;
        private readonly IList<IUserkey> userKeys;
        private Action<KeyEventArgs> keyEvent;

        private UserkeyBarImpl()
        {
        }

        /// <summary>
        /// Creates a new instance of UserkeybarImpl.
        /// </summary>
        /// <param name="barID">The ID of the userkeybar.</param>
        /// <param name="ownerID">The ID of the userkeybar owner.</param>
        /// <param name="keyEvent">The delegate to inform client if the userkeybar fires a
        /// keyevent.</param>
        public UserkeyBarImpl(string barID, string ownerID, Action<KeyEventArgs> keyEvent, Func<KeyEventArgs, string> criticalKeyInformationCallback)
        {
            // Created before validation, so the list exists even while arguments are still being
            // checked.
            this.userKeys = new List<IUserkey>();

            if (string.IsNullOrEmpty(barID))
            {
                throw new ArgumentException("String must not be null", "barID");
            }
            if (string.IsNullOrEmpty(ownerID))
            {
                throw new ArgumentException("String must not be null", "ownerID");
            }

            this.barID = barID;
            this.ownerID = ownerID;
            this.keyEvent = keyEvent;
            this.CriticalKeyInformationCallback = criticalKeyInformationCallback;
        }

        #region IUserkeyBar Members

        /// <summary>
        /// Trivial getter for a string holding the ID of the userkeybar.
        /// </summary>
        public string BarID
        {
            get { return barID; }
        }
        /// <summary>
        /// Trivial getter for a string holding the ID of the userkeybar owner.
        /// </summary>
        public string OwnerID
        {
            get { return ownerID; }
        }
        /// <summary>
        /// Gets the number of userkeys of the bar.
        /// </summary>
        public int NumUserkeys
        {
            // Counts the keys currently in the list. Keys add themselves there when they are
            // constructed.
            get { return Userkeys.Count(); }
        }
        /// <summary>
        /// Gets a list of IUserkeys currenty available on the userkeybar.
        /// </summary>
        public IList<IUserkey> Userkeys
        {
            // A mutable list shared with the keys, whose constructors add themselves to it.
            get { return userKeys; }
        }
        /// <summary>
        /// Gets or sets the key event callback of the userkeybar.
        /// </summary>
        public Action<KeyEventArgs> KeyEvent
        {
            get
            {
                return keyEvent;
            }
            set 
            {
                keyEvent = value;
            }
        }

        public Func<KeyEventArgs, string> CriticalKeyInformationCallback
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// Two bars with the same ids are equal even when their keys differ.
        /// </summary>
        protected bool Equals(UserkeyBarImpl other)
        {
            return string.Equals(barID, other.barID) && string.Equals(ownerID, other.ownerID);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((UserkeyBarImpl) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Combines both ids with a factor of 397. Overflow is allowed because the block is
                // unchecked.
                return ((barID != null ? barID.GetHashCode() : 0)*397) ^ (ownerID != null ? ownerID.GetHashCode() : 0);
            }
        }
    }
}
