namespace BelneVel.Contracts.Spoc
{
    using System;
    using CoreUtil.ExceptionHandling;

    ///  <summary>
    /// This class provides access to the SpocService functions for the local
    /// robot controller. This class is for internal debugging support only. Do not
    /// use it from debugging tools (Zeus, Studio, etc.).
    /// </summary>
    public interface ISpocManager
    {
        /// <summary>
        /// SPoC has been closed internally (e.g. because koni has exited).
        /// </summary>
        event EventHandler SpocClosed;
        
        /// <summary>
        /// This event is fired when the SPoC state has changed.
        /// </summary>
        event EventHandler<SpocStateEventArgs> SpocStateChanged;

        /// <summary>
        /// This event is fired every time <see cref="ISpocManager.IsRestoreSpocPossible"/> changes its value.
        /// </summary>
        event EventHandler IsRestoreSpocPossibleChanged;

        /// <summary>
        /// Determines wether the last SPoC can be restored via a call of <see cref="ISpocManager.RestoreSpoc"/>.
        /// </summary>
        bool IsRestoreSpocPossible { get; }

        /// <summary>
        /// Get the user that holds the last SPoC.
        /// </summary>
        string LastSpocUser { get; }

        /// <summary>
        /// Get the machine on which the user for which the last SPoC has been allocated has
        /// requested it.
        /// </summary>
        string LastSpocMachine { get; }

        /// <summary>
        /// Request a SPoC for the specified user and the specified machine.
        /// </summary>
        /// <param name="user">The name of the user.</param>
        /// <param name="machine">The name of the machine.</param>
        /// <returns>The state of the Spoc request.</returns>
        SpocRequestState RequestSpocWithDialog(string user, string machine);

        /// <summary>
        /// Requests the spoc for a silent spoc
        /// </summary>
        /// <param name="identifier">identifier to use for the silent spoc</param>
        /// <param name="machine">name of the machine</param>
        /// <param name="concurrencyMessage">message to display if the spoc is no longer present</param>
        /// <returns>The remote operating object for the silent SPoC.</returns>
        ISpocRemoteOperating RequestSilentSpoc(string identifier, string machine, MessageInfo concurrencyMessage);

        /// <summary>
        /// Invokes the default dialog for restoring the last SPoC.<br />
        /// This method only works if a restore is possible (see <see cref="IsRestoreSpocPossible"/>)
        /// </summary>
        /// <seealso cref="ISpocManager.IsRestoreSpocPossible"/>
        void RestoreSpoc();

        /// <summary>
        /// Informs the SpocService that the user will remotely operate the robot.
        /// This call can be used as multiple nesting calls are supported.<br />
        /// It must be called before actual operating in order to ensure that the SPoC
        /// still exists.
        /// </summary>
        /// <returns>A remote operating object. Keep it alive for the time needed (the remote operating remains valid).</returns>
        ISpocRemoteOperating StartRemoteOperating(string user, string machine);

        /// <summary>
        /// Determines wether a SPoC is assigned to the specified user on the specified machine.<br />
        /// This method initiates remote operating.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <param name="machine">The machine.</param>
        /// <returns>'true' if there is a SPoC otherwise 'false'.</returns>
        /// <remarks>If the remote operating object is not stopped after starting the operating, SPoC may be lost if a user did not
        /// watch out that there may be no more long time actions between the call and the refreshing of remote operating.</remarks>
        bool HasSpoc(string user, string machine);

        /// <summary>
        /// Refreshes the current spoc and operate value time out and gets the spoc or operate state.
        /// </summary>
        SpocStateInfo GetSpocStateInfo();

    }

    /// <summary>
    /// Provides remote operating informations for the SPoC.
    /// It is obsoleted if stopped (<see cref="Stop"/>).
    /// The owning user will lose the SPoC after a user local time out (half an hour), if this class is not obsoleted before it can be called.<br />
    /// Use <see cref="ISpocManager.StartRemoteOperating"/> to construct a new instance.
    /// </summary>
    /// <seealso cref="ISpocManager.StartRemoteOperating"/>
    /// <seealso cref="ISpocManager.HasSpoc"/>
    public interface ISpocRemoteOperating
    {
        /// <summary>
        /// Informs the SpocService that the user will remotely operate the robot.
        /// This call can be used as multiple nesting calls are supported.<br />
        /// It must be called before actual operating in order to ensure that the SPoC
        /// still exists. The method will fail if no remote operating is started.
        /// </summary>
        void Operate(double percentageDone);

        /// <summary>
        /// Determines wether a SPoC is assigned to the specified user on the specified machine and restarts the remote operating.<br />
        /// If the SPoC does not exist any more, the SPoC will be lost.
        /// </summary>
        /// <returns>'true' if there is a SPoC otherwise 'false'.</returns>
        bool HasSpoc();

        /// <summary>
        /// Stop the remote operation.
        /// </summary>
        void Stop();
    }

}
