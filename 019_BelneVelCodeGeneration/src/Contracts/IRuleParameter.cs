/*
 * Describes the input handed to each code generation rule: the controllers to check and the
 * project's object store.
 */
using System.Collections.Generic;
using Syritia.ObjectStore;
using BelneVel.Atoms.Device;

namespace BelneVel.CodeGeneration.Contracts
{
    public interface IRuleParameter
    {
        IEnumerable<IDeviceController> DeviceControllers { get; }

        IObjectStore ObjectStore { get; }
    }
}
