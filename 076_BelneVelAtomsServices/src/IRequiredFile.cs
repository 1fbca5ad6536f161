/*
 * Describes a required file by its path, a version range and a KrcTypeRange.
 */
namespace BelneVel.AtomsServices;

public interface IRequiredFile
{
    string KrcTypeRange { get; }

    string Path { get; }

    string VersionRange { get; }
}
