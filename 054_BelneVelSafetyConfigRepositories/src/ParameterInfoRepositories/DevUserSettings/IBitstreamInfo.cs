/*
 * Read-only view of a decoded bitstream: its integer data plus offset and length in bytes.
 */
namespace BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.DevUserSettings
{
    public interface IBitstreamInfo
    {
        int ByteLength { get; }

        int ByteOffset { get; }

        int Data { get; }
    }
}
