using System;

namespace LanviTix.Programming.Online.Simulation
{
    /// <summary>
    /// Specifies an interface to access VC operating context info like task percentage, access rights
    /// or access to the responsible operator
    /// </summary>
    public interface IOperatingContext : IDisposable
    {
        /// <summary>
        /// returns the current operating rights status of the custom work we are presented
        /// </summary>
        /// <returns>
        /// true iff this custom work has operating access rights
        /// </returns>
        bool HasOperatingAccess();

        /// <summary>
        /// requests the operating access rights for this custom work if they are not already granted
        /// </summary>
        /// <param name="accessNotifyMessage">
        /// The message that will be displayed in case user interaction
        /// is needed to grant operating rights
        /// </param>
        void RequestOperatingAccess( Action<string> accessNotifyMessage );

        /// <summary>
        /// announces the start of an operation to VC. This sets the state of operation progress to in progress
        /// </summary>
        void StartOperating();

        /// <summary>
        /// updates the progress of the operation - in VC's world
        /// </summary>
        /// <param name="percentageDone">the percentage the operation is already done.</param>
        void Operate( double percentageDone );

        /// <summary>
        /// announces the finishing of an operation to VC. This sets the state of operation progress to finished
        /// </summary>
        void StopOperating();
    }
}
