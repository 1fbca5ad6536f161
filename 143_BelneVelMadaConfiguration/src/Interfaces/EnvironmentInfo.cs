namespace BelneVel.MadaConfiguration.Interfaces
{
    /// <summary>
    /// Provides global constants for the current context of the environment.
    /// </summary>
    public enum EnvironmentInfo
    {
        /// <summary>
        /// The constant is used when starting the MaDa configuration from the MaDa configuration tree.
        /// </summary>
        MadaTree = 0,

        /// <summary>
        /// The constant is used when starting the MaDa configuration from the cabinet.
        /// </summary>
        Cabinet,

        /// <summary>
        /// The constant is used when starting the MaDa configuration from WorkVisual.
        /// </summary>
        WorkVisual,

        /// <summary>
        /// The constant is used when starting the MaDa configuration from WorkVisual when using moving back to the model logic.
        /// </summary>
        WoVBackToModel,

        /// <summary>
        /// The constant is used when starting the MaDa configuration from the robot controller when using moving back to the model logic.
        /// </summary>
        KrcBackToModel,

        /// <summary>
        /// The constant is used when starting the MaDa configuration from CatalogEditor.
        /// </summary>
        CatalogEditor,

        /// <summary>
        /// The constant is used when starting the MaDa configuration from the initial project setup.
        /// </summary>
        InitialProjectSetup,
        // Names used by the MadaConfiguration code.
        Undefined = -1,
        None = Undefined,
        Invalid = -2,
        Target = InitialProjectSetup + 1,
        // Name used by the CatalogGenerator code: generating catalogs of KRC machine data.
        KRC2011 = Target + 1,

        /// <summary>
        /// The constant is used when the scripting API imports an external machine from its machine data folder.
        /// </summary>
        ExternalMachine = KRC2011 + 1
    }
}
