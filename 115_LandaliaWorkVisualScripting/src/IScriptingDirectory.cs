/*
 * Directory in the scripting file model: existence, names and parent, plus adding content from
 * host paths or DirectoryInfo and FileInfo objects. It also covers creating entries, exporting to
 * a destination, searching subdirectories and files, removal and renaming.
 */
using System.Collections.Generic;
using System.IO;

namespace Landalia.WorkVisual.Scripting
{
  public interface IScriptingDirectory : IScriptingObject
  {
    bool Exists { get; }

    string FullName { get; }

    string Name { get; }

    IScriptingDirectory ParentDirectory { get; }

    /// <summary>
    /// Each AddDirectory and AddFile source comes as a path string or a DirectoryInfo or FileInfo,
    /// with an optional overwriteExisting flag.
    /// </summary>
    IScriptingDirectory AddDirectory(string directoryPath);

    IScriptingDirectory AddDirectory(string directoryPath, bool overwriteExisting);

    IScriptingDirectory AddDirectory(DirectoryInfo directory);

    IScriptingDirectory AddDirectory(DirectoryInfo directory, bool overwriteExisting);

    IScriptingFile AddFile(string filePath);

    IScriptingFile AddFile(string filePath, bool overwriteExisting);

    IScriptingFile AddFile(FileInfo fileInfo, bool overwriteExisting);

    IScriptingFile AddFile(FileInfo fileInfo);

    void Create();

    IScriptingDirectory CreateDirectory(string path);

    IScriptingFile CreateFile(string path);

    /// <summary>
    /// The export overloads differ only by the overwrite flag.
    /// </summary>
    void Export(string destinationDirectory, bool overwrite);

    void Export(string destinationDirectory);

    /// <summary>
    /// SearchOption chooses top-level-only or recursive search, and the pattern overload adds a
    /// name filter.
    /// </summary>
    IEnumerable<IScriptingDirectory> GetDirectories();

    IEnumerable<IScriptingDirectory> GetDirectories(SearchOption searchOption);

    IEnumerable<IScriptingDirectory> GetDirectories(string searchPattern, SearchOption searchOption);

    IScriptingDirectory GetDirectory(string path);

    IScriptingFile GetFile(string path);

    IEnumerable<IScriptingFile> GetFiles();

    IEnumerable<IScriptingFile> GetFiles(SearchOption searchOption);

    IEnumerable<IScriptingFile> GetFiles(string searchPattern, SearchOption searchOption);

    void Remove();

    /// <summary>
    /// The recursive flag is what separates this from the parameterless Remove.
    /// </summary>
    void Remove(bool recursive);

    void Rename(string name);
  }
}
