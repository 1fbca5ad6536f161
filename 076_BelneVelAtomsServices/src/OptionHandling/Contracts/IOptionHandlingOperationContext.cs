using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.FileDelete;
using BelneVel.AtomsServices.Interfaces.FileHistoryManager;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.Interfaces.FileUpdate;
using BelneVel.AtomsServices.Interfaces.OptionHandling;
using BelneVel.AtomsServices.Interfaces.ProjectMonitoring;
using BelneVel.AtomsServices.OptionHandling.CommandBehavior;
using BelneVel.AtomsServices.OptionHandling.FileManipulations;

namespace BelneVel.AtomsServices.OptionHandling.Contracts
{
    /// <summary>
    /// Bundles the services an option add or delete operation draws on into one getter-only object.
    /// These are access rights, default files, file history, file deletion, manipulation and
    /// update, and instruction and installation data generation. It also holds logging, project
    /// monitoring, and the helpers for R1-moved and to-be-removed external files.
    /// </summary>
    public interface IOptionHandlingOperationContext
    {
        IAccessRightsManager AccessRightsManager { get; }
        /// <summary>
        /// This add behavior is the only command behavior held here. Its
        /// CreateDeleteOptionCommandBehavior method yields the matching delete behavior.
        /// </summary>
        IAddOptionCommandBehavior AddOptionCommandBehavior { get; }
        IDefaultFileProvider DefaultFileProvider { get; }
        IFileHistoryManager FileHistoryManager { get; }
        IFileManipulationHistoryManager FileManipulationHistoryManager { get; }
        IOptionHandlingLogger Logger { get; }
        IOptionDescriptionDuplicator OptionDescriptionDuplicator { get; }
        IOptionFileDeleteService OptionFileDeleteService { get; }
        IOptionFileManipulationService OptionFileManipulationService { get; }
        IOptionFileUpdateService OptionFileUpdateService { get; }
        IOptionInstallationDataGenerator OptionInstallationDataGenerator { get; }
        IOptionInstructionGenerator OptionInstructionGenerator { get; }
        IProjectMonitoring ProjectMonitoring { get; }
        IMovedOptionExternalFilesInR1Handler MovedOptionExternalFilesInR1Handler { get; }
        IOptionExternalFileToRemoveFilter OptionExternalFileToRemoveFilter { get; }
        IExternalFilesUtilitiesWrapper ExternalFilesUtilitiesWrapper { get; }
    }
}
