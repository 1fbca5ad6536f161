using System;
using System.IO;
using System.Linq;

namespace BelneVel.AtomsServices.Commands
{
  /// <summary>
  /// Manifest utilities class.
  /// </summary>
  public class ManifestUtils
  {
    private static readonly string[] AuthorizationFiles = new[]
{
      @"C:\KRC\USER\FeatureAuthorization.xml",
      @"C:\KRC\USER\OperationModeAuthorization.xml"
    };

    /// <summary>
    /// Gets the Manifest element type for a given full element path.
    /// </summary>
    /// <param name="fullElementPath">The source path.</param>
    /// <returns>The manifest element type.</returns>
    public static string GetElementType(string fullElementPath)
    {
      return GetElementType(fullElementPath, Path.GetFileName(fullElementPath));
    }

    /// <summary>
    ///  Gets the Manifest element type for a given full element path.
    /// </summary>
    /// <param name="elementPath">The source path.</param>
    /// <param name="elementName">The name of the element.</param>
    /// <returns>The manifest element type.</returns>
    public static string GetElementType(string elementPath, string elementName)
    {
      // Paths starting with "config", compared case-insensitively, are classified first, so even a
      // .src file under config becomes Config or Safety.
      if (elementPath.StartsWith("config", StringComparison.InvariantCultureIgnoreCase))
      {
        return IsSafetyElementType(elementName) ? "Safety" : "Config";
      }

      if (IsKrlElementType(elementName))
      {
        // KRL files whose name begins with "$" are classed as Mada, for example "$machine.dat".
        return elementName.StartsWith("$") ? "Mada" : "Krl";
      }

      if (IsProconosElementType(elementName))
      {
        return "ProConOs";
      }

      // The authorization check compares the whole path and ignores case. Only the two listed
      // absolute paths qualify.
      if (IsAuthorizationFile(elementPath))
      {
        return "Authorization";
      }

      return "File";
    }

    public static bool IsAuthorizationFile(string elementPath)
    {
      return AuthorizationFiles.Any(x => x.Equals(elementPath, StringComparison.InvariantCultureIgnoreCase));
    }

    /// <summary>
    /// Extension checks lower-case the name first, so ".SRC" and ".src" are treated the same.
    /// </summary>
    public static bool IsKrlElementType(string elementName)
    {
      elementName = elementName.ToLowerInvariant();
      return elementName.EndsWith(".src")
        || elementName.EndsWith(".sub")
        || elementName.EndsWith(".dat")
        || elementName.EndsWith(".pfc")
        || elementName.EndsWith(".ibg");
    }

    public static bool IsProconosElementType(string elementName)
    {
      elementName = elementName.ToLowerInvariant();
      return elementName.EndsWith(".pro");
    }

    public static bool IsSafetyElementType(string elementName)
    {
      elementName = elementName.ToLowerInvariant();
      return elementName.EndsWith(".saf") || elementName.EndsWith("crc.img");
    }
  }
}
