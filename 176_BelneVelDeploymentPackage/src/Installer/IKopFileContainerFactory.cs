/*
 * Builds KOP file containers from the options to activate, the options already installed and the
 * options available, along with an object store and a device controller. The needExtraction flag
 * controls whether package contents are extracted. Parameters marked [NotNull] must be supplied.
 */
using System.Collections.Generic;

using JetBrains.Annotations;
using Syritia.ObjectStore;

using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Atoms.Device;


namespace BelneVel.DeploymentPackage.Installer
{
    public interface IKopFileContainerFactory
    {

        /// <summary>
        /// Gets the <see cref="IKopFileContainer"/>.
        /// Needed to setup the dependency.
        /// </summary>
        IEnumerable<IKopFileContainer> CreateKopFileContainers([NotNull] ICollection<IOptionDescription> optionsInProjectToActivate, [NotNull] ICollection<IOptionDescription> installedOptions, [NotNull] ICollection<OptionData> availableOptions, [NotNull] IObjectStore objectStore, [NotNull] IDeviceController deviceController, bool needExtraction);

        /// <summary>
        /// Builds a single container for removing one option, given the options currently
        /// installed.
        /// </summary>
        IKopFileContainer CreateUninstallKopFileContainer([NotNull] IOptionDescription optionToUninstall, [NotNull] IEnumerable<IOptionDescription> installedOptions, bool needExtraction);

    }
}
