/*
 * Two choices, Abort or Continue, for handling a missing feature.
 */
namespace BelneVel.Update.Client
{
    public enum MissingFeatureResolution
    {
        Abort,
        Continue
    }
}
