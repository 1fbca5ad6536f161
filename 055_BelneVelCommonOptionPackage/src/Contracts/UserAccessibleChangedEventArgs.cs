using System;


namespace BelneVel.Common.OptionPackage.Contracts
{
    /// <summary>
    /// Provides data about a change of the user accessibility.
    /// </summary>
    public class UserAccessibleChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets a value indicating whether the item is user accessible.
        /// </summary>
        public bool IsUserAccessible { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the item has user accessible children.
        /// </summary>
        public bool HasUserAccessibleChildren { get; set; }
    }
}
