using BelneVel.AtomsServices.Interfaces.ExternalFile;
using System.IO;

namespace BelneVel.AtomsServices.ExtensionMethods
{
  /// <summary>Extension methods for <see cref="FileAttributes"/></summary>
  public static class FileAttributesExtensions
  {
    /// <summary>Returns a sum of the <see cref="ExternalFileProperty"/> flag according to the given <see cref="FileAttributes"/> flag.</summary>
    /// <param name="fileAttributes">The file attributes.</param>
    public static ExternalFileProperty GetExternalFileProperty(this FileAttributes fileAttributes)
    {
      // Only ReadOnly and Hidden carry over. Every other attribute bit is dropped, so Archive
      // alone yields None.
      ExternalFileProperty retVal = ExternalFileProperty.None;

      // Each flag is tested on its own, so ReadOnly|Hidden yields both properties combined.
      if ((fileAttributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
      {
        retVal |= ExternalFileProperty.ReadOnly;
      }

      if ((fileAttributes & FileAttributes.Hidden) == FileAttributes.Hidden)
      {
        retVal |= ExternalFileProperty.Hidden;
      }

      return retVal;
    }
  }
}
