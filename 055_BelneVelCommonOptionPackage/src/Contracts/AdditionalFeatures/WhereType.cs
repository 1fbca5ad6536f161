/*
 * Two positions; End comes first, so it is 0 and the default value.
 */
namespace BelneVel.Common.OptionPackage.Contracts.AdditionalFeatures
{
    public enum WhereType
    {
        End,

        Begin
    }
}
