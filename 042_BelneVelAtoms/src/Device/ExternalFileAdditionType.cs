// --------------------------------------------------------------------------------
// <summary>Type of external files added; the flags may be combined.</summary>
// --------------------------------------------------------------------------------
namespace BelneVel.Atoms.Device
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Members are powers of two, so they can be combined, for example Manual | Automatic = 3.
    /// </summary>
    [DataContract(Namespace = "BelneVel.Atoms")]
    [System.Flags]
    public enum ExternalFileAdditionType
    {
        /// <summary>
        /// Zero means no flags; a test such as (value &amp; None) is always zero and tells nothing.
        /// </summary>
        [EnumMember]
        None = 0,

        [EnumMember]
        Manual = 0x1,

        [EnumMember]
        Automatic = 0x2,

        [EnumMember]
        SavedExternal = 0x4,

        [EnumMember]
        ForcedManual = 0x8,

        [EnumMember]
        ProjectDocumentation = 0x10,

        [EnumMember]
        OnCopy = 0x20,
        [EnumMember]
        DefaultFile = 0x40,
        [EnumMember]
        Generated = 0x80,
        [EnumMember]
        Negotiable = 0x100,
        [EnumMember]
        Updated = 0x200,
        [EnumMember]
        DataOnlyForReconfiguration = 0x400,
        [EnumMember]
        NotAdditional = 0x800,
        [EnumMember]
        SimpleFile = 0x1000,
        [EnumMember]
        Deployment = 0x2000,
        [EnumMember]
        Target = 0x4000,
        [EnumMember]
        TargetOutput = 0x8000,
        Automatically = Automatic,
        AddedAutomatically = Automatic,
        External = SavedExternal,
        ExternalFile = SavedExternal,
        [EnumMember]
        AddToDevice = 0x10000,
        [EnumMember]
        Always = 0x20000,
        [EnumMember]
        SeparateFile = 0x40000,
        // Names used by the MadaConfiguration code.
        [EnumMember]
        FromBlob = 0x80000,
        [EnumMember]
        First = 0x100000,
        [EnumMember]
        Third = 0x200000,
        [EnumMember]
        System = 0x400000,
        [EnumMember]
        FromMc = 0x800000,
        [EnumMember]
        Replace = 0x1000000,
        [EnumMember]
        KrcAxesFile = 0x2000000,
        [EnumMember]
        MoveToConfigFolder = 0x4000000,
        [EnumMember]
        UniquePerRobotController = 0x8000000,
        [EnumMember]
        OverwriteIfNewerVersion = 0x10000000,
        [EnumMember]
        InsertIfNotExists = 0x20000000,
        [EnumMember]
        DoNotAdd = 0x40000000,
        Add = AddToDevice,
        Copy = OnCopy,
        CopyAndOverwrite = OnCopy | Replace,
        CopyOverrideIfExistsAndCreateFolder = OnCopy | Replace,
        OVERWRITE_OR_COPY_IF_MISSING = OnCopy | Replace,
        CopyAndInsertIfNotPresent = OnCopy | InsertIfNotExists,
        AlwaysJustTemp = Always | DoNotAdd,
        [EnumMember]
        SpecificController = 0x20000,
        [EnumMember]
        AnyController = 0x40000,
        [EnumMember]
        Substitution = 0x80000,
        // Names used by the MadaConfig code.
        AddOrOverwrite = AddToDevice | Replace,
        AddOrReplaceAxes = KrcAxesFile,
        Build = Generated,
        NewFilesBuild = Generated | Replace,
        CopyAfterExport = OnCopy,
        OverwriteAfterExport = OnCopy | Replace,
        CreateIfNotExists = InsertIfNotExists,
        DefaultSearchForFile = DefaultFile,
        File = SimpleFile,
        // Names used by the CellConfiguration and RoboTeam code.
        OverwriteExisting = Replace,
        Apply = AddToDevice,
        // Names used by the ToolBaseManagement code.
        FileCopy = OnCopy,
        [EnumMember]
        ConfigDat = unchecked((int)0x80000000),
        // Names used by the Diff code: no flag bit is left, so each is a combination no other member has.
        BCO = ConfigDat | Manual,
        Stream = ConfigDat | Automatic,
        // Name used by the TreeViews code: a file the user added.
        USER = Manual,
        // Name used by the scripting API: a file a script adds to a controller, copied on export and import.
        NewWithExportAndImportActions = Manual | OnCopy,
        // Names used by the RoboTeam code: default files it copies into a controller's files
        // (a development file such as $config.dat, a machine data file such as $custom.dat).
        Development = DefaultFile | Manual,
        Mada = DefaultFile | System,
        // Name used by the ProjectMerge code: a file an extension adds automatically.
        Extension = Automatic,
        // Names used by the RuntimeTools code: no flag bit is left, so each is a combination no other member has.
        AddReadOnly = ConfigDat | SavedExternal,
        OpenAsReadOnly = AddReadOnly,
        ByRule = ConfigDat | ForcedManual,
        ExcludeFromCodeGeneration = ConfigDat | ProjectDocumentation,
        AdditionalInput = ConfigDat | OnCopy,
        Conditional = ConfigDat | DefaultFile,
        XmlManipulate = ConfigDat | Generated,
        // Name used by the XML generation: a configuration file it generates and adds to the controller by itself.
        ConfigurationFile = Generated | Automatic,
        // Names used by the soft PLC editor: a file that goes into the controller's firmware packet, one that goes
        // into its boot archive (no flag bit is left, so each is a combination no other member has).
        FirmwarePacket = ConfigDat | AnyController,
        BootArchive = ConfigDat | Substitution,
    }
}
