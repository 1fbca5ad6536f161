using Syritia.SignalConnection;

namespace BelneVel.SignalConnection.Common.KrcSpecific
{
    /// <summary>
    /// The signal provider of the controller's inputs and outputs (system name "KrcIoAdapter"). Its events
    /// can be held back while many signals change, e.g. during an import.
    /// </summary>
    public interface IKrcIoAdapter : ISignalProvider
    {
        /// <summary>
        /// Holds back the provider's change events; each call needs one <see cref="ResumeEvents"/>.
        /// </summary>
        void SuppressEvents();

        /// <summary>
        /// Ends one <see cref="SuppressEvents"/>; after the last one the held-back events are raised.
        /// </summary>
        void ResumeEvents();
    }
}
