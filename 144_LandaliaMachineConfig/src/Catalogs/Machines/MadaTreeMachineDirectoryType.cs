/*
 * Two kinds of mada tree machine directory: classical and Cms.
 */
namespace Landalia.MachineConfig.Catalogs.Machines
{
    public enum MadaTreeMachineDirectoryType
    {
        ClassicalMadaTreeDirectory,
        CmsMadaTreeDirectory
    }
}
