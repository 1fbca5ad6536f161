/*
 * Kinds of value that a recorded change can refer to.
 */
namespace Landalia.MachineConfig.Catalogs.Statistic
{
    public enum ChangeValueType
    {
        Scalar,
        Message,
        List,
        Dictionary
    }
}
