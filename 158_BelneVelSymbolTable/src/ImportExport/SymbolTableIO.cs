/*
 * Writes every element of the given resource lists to one UTF-8 file for one culture. Each line
 * holds the element's display name, the extension's separator and its description in that culture,
 * or nothing when it has none. The export directory is created if it is missing.
 */
using System.Globalization;
using System.IO;
using System.Text;

using Syritia.ObjectStore.DomainObjects;

using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.DocumentProviders;

namespace BelneVel.SymbolTable.ImportExport
{
  public static class SymbolTableIO
  {
    #region export
    public static void ExportSymbolTable(IDomainObjectList<IResourceListDescription> resources, CultureInfo cultureInfo, string exportDirectory, string exportFileName, Extension exportExtension)
    {
      DirectoryInfo directoryInfo = new DirectoryInfo(exportDirectory);
      if (!directoryInfo.Exists)
      {
        Directory.CreateDirectory(directoryInfo.FullName);
      }

      // The file name is name.language.extension, for example Symbols.de.csv for German and csv.
      // An existing file is overwritten because append is false.
      using (StreamWriter fileWriter = new StreamWriter(string.Format("{0}.{1}.{2}", Path.Combine(exportDirectory,exportFileName), cultureInfo.TwoLetterISOLanguageName, exportExtension.Value), false, Encoding.UTF8))
      {
        foreach (IResourceListDescription description in resources)
        {
          foreach (IResourceListElement element in description.Items)
          {
            string line = string.Format("{0}{1}{2}", element.DisplayName, exportExtension.SplitChar, DefaultDescriptionAttribute.GetValue(element, cultureInfo, false) ?? string.Empty);
            fileWriter.WriteLine(line);
          }
        }
      }
    }
    #endregion
  }
}
