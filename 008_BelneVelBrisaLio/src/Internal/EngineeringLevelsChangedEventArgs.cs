using System;

namespace BelneVel.BrisaLio.Internal
{
    /// <summary>
    ///     Event args for EngineeringLevelChanged - event.
    /// </summary>
    public class EngineeringLevelsChangedEventArgs : EventArgs
    {
        #region Fields

        private readonly ChangeType changeType;
        private readonly EngineeringLevelDescription changedItem;
        private readonly EngineeringLevelDescription replacedWith;

        #endregion

        #region Constructors

        /// <summary>
        /// Replaced passes the old item and the new one. Added and Removed pass only the affected
        /// item, and Cleared passes null for both.
        /// </summary>
        public EngineeringLevelsChangedEventArgs(ChangeType change, EngineeringLevelDescription item,
            EngineeringLevelDescription replacement)
        {
            changeType = change;
            changedItem = item;
            replacedWith = replacement;
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Type of the change.
        /// </summary>
        public ChangeType ChangeType => changeType;

        /// <summary>
        ///     Changed item.
        /// </summary>
        public EngineeringLevelDescription ChangedItem => changedItem;

        /// <summary>
        ///     Item that <c>Changed</c> has been replaced with. <c>null</c> if
        ///     item has not been replaced.
        /// </summary>
        public EngineeringLevelDescription ReplacedWith => replacedWith;

        #endregion
    }
}
