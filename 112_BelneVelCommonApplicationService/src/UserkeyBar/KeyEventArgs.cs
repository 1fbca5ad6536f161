using System;

namespace BelneVel.Common.ApplicationServices.UserkeyBar
{
    /// <summary>
    /// Rerpresents a class that holds information about a pressed userkey from a userkey bar.
    /// It is needed to implement a KeyEvent delegate so a client is informed about key events
    /// on a userkey bar.
    /// </summary>
    public class KeyEventArgs : EventArgs, IEquatable<KeyEventArgs>
    {
        /// <summary>
        /// Set once in the constructor and read-only afterwards.
        /// </summary>
        private IUserkey key;
        private bool down;
        private bool isSecondKey;

        /// <summary>
        /// Creates a new instace of KeyEventArgs.
        /// </summary>
        /// <param name="key">Pressed userkey.</param>
        /// <param name="down">True, if userkey is pressed down. False, if userkey is released (up).</param>
        public KeyEventArgs(IUserkey key, bool down, bool isSecondKey)
        {
            // Every key event must name a key, so a null key is rejected before any state is
            // stored.
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }
            this.key = key;
            this.down = down;
            this.isSecondKey = isSecondKey;
        }
        /// <summary>
        /// Gets the pressed userkey.
        /// </summary>
        public IUserkey Key
        {
            get { return key; }
        }
        /// <summary>
        /// True, if key is pressed down. Otherwise false (if key is released).
        /// </summary>
        public bool IsDown
        {
            get { return down; }
        }
        public bool IsSecondKey
        {
            get { return isSecondKey; }
        }

        /// <summary>
        /// Equality compares the key reference and the second-key flag only. A press and a release
        /// of the same key therefore count as equal.
        /// </summary>
        public bool Equals(KeyEventArgs other)
        {
            return (other.Key == Key) && (other.IsSecondKey == IsSecondKey);
        }
    }
}
