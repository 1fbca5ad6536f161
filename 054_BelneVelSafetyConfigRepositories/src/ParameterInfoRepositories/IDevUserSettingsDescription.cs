/*
 * Describes one settings description file: file name, revision as a number and as hex text, and
 * resource file name.
 */
namespace BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories
{
    public interface IDevUserSettingsDescription
    {
        string FileName { get; }

        uint Revision { get; }

        string RevisionAsHexString { get; }

        string ResourceFileName { get; }
    }
}
