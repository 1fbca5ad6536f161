namespace BelneVel.Contracts.Spoc
{
    using System.ServiceModel;

    /// <summary>
    /// Defines the service contract to provide information about SPoC.
    /// exception: All operations can throw exceptions if errors internally occurred.
    /// In such a cases, the faulted context contains a <see cref="BelneVel.CoreUtil.ExceptionHandling.MessageInfo"/> object with a unique message code,
    /// the source that caused the problem (if available) and the exception that caused the problem (if available).
    /// </summary>
    [ServiceContract(Namespace = "BelneVel.Contracts", CallbackContract = typeof(ISpocServiceCallback))]
    public interface ISpocService
    {
        /// <summary>
        /// Request a SPoC connection. If the operation mode allows to receive a SPoC for
        /// the requested user, the SPoC gets connected.
        /// </summary>
        /// <param name="user">The name of the user.</param>
        /// <param name="machine">The name of the machine.</param>
        /// <returns>Returns the state of the SPoC.</returns>
        [OperationContract]
        [FaultContract(typeof(BelneVel.CoreUtil.ExceptionHandling.MessageInfo))]
        SpocRequestState RequestSpoc(string user, string machine);

        /// <summary>
        /// Request a SPoC connection. If the operation mode allows to receive a SPoC for
        /// the requested user, the SPoC gets connected.<br />
        /// Envokes a dialog if the requested Spoc is already used by
        /// another user.
        /// </summary>
        /// <param name="user">The name of the user.</param>
        /// <param name="machine">The name of the machine.</param>
        /// <returns>Returns the state of the SPoC.</returns>
        [OperationContract]
        [FaultContract(typeof(BelneVel.CoreUtil.ExceptionHandling.MessageInfo))]
        SpocRequestState RequestSpocWithDialog(string user, string machine);

        /// <summary>
        /// Refreshes the current spoc and operate value time out.
        /// You must do this to keep the spoc and the operating flag alive.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(BelneVel.CoreUtil.ExceptionHandling.MessageInfo))]
        void Operate(string user, string machine, double percentageDone);

        /// <summary>
        /// Recevies information about the state of the spoc system
        /// </summary>
        /// <returns>Returns the current information about the state of the spoc system</returns>
        [OperationContract]
        [FaultContract(typeof(BelneVel.CoreUtil.ExceptionHandling.MessageInfo))]
        SpocStateInfo GetSpocStateInfo();

        /// <summary>
        /// Determines wether a SPoC is assigned to the specified user on the specified machine.<br />
        /// This method initiates remote operating.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <param name="machine">The machine.</param>
        /// <returns>'true' if there is a SPoC otherwise 'false'.</returns>
        /// <remarks>If the remote operating object is not disposed after starting the operating, SPoC may be lost if a user did not
        /// watch out that there may be no more long time actions between the call and the refreshing of remote operating.</remarks>
        [OperationContract]
        [FaultContract(typeof(BelneVel.CoreUtil.ExceptionHandling.MessageInfo))]
        bool HasSpoc(string user, string machine);

        /// <summary>
        /// Informs the SpocService that the user will remotely operate the robot.
        /// The user can still terminate the SPoC.<br />
        /// This call can be used as multiple nesting calls are supported.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(BelneVel.CoreUtil.ExceptionHandling.MessageInfo))]
        void StartRemoteOperating(string user, string machine);

        /// <summary>
        /// Informs the SpocService that the user will not perform remote operating
        /// anymore. This call can be used as multiple nesting calls are supported.
        /// The calls with decrement the current remote operating count to zero
        /// are removed. The method will fail if no remote operating is started.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(BelneVel.CoreUtil.ExceptionHandling.MessageInfo))]
        void StopRemoteOperating(string user, string machine);

        /// <summary>
        /// Establishes the connection to the Spoc service.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(BelneVel.CoreUtil.ExceptionHandling.MessageInfo))]
        void Connect();

        /// <summary>
        /// Disconnects from the Spoc service and releases the SPoC on the robot controller if possible.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(BelneVel.CoreUtil.ExceptionHandling.MessageInfo))]
        void Disconnect();

        /// <summary>
        /// Checks if the Spoc service is alive.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(BelneVel.CoreUtil.ExceptionHandling.MessageInfo))]
        bool Ping();
    }

    /// <summary>
    /// Defines the Callback interface that is called by the <see cref="ISpocService"/>.
    /// </summary>
    public interface ISpocServiceCallback
    {
        /// <summary>
        /// Gets called when the SPoC has changed.
        /// </summary>
        [OperationContract]
        void OnSpocStateChanged(SpocStateInfo spocStateInfo);
    }

    /// <summary>
    /// Indicates the state of the SPoC.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Name = "SpocState", Namespace = "BelneVel.Contracts")]
    public enum SpocState
    {
        /// <summary>
        /// No SPoC has been granted at this time.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        None = 0,

        /// <summary>
        /// No SPoC connection established yet, but will be after next login (within 30seconds).
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Requesting = 1,

        /// <summary>
        /// SPoC has been granted, but no remote operating has been established at the moment.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Remote = 2,

        /// <summary>
        /// SPoC has been granted, and remote operating has been established at the moment.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        RemoteOperating = 3,

        /// <summary>
        /// A terminate notification has been sent (dialog is currently displayed).
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Terminating = 4,

        /// <summary>
        /// The SPoC has been refused.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Deny = 5,

        /// <summary>
        /// The state is not known (yet).
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Undefined = 6,

        /// <summary>
        /// The SPoC is requested and not granted yet.
        /// </summary>
        Pending = Requesting,

        /// <summary>
        /// The SPoC has been granted.
        /// </summary>
        Grant = Remote,

        /// <summary>
        /// The SPoC has been granted and remote operating is running.
        /// </summary>
        Executing = RemoteOperating,

        /// <summary>
        /// Names of the other version (198): Available is nobody holding the SPoC, Own is granted,
        /// Requested is requesting; HeldInNcGuard has a value of its own.
        /// </summary>
        Available = None,
        Own = Remote,
        Requested = Requesting,
        HeldInNcGuard = 7
    }

    /// <summary>
    /// Indicates the state of the SPoC.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Name = "SpocRequestState", Namespace = "BelneVel.Contracts")]
    public enum SpocRequestState
    {
        /// <summary>
        /// SPoC is currently pending.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Pending = 0,

        /// <summary>
        /// SPoC has been granted.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Granted = 1,

        /// <summary>
        /// The request ended without an answer to wait for (e.g. the requester went away); the
        /// caller checks the access itself.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Conditional = 2,

        /// <summary>
        /// Name of the other version (198): the SPoC was held already.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        AlreadyAvailable = 3,
    }

    /// <summary>
    /// Provides all of the error codes for the <see cref="ISpocService"/>
    /// functions.
    /// </summary>
    public enum SpocErrorCode
    {
        /// <summary>
        /// Unspecified error. This error code shall only be used
        /// if no explicit error codes apply.
        /// </summary>
        Unknown = 1800,

        /// <summary>
        /// A user different from the currently configured user for
        /// the SPoC tried to obtain or wait for the set.
        /// </summary>
        WrongUserForSpoc = 1801,

        /// <summary>
        /// The current operation mode is not compatible to a SPoC request.
        /// </summary>
        WrongOperationModeForSpoc = 1802,

        /// <summary>
        /// A user tried to connect to the SPoC while another user holds it.
        /// </summary>
        AnotherUserHasSpoc = 1803,

        /// <summary>
        /// A user tried to connect to the SPoC while another user holds a silent SPoC.
        /// </summary>
        AnotherUserHasSilentSpoc = 1804,

        /// <summary>
        /// A function has to be requested and started and successfully stopped
        /// in order to succeed. If this has not happened before a stopping function
        /// has been invoked, this error code may be invoked.
        /// </summary>
        /// <seealso cref="ISpocService.StartRemoteOperating"/>
        /// <seealso cref="ISpocService.StopRemoteOperating"/>
        NoneRemoteOperatingStarted = 1805,

        /// <summary>
        /// this error can appear on the client side when there is no spoc for the remote operating service.
        /// </summary>
        MissingSpoc = 1806
    }
}
