/*
 * Builds installation data from option instructions for a device controller and object store. It
 * returns a plain sequence for deletion and an OptionInstallationDataContainer otherwise.
 */
using System.Collections.Generic;
using BelneVel.Atoms.Device;
using Syritia.ObjectStore;

namespace BelneVel.AtomsServices.OptionHandling.Contracts
{
    public interface IOptionInstallationDataGenerator
    {
        IEnumerable<Contracts.OptionInstallationData> GetDeleteOptionInstallationData(IEnumerable<OptionInstruction> optionInstructions, IDeviceController deviceController, IObjectStore objectStore);

        OptionInstallationDataContainer GetOptionInstallationData(ICollection<OptionInstruction> optionInstructions, IDeviceController deviceController, IObjectStore objectStore);
    }
}
