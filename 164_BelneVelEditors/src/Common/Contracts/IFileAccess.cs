/*
 * Abstracts file access: existence and read-only checks, reading text whole or through an overload
 * taking a line, writing text and opening read streams.
 */
using System.IO;

namespace BelneVel.Editors.Common.Contracts
{
    public interface IFileAccess
    {
        bool FileExists(string path);

        string GetText(string filePath);

        string GetText(string filePath, int line);

        bool IsReadonly(string filePath);

        void SetText(string path, string text);

        Stream OpenRead(string filePath);
    }
}
