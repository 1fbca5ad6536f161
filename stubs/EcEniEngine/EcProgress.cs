// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
namespace EcEniEngine
{
    /// <summary>
    /// Receives the progress of long engine operations; the engine asks after each step whether the user
    /// cancelled.
    /// </summary>
    public abstract class EcProgress
    {
        /// <summary>The receiver of the progress of the engine's running operation; null when none listens.</summary>
        public static EcProgress Current { get; set; }

        /// <summary>True when the user cancelled the operation.</summary>
        public abstract bool CancelPressed();

        /// <summary>Tells the receiver that the operation may take long.</summary>
        public abstract void EnableLongTimeNotification();

        /// <summary>Sets the progress (0..100); true when the user cancelled.</summary>
        public abstract bool SetProgress(int value);

        /// <summary>Advances the progress one step; true when the user cancelled.</summary>
        public abstract bool UpdateProgress();

        /// <summary>Sets the range the following steps are counted in.</summary>
        public abstract void UseProgress(int start, int end);
    }
}
