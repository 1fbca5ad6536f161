/*
 * Splits one full file name into directory, extension and bare name with System.IO.Path, and
 * records whether it is the default file. Each part falls back to an empty string if splitting
 * throws. For example, C:\Archive\Symbols.csv gives directory C:\Archive, extension .csv with its
 * dot, and name Symbols.
 */
using System;

namespace BelneVel.SymbolTable.ImportExport.ArchivePath
{
  public class File
  {
    public string Directory { get; private set; }
    public string Extension { get; private set; }
    public string FullName { get; private set; }
    public bool IsDefault { get; private set; }
    public string Name { get; private set; }

    public File(string fullName, bool isDefault)
    {
      FullName = fullName;
      try
      {
        Directory = System.IO.Path.GetDirectoryName(fullName);
      }
      // handle ArgumentException
      catch (ArgumentException)
      {
        Directory = String.Empty;
      }

      try
      {
        Extension = System.IO.Path.GetExtension(fullName);
      }
      // handle ArgumentException
      catch (ArgumentException)
      {
        Extension = string.Empty;
      }
      try
      {
        Name = System.IO.Path.GetFileNameWithoutExtension(fullName);
      }
      // handle IO errors
      catch (Exception)
      {
        Name = string.Empty;
      }
      IsDefault = isDefault;
    }

    public override string ToString()
    {
      return this.FullName;
    }
  }
}
