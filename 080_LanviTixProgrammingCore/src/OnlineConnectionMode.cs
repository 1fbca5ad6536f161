using LanviTix.ProgrammingCore.Online;

namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// Defines if OnlineConnectionHandler is in ViewOnly or Synchronizing Mode
    /// </summary>
    public enum OnlineConnectionMode
    {
        /// <summary>
        /// Defines ViewOnly mode, ReadOnly to get files from the robot controller
        /// </summary>
        ViewOnly,

        /// <summary>
        /// Defines Synchronizing mode, handles to get and Write files to the robot controller
        /// </summary>
        Synchronizing,
        Direct,

        /// <summary>
        /// Names of the other version (198): Active and OnlineTeaching synchronize, Connect and
        /// ServiceHost work on the controller directly, FoldBack only reads from it; None is no mode.
        /// </summary>
        Active = Synchronizing,
        OnlineTeaching = Synchronizing,
        Connect = Direct,
        ServiceHost = Direct,
        FoldBack = ViewOnly,
        None = 3,
        // Names of the other version (011): Realtime only reads the controller's state, Synchronous
        // synchronizes; UseRRS (the online simulation through RRS) has a value of its own.
        Realtime = ViewOnly,
        Synchronous = Synchronizing,
        UseRRS = 4
    }
}
