/*
 * Safety products that can be reported as installed, with None meaning none.
 */
namespace Landalia.WorkVisual.Scripting.SafetyConfig
{
    public enum SafetyProduct
    {
        None,
        SafeSingleBrake,
        SafeRangeMonitoring,
        SafeOperation,
        SafeVelocityMonitoring,
    }
}
