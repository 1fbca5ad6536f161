/*
 * File contract: existence, names and parent directory, create, remove, rename, export to a path,
 * read and write streams, and whole-text read and write with an optional Encoding.
 */
using System.IO;
using System.Text;

namespace Landalia.WorkVisual.Scripting
{
  public interface IScriptingFile
  {
    bool Exists { get; }

    string FullName { get; }

    string Name { get; }

    void Create();

    string ReadAllText();

    Stream OpenRead();

    Stream OpenWrite();

    void Remove();

    void Rename(string name);

    void WriteAllText(string text);

    void WriteAllText(string text, Encoding encoding);

    IScriptingDirectory ParentDirectory { get; }

    void Export(string filePath);
  }
}
