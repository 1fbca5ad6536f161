/*
 * Directory that adds Import overloads taking a path or a DirectoryInfo, with an optional
 * importSystemDirectory flag.
 */
using System.IO;

namespace Landalia.WorkVisual.Scripting
{
  public interface IScriptingFileSystem : IScriptingDirectory
  {
    void Import(string importDirectory);

    void Import(string importDirectory, bool importSystemDirectory);

    void Import(DirectoryInfo importDirectory, bool importSystemDirectory);
  }
}
