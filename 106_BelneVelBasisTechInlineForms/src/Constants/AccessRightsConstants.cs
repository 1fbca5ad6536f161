/*
 * Declares a single constant holding an access-right identifier string.
 */
namespace BelneVel.BasisTech.InlineForms.Constants
{
    public static class AccessRightsConstants
    {
       public const string CanChangeIoNameRight = "HMIFeatures.ChangeIoName";
    }
}
