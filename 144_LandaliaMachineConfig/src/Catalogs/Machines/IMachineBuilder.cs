/*
 * Contract for building a Machine from a given machine number.
 */
using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Catalogs.Machines
{
    public interface IMachineBuilder
    {
        Machine Build(int machineNumber);
    }
}
