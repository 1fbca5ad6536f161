/*
 * A read-only view of a file: its FileInfo plus name, version, window title and clipboard text
 * strings.
 */
namespace BelneVel.AtomsServices.FileInfoProvider
{
    using System.IO;

    public interface IInformation
    {
        #region properties

        FileInfo FileInfo { get; }

        string Name { get; }
        string Version { get; }
        string WindowTitle { get; }
        string ClipboardText { get; }

        #endregion
    }
}
