/*
 * Labels for where an error came from. Members have no explicit values, so each one's number
 * follows its position. Inserting a member in the middle changes the numbers of every later member
 * wherever they are stored as integers.
 */
namespace BelneVel.CoreUtil.ExceptionHandling
{
    /// <summary>
    /// Where an error came from (the part of the product, or the kind of cause).
    /// </summary>
    public enum ExceptionSource
    {
        /// <summary>
        /// None is 0 and therefore the value of an unset field.
        /// </summary>
        None,

        Default,

        Unknown,

        Undefined,

        Action,

        Application,

        ApplicationCore,

        ApplicationLogic,

        AtomDevelopmentRuntime,

        AtomModel,

        AtomProjectGenerator,

        Atoms,

        AtomsOptionHandling,

        AtomsService,

        Backend,

        BelneVel_Atoms,

        BelneVel_AtomsServices,

        CallSequenceError,

        CatalogGenerator,

        Client,

        ClientNotAuthenticated,

        CodeError,

        COM,

        ComponentInternal,

        Configuration,

        ConfigurationError,

        Context,

        Controller,

        CoreComponent,

        CoreUtilMessageHelper,

        Data,

        Deployment,

        DeploymentPackage,

        DeploymentPackageOptionData,

        DetailedBackupServices,

        DomainModelError,

        Environment,

        Exclamation,

        Execution,

        ExternalOperation,

        ExternalSystem,

        FileSystem,

        Filesystem,

        FileSystemAccess,

        FrameworkException,

        Gui,

        HandledByCode,

        Hint,

        InputReader,

        Installer,

        Internal,

        Invalid,

        KrcProgrammer,

        Mada,

        ObjectState,

        OnlineDiagnostics,

        Operation,

        OperationCancelled,

        Option,

        OptionPackageManager,

        OptionSetup,

        Package,

        PackageInstaller,

        Plugin,

        Program,

        Programming,

        ProjectGenerator,

        ProjectPersistency,

        ProjectVerification,

        Resource,

        SafetyConfig,

        Server,

        Service,

        Skip,

        System,

        ToolBaseManagement,

        Transport,

        User,

        UserError,

        Validation,

        WorkVisualUI,

        /// <summary>
        /// The last member; new members added after it keep existing numbers unchanged.
        /// </summary>
        BackupJob,
    }
}
