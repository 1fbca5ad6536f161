/*
 * Facts read about a safety file: language, optional parameter CRC, where parameters start, file
 * path and revision.
 */
namespace BelneVel.SafetyConfig.Repositories.ParameterValueRepositories
{
    public interface ISafetyFileInformation
    {
        string Language { get; }

        uint? ParameterCrc { get; }

        long ParameterStartPosition { get; }

        string PathToBinaryFile { get; }

        uint Revision { get; }
    }
}
