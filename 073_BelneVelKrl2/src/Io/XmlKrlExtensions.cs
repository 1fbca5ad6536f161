/*
 * Reads and edits an XML tree where an element may hold a "Files" container of "File" children and
 * a "Directories" container of "Directory" children, each named by a name attribute. Element and
 * attribute names are matched case-insensitively on local names only, so XML namespaces are
 * ignored. The add methods create a missing container on demand, which keeps "Directories" ahead
 * of "Files". The remove methods delete the parent element once it has no child elements left.
 */
namespace BelneVel.Krl2.Io
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Xml.Linq;
  using BelneVel.Krl2.Annotations;

  /// <summary>
  /// Some extension methods to deal with xml files/directories.
  /// </summary>
  internal static class XmlKrlExtensions
  {
    #region Files

    public static IEnumerable<XElement> GetFileElements(this XElement element)
    {
      // Only the first "Files" container is read, and enumeration is lazy, so the tree is searched
      // only when the caller iterates.
      var filesElement = element.Elements().FirstOrDefault(e => "Files".Equals(e.Name.LocalName, StringComparison.InvariantCultureIgnoreCase));

      if (filesElement == null)
      {
        yield break;
      }

      foreach (var fileElement in filesElement.Elements().Where(IsFileElement))
      {
        yield return fileElement;
      }
    }

    public static void AddFileElement(this XElement parent, XElement fileElement)
    {
      EnsureFilesContainerElement(parent).Add(fileElement);
    }

    public static void RemoveFile(this XElement fileElement)
    {
      // The parent is captured before Remove, because removing the element detaches it from that
      // parent.
      var filesElement = fileElement.Parent;

      fileElement.Remove();

      // HasElements ignores text nodes, so a parent holding only text is removed as well.
      if (filesElement != null && !filesElement.HasElements)
      {
        filesElement.Remove();
      }
    }

    public static void RemoveDirectory(this XElement element)
    {
      var directoriesElement = element.Parent;

      element.Remove();

      if (directoriesElement != null && !directoriesElement.HasElements)
      {
        directoriesElement.Remove();
      }
    }

    public static IEnumerable<XElement> GetDirectoryElements(this XElement element)
    {
      var directoriesElement = element.Elements().FirstOrDefault(e => "Directories".Equals(e.Name.LocalName, StringComparison.InvariantCultureIgnoreCase));

      if (directoriesElement == null)
      {
        yield break;
      }

      foreach (var directoryElement in directoriesElement.Elements().Where(IsDirectoryElement))
      {
        yield return directoryElement;
      }
    }

    public static void AddDirectoryElement(this XElement parent, XElement directoryElement)
    {
      EnsureDirectoriesContainerElement(parent).Add(directoryElement);
    }

    public static bool IsFileElement(this XElement element)
    {
      // A "File" element with a missing or empty name attribute is not treated as a file, so
      // GetFileElements skips it.
      return ("File".Equals(element.Name.LocalName, StringComparison.InvariantCultureIgnoreCase) && !string.IsNullOrEmpty(element.GetName()));
    }

    public static bool IsDirectoryElement(this XElement element)
    {
      return ("Directory".Equals(element.Name.LocalName, StringComparison.InvariantCultureIgnoreCase) && !string.IsNullOrEmpty(element.GetName()));
    }

    public static void SetFileName(this XElement element, string name)
    {
      // An existing name attribute in any letter case is overwritten; only when none exists is a
      // "Name" attribute added.
      var nameAttribute = element.Attributes().FirstOrDefault(a => "name".Equals(a.Name.LocalName, StringComparison.InvariantCultureIgnoreCase));
      if (nameAttribute == null)
      {
        element.Add(new XAttribute("Name", name));
      }
      else
      {
        nameAttribute.Value = name;
      }
    }

    public static string GetName(this XElement element)
    {
      return element.Attributes().FirstOrDefault(a => "name".Equals(a.Name.LocalName, StringComparison.InvariantCultureIgnoreCase))?.Value;
    }

    #endregion


    private static XElement EnsureFilesContainerElement(XElement parent)
    {
      var filesElement = parent.Elements().FirstOrDefault(e => "Files".Equals(e.Name.LocalName, StringComparison.InvariantCultureIgnoreCase));
      if (filesElement != null)
      {
        return filesElement;
      }

      // A new "Files" container goes directly after an existing "Directories" element, otherwise
      // at the end of the parent.
      filesElement = new XElement("Files");

      var directoriesElement = parent.Elements().FirstOrDefault(e => "Directories".Equals(e.Name.LocalName, StringComparison.InvariantCultureIgnoreCase));
      if (directoriesElement == null)
      {
        parent.Add(filesElement);
      }
      else
      {
        directoriesElement.AddAfterSelf(filesElement);
      }

      return filesElement;
    }

    private static XElement EnsureDirectoriesContainerElement(XElement parent)
    {
      var directoriesElement = parent.Elements().FirstOrDefault(e => "Directories".Equals(e.Name.LocalName, StringComparison.InvariantCultureIgnoreCase));
      if (directoriesElement != null)
      {
        return directoriesElement;
      }

      // A new "Directories" container goes directly before an existing "Files" element, otherwise
      // at the end of the parent.
      directoriesElement = new XElement("Directories");

      var filesElement = parent.Elements().FirstOrDefault(e => "Files".Equals(e.Name.LocalName, StringComparison.InvariantCultureIgnoreCase));
      if (filesElement == null)
      {
        parent.Add(directoriesElement);
      }
      else
      {
        filesElement.AddBeforeSelf(directoriesElement);
      }

      return directoriesElement;
    }
  }
}
