/*
 * Names two threshold kinds, Minimum and Maximum, which get the default underlying values 0 and 1.
 */
namespace UX.LanviTix.ProcessLayer.Shared.ValidationRule
{
    public enum ThresholdType
    {
        Minimum,
        Maximum
    }
}
