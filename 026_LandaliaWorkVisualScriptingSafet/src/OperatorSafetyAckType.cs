/*
 * How operator safety is acknowledged: by a button or an external unit.
 */
namespace Landalia.WorkVisual.Scripting.SafetyConfig
{
    public enum OperatorSafetyAckType
    {
        ByButton,
        ExternalUnit
    }
}
