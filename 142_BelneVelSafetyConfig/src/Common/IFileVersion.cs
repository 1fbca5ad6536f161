namespace BelneVel.SafetyConfig.Common
{
    /// <summary>
    /// Version parts of a file.
    /// </summary>
    public interface IFileVersion
    {
        int FileBuildPart { get; }

        int FileMajorPart { get; }

        int FileMinorPart { get; }

        int FilePrivatePart { get; }
    }
}
