/*
 * Choices for what extracting an entry does when its target file already exists.
 */
namespace BelneVel.CoreUtil.IO.Compression.Zip
{
    public enum ExtractExistingFileAction
    {
        Throw,

        OverwriteSilently,

        DoNotOverwrite,
    }
}
