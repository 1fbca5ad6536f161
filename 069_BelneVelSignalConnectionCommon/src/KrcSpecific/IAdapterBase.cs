using Syritia.SignalConnection;

namespace BelneVel.SignalConnection.Common.KrcSpecific
{
    /// <summary>
    /// Event suppression counts calls, so every SuppressEvents must be paired with a ResumeEvents,
    /// or events stay off.
    /// </summary>
    public interface IAdapterBase : ISignalProvider
    {
        /// <summary>
        /// Resumes the events.
        /// </summary>
        void ResumeEvents();

        /// <summary>
        /// Suppresses the events. Works counting. Make sure to call ResumeEvents as often as SuppressEvents was called.
        /// </summary>
        void SuppressEvents();

        /// <summary>
        /// Sets the dirty flag of the signal provider manually.
        /// </summary>
        void Modify();

        /// <summary>
        /// Gets a tree item by its key (mostly system name).
        /// </summary>
        /// <param name="key">key, which should be found in the tree</param>
        /// <returns>may return null if treeItem was not found</returns>
        ITreeItemBase FindTreeItem(string key);
    }
}
