/*
 * Turns an archive Path into a selectable export/import target whose directory and file name come
 * from the path's default file. A drive without a default file is invalid and yields empty
 * strings. Equality, hashing and ordering use the directory and the localized display name.
 */
using System;

using Microsoft.Win32;
using BelneVel.SymbolTable.ImportExport.ArchivePath;

namespace BelneVel.SymbolTable.ImportExport
{
  public class Drive : IComparable<Drive>
  {
    public Drive(Path path)
    {
      this.Path = path;
    }

    public string Directory
    {
      get
      {
        if (this.Path.DefaultFile != null)
        {
          return this.Path.DefaultFile.Directory;
        }
        return string.Empty;
      }
    }

    public string FileName
    {
      get
      {
        if (this.Path.DefaultFile == null)
          return string.Empty;

        string name = this.Path.DefaultFile.Name;

        // Replaces the %ROBNAME% placeholder with the RobotName registry value. If that key or
        // value is absent, the placeholder is replaced by an empty result and disappears from the
        // name.
        if (name.Contains("%ROBNAME%"))
        {
          name = name.Replace("%ROBNAME%", (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\Software\BelneVel GmbH\RobotData", "RobotName", string.Empty));
        }

        return name;
      }
    }

    public bool IsValid
    {
      get
      {
        return this.Path.DefaultFile != null;
      }
    }

    private Path Path { get; set; }

    /// <summary>
    /// Two drives built from separate Path objects are equal when their directory and display name
    /// match, so a selection can survive a rebuild of the list.
    /// </summary>
    public override bool Equals(object obj)
    {
      Drive other = obj as Drive;
      if (other == null)
      {
        return false;
      }
      if (!this.Directory.Equals(other.Directory))
      {
        return false;
      }
      if (!this.Path.DisplayName.Equals(other.Path.DisplayName))
      {
        return false;
      }
      return true;
    }

    public override int GetHashCode()
    {
      return this.Directory.GetHashCode() ^ this.Path.DisplayName.GetHashCode();
    }

    public override string ToString()
    {
      return this.Path.DisplayName;
    }

    public int CompareTo(Drive other)
    {
      return this.Path.DisplayName.CompareTo(other.Path.DisplayName);
    }
  }
}
