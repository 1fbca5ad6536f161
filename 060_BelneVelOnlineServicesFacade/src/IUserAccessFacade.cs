using System;
using BelneVel.Contracts.Spoc;
using BelneVel.CoreUtil.ExceptionHandling;

namespace BelneVel.OnlineServicesFacade
{
    /// <summary>
    /// Interface that provides methods to allow authorized access to an application on the target device.
    /// </summary>
    public interface IUserAccessFacade : IDisposable
    {
        /// <summary>
        /// Occurs when the state of the unique userspoc changed
        /// </summary>
        event EventHandler<SpocStateEventArgs> SpocStateChanged;

        /// <summary>
        /// Changes the spoc request status.
        /// </summary>
        /// <returns>New status of the unique userspoc, see <see cref="SpocStates"/></returns>
        /// <exception cref="OnlineServiceFaultException">On error</exception>
        SpocRequestState RequestSpoc();

        /// <summary>
        /// Retrieves the current spoc state of the unique userspoc.
        /// </summary>
        /// <returns><see cref="SpocStateInfo"/> containig the current state (see <see cref="SpocStates"/>) and the remaining time as a <see cref="TimeSpan"/></returns>
        /// <exception cref="OnlineServiceFaultException">On error</exception>
        SpocStateInfo GetSpocStateInfo();

        /// <summary>
        /// Checks, whether the unique userspoc is owned.
        /// </summary>
        /// <returns>true, if the unique userspoc is owned, false otherwise</returns>
        /// <exception cref="OnlineServiceFaultException">On error</exception>
        bool HasSpoc();

        /// <summary>
        /// Starts the remote operating.
        /// </summary>
        /// <exception cref="OnlineServiceFaultException">On error</exception>
        void StartRemoteOperating();

        /// <summary>
        /// Sets the percentage that is currently done during remote operating.
        /// </summary>
        /// <param name="percentageDone">Percentage value, e.g. 20.53. The range from 0 to 100 is valid.</param>
        /// <exception cref="OnlineServiceFaultException">On error</exception>
        void Operate(double percentageDone);

        /// <summary>
        /// Stops the remote operating.
        /// </summary>
        /// <exception cref="OnlineServiceFaultException">On error</exception>
        void StopRemoteOperating();

    }
}
