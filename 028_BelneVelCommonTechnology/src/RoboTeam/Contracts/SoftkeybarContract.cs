/*
 * Softkey bar names: the spline block uses the bar named Default, and the two touch-up bars are
 * given by full dotted names.
 */
namespace BelneVel.Common.Technology.RoboTeam.Contracts
{
    public static class SoftkeybarContract
    {
        public const string SplineBlockSoftkeyBar = "Default";
        public const string TouchUpHelpTargetSoftkeybar =
            "BelneVel.BasisTech.InlineForms.Movement.TouchUpHelpTargeSoftKeyBar";

        public const string TouchUpSoftkeybar =
            "BelneVel.BasisTech.InlineForms.Movement.TouchUpSoftKeyBar";
    }
}
