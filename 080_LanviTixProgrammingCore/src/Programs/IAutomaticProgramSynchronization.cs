namespace LanviTix.ProgrammingCore.Programs;

/// <summary>
/// Interface that describes the behavior of a service that supports automatic synchronization
/// between the program manager and the KRL file system.
/// </summary>
public interface IAutomaticProgramSynchronization
{
    /// <summary>
    /// Requests an automatic synchronization of all programs that are marked as <see cref="SynchronizationMode.Automatic"/>
    /// only when not currently synchronizing.
    /// </summary>
    void RequestSynchronization();

    /// <summary>
    /// Delays the request for automatic synchronization of all programs that are marked as <see cref="SynchronizationMode.Automatic"/>.
    /// </summary>
    void RequestDelayedSynchronization();
}
