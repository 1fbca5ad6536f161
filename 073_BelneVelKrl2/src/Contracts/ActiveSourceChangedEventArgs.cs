/*
 * Event data for a change of the active source. It carries the file path together with the sources
 * before and after the change.
 */
using System;
using BelneVel.Krl2.Annotations;

namespace BelneVel.Krl2.Contracts
{
    public class ActiveSourceChangedEventArgs : EventArgs
    {
        #region Constructors and Destructors

        /// <summary>
        /// The constructor rejects a null filePath with ArgumentNullException. Either source may be
        /// null, as the CanBeNull properties below allow.
        /// </summary>
        public ActiveSourceChangedEventArgs(
            [NotNull] string filePath,
            IKrlSource activeSource,
            IKrlSource previousSource)
        {
            this.FilePath = filePath ?? throw new ArgumentNullException(nameof(filePath));
            this.ActiveSource = activeSource;
            this.PreviousSource = previousSource;
        }

        #endregion

        #region Public Properties

        [CanBeNull]
        public IKrlSource ActiveSource { get; }

        [NotNull]
        public string FilePath { get; }

        [CanBeNull]
        public IKrlSource PreviousSource { get; }

        #endregion
    }
}
