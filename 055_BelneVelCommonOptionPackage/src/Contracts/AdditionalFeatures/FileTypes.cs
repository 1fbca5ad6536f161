/*
 * Four file kinds, valued 0 (Setup) to 3 (Update) in declaration order.
 */
namespace BelneVel.Common.OptionPackage.Contracts.AdditionalFeatures
{
    public enum FileTypes
    {
        Setup,

        Uninstall,

        Reinstall,

        Update
    }
}
