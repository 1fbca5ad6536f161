/*
 * Bitstream kinds; each Bitstream element's id attribute must match one of these names exactly.
 */
namespace BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.DevUserSettings
{
    public enum BitstreamType
    {
        Version,

        Length,
        Conglomerate,
        InternalConglomerate,
    }
}
