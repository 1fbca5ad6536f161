/*
 * Holds the repository name used for the safety configuration.
 */
namespace BelneVel.AtomsServices;

public static class RepositoryConstants
{
	public const string SafetyConfigRepositoryName = "SafetyConfig";
}
