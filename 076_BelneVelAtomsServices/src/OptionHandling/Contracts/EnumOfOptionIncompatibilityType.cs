using System.Linq;
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.AtomsServices.OptionHandling.DependencyNode;
using BelneVel.AtomsServices.OptionHandling.DependencyNode.Data;
using BelneVel.AtomsServices.OptionHandling.DependencyNode.Helper;
using BelneVel.AtomsServices.OptionHandling.DependencyNode.Interfaces;
using BelneVel.Atoms.Device;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.Attributes;

namespace BelneVel.AtomsServices.OptionHandling.Contracts
{
    /// <summary>
    /// Describes error types for user renderers
    /// </summary>
    public enum IncompatibilityType
    {
        /// <summary>
        /// An option/controller version is not compatible with the controller/option.
        /// </summary>
        NotInSupportedVersionRange,

        /// <summary>
        /// The option to add is marked to be incompatible with the existing option but has high priority
        /// </summary>
        ToBeAddedOptionIsExplicitIncompatibleWithExistingOption,

        /// <summary>
        /// An existing option incompatibility is marked explicit with the option to add
        /// </summary>
        ExistingOptionIsExplicitIncompatibleWithToBeAddedOption
    }

    /// <summary>
    /// Determines what a <see cref="OptionInstruction"/> should do.
    /// </summary>
    public enum InstructionOperationType
    {
        /// <summary>
        /// Adds an option.
        /// </summary>
        Add,

        /// <summary>
        /// Reinstalls an option (uninstall/install)
        /// </summary>
        Reinstall,

        /// <summary>
        /// Removes an option.
        /// </summary>
        Delete,

        /// <summary>
        /// Updates an option
        /// </summary>
        Update,

        /// <summary>
        /// Downgrades an option
        /// </summary>
        Downgrade,
        Corrupt,
        Installation,
        New,
        Process,
        Remove,
        SetAngleOffset,
        Uninstallation,
        Install = Installation,
    }

    /// <summary>
    /// Determines the source of the <see cref="OptionInstruction"/>
    /// </summary>
    public enum InstructionOriginType
    {
        /// <summary>
        /// The target option of this instruction is the original one, which gets handled
        /// </summary>
        Origin,

        /// <summary>
        /// The target option of this instruction is depending on another option
        /// </summary>
        Dependent,
        Option,
        Auto = Dependent,
    }

    /// <summary>
    /// Determines the modification type.
    /// </summary>
    public enum ModificationType
    {
        /// <summary>
        /// The action changes the existing content
        /// </summary>
        Manipulate,

        /// <summary>
        /// The action removes the file from device
        /// </summary>
        Remove,

        /// <summary>
        /// The action replaces the existing content
        /// </summary>
        Overwrite,

        /// <summary>
        /// The action adds an new file
        /// </summary>
        Add,

        /// <summary>
        /// The action updates a file
        /// </summary>
        FileUpdate,
        Installation,
        Deinstallation,
    }

    /// <summary>
    /// Describes error types for user renderers.
    /// </summary>
    public enum OptionErrorType
    {
        // Dynamic rule errors
        /// <summary>
        /// The catalog file cannot be read
        /// </summary>
        CatalogIsMissing,

        /// <summary>
        /// The add option is marked to be incompatible with an existing option
        /// </summary>
        OptionIsIncompatible,

        /// <summary>
        /// One option has a higher priority explicit incompatibility with the other one.
        /// </summary>
        OptionIsExplicitIncompatible,

        // FixedRule errors
        /// <summary>
        /// krc version isn´t compatible with new option
        /// </summary>
        KrcIsIncompatible,

        /// <summary>
        /// The option is demanding a higher device controller version
        /// </summary>
        ControllerTypeIsIncompatible,

        // Dependent errors
        /// <summary>
        /// A dependent option cannot be downgraded. This means there has to be an uninstall/install.
        /// </summary>
        DependentDowngradeIsNotAllowed,

        /// <summary>
        /// An option cannot be downgraded. This means there has to be an uninstall/install.
        /// </summary>
        OriginDowngradeIsNotAllowed,

        /// <summary>
        /// The new option version is incompatible to a dependent option
        /// </summary>
        DependentOptionIsIncompatible,

        /// <summary>
        /// The old dependent option is still installed
        /// </summary>
        DependentOptionStillInstalled,

        /// <summary>
        /// One dependency requires one of two options.
        /// </summary>
        EitherDependentOptionMissing,

        /// <summary>
        /// The Xor dependencies ate contradictive.
        /// </summary>
        XorOptionDependencyViolation,

        /// <summary>
        /// The Xor dependencies has a violation, which blocks the dependent option from uninstallation.
        /// </summary>
        XorAfterwardParentDependencyInstallationViolation,

        /// <summary>
        /// The dependent options would cause cyclic references.
        /// </summary>
        DependentOptionCausesCyclicReferences,
        CyclicDependenciesFound,
        DependentOptionDowngradesAreNotAllowed,
        DependentOptionIsStillInstalled,
        IncompatibleWithCurrentControllerType,
        IsExplicitIncompatible,
        IsIncompatible,
        KrcVersionIsIncompatible,
        MissingCatalog,
        OriginOptionDowngradesAreNotAllowed,
        UnableToInstallAsEitherDependentOptionMissing,
        UnableToInstallAsParentOptionXorDependentOptionIsInstalled,
        UnableToInstallAsXorDependentOptionIsInstalled,
        // Names used by the option dialogs
        OptionInRuntimeCompatible,
        OptionsNotInRuntimeCompatible,
        RuntimeVariableMissing,
        RuntimeVariableLengthExceeded,
        IgnoredDeleteDependencyInPreviousOption,
        MissingUpdateDependencyInPreviousOption,
        OptionDependencyCycleDetected,
        AlreadyInstructionExists,
        PreviousInstructionDoesNotExists,
        OptionRelevantFileMissing,
        OptionDependencyDuplicated,
        RuntimeVariableDowngraded,
        KrlNameConflict,
    }

    /// <summary>
    /// Determines the option installation type.
    /// </summary>
    public enum OptionInstallationType
    {
        /// <summary>
        /// Manual option installation type
        /// </summary>
        [LocalizedDescription("Manual", typeof(Resources))]
        Manual = 0,

        /// <summary>
        /// Integrated option installation type
        /// </summary>
        [LocalizedDescription("Integrated", typeof(Resources))]
        Integrated = 1,

        /// <summary>
        /// Hybrid option installation type
        /// </summary>
        [LocalizedDescription("Hybrid", typeof(Resources))]
        Hybrid = 2,

        /// <summary>
        /// Option installed automatically
        /// </summary>
        Autoinstall = 3,
        Both,
        Delivery,
        Developing,
        Triggered,
        Undefined,
        Copy,
        Move,
        Full,

        // Names of the backup manager for the same installation types.
        /// <summary>
        /// Always installed integrated.
        /// </summary>
        Mandatory = Integrated,

        /// <summary>
        /// Installed integrated when its install-integrated flag is set, else manually.
        /// </summary>
        Installable = Both,
    }
}
