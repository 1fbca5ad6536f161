/*
 * How mastering is confirmed: by reference switch or by external confirmation.
 */
namespace Landalia.WorkVisual.Scripting.SafetyConfig
{
    public enum MasteringTypeValues
    {
        ReferenceSwitch,
        ExternalConfirmation
    }
}
