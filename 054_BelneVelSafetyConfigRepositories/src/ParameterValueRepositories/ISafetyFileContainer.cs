/*
 * Gives the binary file path and reads safety file information, either from the file or from a
 * given revision and language id without one.
 */
namespace BelneVel.SafetyConfig.Repositories.ParameterValueRepositories
{
    public interface ISafetyFileContainer
    {
        string PathToBinaryFile { get; }

        ISafetyFileInformation ReadSafetyFileInformation();

        ISafetyFileInformation ReadSafetyInformationWithoutFile(uint revision, byte langId);
    }
}
