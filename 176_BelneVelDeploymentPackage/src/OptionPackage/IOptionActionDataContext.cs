/*
 * Supplies read-only facts about the current option action: controller type and firmware, kop
 * container, KRC directory, display name and history restore mode. It also exposes both the
 * current and the new solution container.
 */
using BelneVel.Contracts.DeviceInfo;
using BelneVel.AtomsServices.OptionHandling.Enums;
using BelneVel.DeploymentPackage.Installer;

namespace BelneVel.DeploymentPackage.OptionPackage
{
    /// <summary>
    /// Defines the interface for the option atom step handler
    /// </summary>
    public interface IOptionActionDataContext
    {
        ControllerType ControllerType { get; }

        ISolutionContainer CurrentSolutionContainer { get; }

        System.Version FirmwareVersion { get; }

        HistoryRestoreType HistoryRestoreType { get; }

        IKopFileContainer KopFileContainer { get; }

        string KrcDirectory { get; }

        ISolutionContainer NewSolutionContainer { get; }

        string OptionDisplayName { get; }

        /// <summary>
        /// This is the only settable member, so the marker can be assigned after the context is
        /// built.
        /// </summary>
        IRegistrySetupOptionMarker RegistrySetupOptionMarker { get; set; }
    }
}
