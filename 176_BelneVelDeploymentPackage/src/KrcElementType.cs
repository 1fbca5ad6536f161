namespace BelneVel.DeploymentPackage
{
    /// <summary>
    /// Element kinds a package can contain.
    /// </summary>
    public enum KrcElementType
    {

        /// <summary>
        /// A KRL file element.
        /// </summary>
        Krl,

        Mada,

        Config,

        File,

        Registry,

        Setup,

        Solution,

        Safety,

        Global,

        Option,

        ExternalTool,

        ProConOs,

        Authorization,

        None,

        Project,

        SPS,

        KcWorkingArea,

        WorkingAreaFilter,

        SAFETY,

        OLD_COMMON,

        KrcCommon,

        // Names used by the TreeViews code.
        GeneralData,

        GeneralElement,

        /// <summary>
        /// A backup of the controller's project (restored by the backup manager).
        /// </summary>
        Backup,
        // Names used by the XML generation's build results.
        RobotData = 100,
        SystemFile = 101,
        ProconosX = 102,
        ExternalKrcFile = 103,
    }
}
