/*
 * Groups the files found under one named archive path. DisplayName looks the name up in resource
 * strings. DefaultFile is the first file flagged as default, or null when no file is flagged.
 */
using System.Collections.Generic;

using BelneVel.Common.ResourceAccess;

namespace BelneVel.SymbolTable.ImportExport.ArchivePath
{
  public class Path
  {
    private IIndexedResourceAccessor Resources;

    private readonly List<File> files = new List<File>();

    public Path(string name, IIndexedResourceAccessor resources)
    {
      Name = name;
      Resources = resources;
    }

    public File DefaultFile
    {
      get { return files.Find(delegate(File file) { return file.IsDefault; }); }
    }

    public string DisplayName
    {
      get { return Resources.Strings[Name]; }
    }

    public IList<File> Files
    {
      get { return files; }
    }

    public string Name { get; private set; }

    public void AddFile(File file)
    {
      files.Add(file);
    }

    public override string ToString()
    {
      return DisplayName;
    }
  }
}
