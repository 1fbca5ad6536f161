using System;

namespace BelneVel.Dtms.Common
{
    /// <summary>
    /// States of the FDT DTM state machine. Masks group the states in which a function is offered.
    /// </summary>
    [Flags]
    public enum DtmStates
    {
        None = 0,
        Created = 0x1,
        EnvironmentSet = 0x2,
        Loaded = 0x4,
        Initialized = 0x8,
        Configured = 0x10,
        PreparedToDelete = 0x20,
        Released = 0x40,
        BusOffline = 0x80,
        GoingOnline = 0x100,
        Online = 0x200,
        GoingOffline = 0x400,
        Offline = 0x800,
        OfflineError = 0x1000,
        OnlineError = 0x2000,
        TryingConnect = 0x4000,

        /// <summary>
        /// States of a device in the project (not of the FDT state machine): not configured yet,
        /// not editable at the user's level, taken over from an existing device, a draft, deleted
        /// from the device, a duplicate of another device.
        /// </summary>
        NotConfigured = 0x8000,
        WrongUserLevel = 0x10000,
        Existing = 0x20000,
        Draft = 0x40000,
        DeviceDeleted = 0x80000,
        Duplicated = 0x100000,

        /// <summary>A parameterization (e.g. a gateway's configuration download) is running.</summary>
        ParameterizationActive = 0x200000,

        /// <summary>The scan of the parameterization (the gateway's sub-bus) has completed.</summary>
        ParameterizationHAScanCompleted = 0x400000,

        /// <summary>
        /// Names of the online and offline actions for the same states.
        /// </summary>
        READY_FOR_CONFIGURATION = BusOffline,
        READY_FOR_BERING_ONLINE = GoingOnline,
        READY_FOR_BERING_OFFLINE = Online,
        GOING_OFFLINE = GoingOffline,
        ONLINE = Online,

        /// <summary>
        /// The state in which the DTM is configured and its configuration may be changed.
        /// </summary>
        Configuration = Configured,

        DTMOffline = Configured | BusOffline | Offline | OfflineError,
        DTMOnline = GoingOnline | Online | GoingOffline | OnlineError | TryingConnect,
        VALID_STATES = DTMOffline | DTMOnline,
        All = Created | EnvironmentSet | Loaded | Initialized | VALID_STATES | PreparedToDelete | Released
    }
}
