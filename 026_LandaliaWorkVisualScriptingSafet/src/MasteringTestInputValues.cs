/*
 * Where the mastering test input is connected: at the cabinet or through a bus interface.
 */
namespace Landalia.WorkVisual.Scripting.SafetyConfig
{
    public enum MasteringTestInputValues
    {
        AtCabinet,
        ByBusInterface
    }
}
