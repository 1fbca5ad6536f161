/*
 * Title display modes, full file path or file name, FilePath being the default.
 */
namespace BelneVel.Editors.Common
{
    public enum TitleMode
    {
        FilePath,
        FileName
    }
}
