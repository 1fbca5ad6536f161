/*
 * Carries everything an option install or uninstall action needs: the option's file container, the
 * new and current solution containers, the controller directory, the history restore type, the
 * controller type and firmware version, and the registry setup marker. All values except the
 * marker are fixed at construction, and nothing is checked for null.
 */
using BelneVel.Contracts.DeviceInfo;
using BelneVel.AtomsServices.OptionHandling.Enums;
using BelneVel.DeploymentPackage.Installer;

namespace BelneVel.DeploymentPackage.OptionPackage
{
    /// <summary>
    /// The data an option install or uninstall action works on.
    /// </summary>
    public class OptionActionDataContext : IOptionActionDataContext
    {
        public OptionActionDataContext(IKopFileContainer kopFileContainer, ISolutionContainer newSolutionContainer, ISolutionContainer currentSolutionContainer,
            string krcDirectory, HistoryRestoreType historyRestoreType, ControllerType controllerType, System.Version firmwareVersion,
            IRegistrySetupOptionMarker registrySetupOptionMarker)
        {
            // Values are stored as given; a null container only fails later, when
            // OptionDisplayName is read.
            KopFileContainer = kopFileContainer;
            NewSolutionContainer = newSolutionContainer;
            CurrentSolutionContainer = currentSolutionContainer;
            KrcDirectory = krcDirectory;
            HistoryRestoreType = historyRestoreType;
            ControllerType = controllerType;
            FirmwareVersion = firmwareVersion;
            RegistrySetupOptionMarker = registrySetupOptionMarker;
        }

        public ControllerType ControllerType { get; }

        public ISolutionContainer CurrentSolutionContainer { get; }

        public System.Version FirmwareVersion { get; }

        public HistoryRestoreType HistoryRestoreType { get; }

        public IKopFileContainer KopFileContainer { get; }

        public string KrcDirectory { get; }

        public ISolutionContainer NewSolutionContainer { get; }

        /// <summary>
        /// Computed on each read: the metadata's display name, else the container's option name
        /// when there is no metadata or it has no display name.
        /// </summary>
        public string OptionDisplayName => KopFileContainer.GetMetadata()?.DisplayName ?? KopFileContainer.OptionName;

        /// <summary>
        /// The only settable property, so the marker can be replaced after the context is built.
        /// </summary>
        public IRegistrySetupOptionMarker RegistrySetupOptionMarker { get; set; }
    }
}
