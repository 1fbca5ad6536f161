/*
 * Two path categories, Config and Krc, with numeric values 0 and 1 pinned explicitly.
 */
namespace Landalia.MachineConfig.Io
{
    public enum KrcPathType
    {
        Config = 0,
        Krc = 1,
    }
}
