/*
 * Parses one dependent-option entry such as "MyPkg", "MyPkg|1.1.2" or "Id;Name|range" into a
 * package id, a package name, the raw version text and, through NuGetVersionParser, the range
 * bounds and their inclusiveness flags. All parsing happens in the constructor, and the properties
 * are read-only afterwards. GetVersion turns each bound string into a System.Version.
 */
namespace BelneVel.DeploymentPackage.OptionPackage.Dependencies {
  using System;
  using System.Linq;

  using BelneVel.Contracts.OptionPackage;

  /// <summary>
  /// This is wrapper for NuGetParser.
  /// </summary>
  public class DependencyParser {
    /// <summary>
    /// Initializes a new instance of the <see cref="DependencyParser"/> class.
    /// </summary>
    /// <param name="data">The line in nuspec version.</param>
    public DependencyParser(string data) {
      // The null check comes before Trim because Trim would throw on null; whitespace-only input
      // passes here and is rejected after trimming.
      if (data == null) {
        throw new ArgumentNullException("data");
      }
      data = data.Trim();
      if (string.IsNullOrEmpty(data)) {
        throw new ArgumentException("Must not be null or empty.", "data");
      }

      // Without '|' there is no version, so VersionString stays null and both Included flags stay
      // false.
      if (!data.Contains("|")) {
        // with no requirements
        OptionPackageId = data;
        MinimumVersion = null;
        MaximumVersion = null;
        OptionPackageName = data;
      } else {
        // with requirements
        string[] arr = data.Split('|');
        // In the "Id;Name" form, the text before the first ';' becomes the id and the text after
        // it becomes the name; any further ';' pieces are dropped.
        if (arr[0].Contains(";")) {
          string[] tmp = arr[0].Split(';');
          OptionPackageId = tmp[0];
          OptionPackageName = tmp[1];
        } else {
          OptionPackageId = OptionPackageName = arr[0];
        }

        // Only the text between the first and second '|' is kept, so "A|1.0|x" yields "1.0". For
        // "A|" the version is empty, and the bounds stay null.
        VersionString = arr[1];

        if (!string.IsNullOrEmpty(VersionString)) {
          var parsedVersion = NuGetVersionParser.Parse(VersionString);
          MinimumIncluded = parsedVersion.MinimumIncluded;
          MaximumIncluded = parsedVersion.MaximumIncluded;
          MinimumVersion = GetVersion(parsedVersion.MinimumVersion);
          MaximumVersion = GetVersion(parsedVersion.MaximumVersion);
        }
      }

      // Only the id is trimmed, so a name taken from "Id ; Name" keeps its leading space.
      OptionPackageId = OptionPackageId.Trim();
    }

    public bool MaximumIncluded {
      get; private set;
    }

    /// <summary>
    /// Gets NuGetVersion maximum version.
    /// </summary>
    public Version MaximumVersion {
      get; private set;
    }

    public bool MinimumIncluded {
      get; private set;
    }

    /// <summary>
    /// Gets NuGetVersion minimum version.
    /// </summary>
    public Version MinimumVersion {
      get; private set;
    }

    /// <summary>
    /// Gets option package id.
    /// </summary>
    public string OptionPackageId {
      get; private set;
    }

    /// <summary>
    /// Gets OptionPackage name for the case to work with current structure.
    /// </summary>
    public string OptionPackageName {
      get; private set;
    }

    /// <summary>
    /// Gets version string.
    /// </summary>
    public string VersionString {
      get; private set;
    }

    internal static Version GetVersion(string versionString) {
      if (string.IsNullOrEmpty(versionString)) {
        return null;
      }

      string format = "Could not parse version '{0}'.";
      // RemoveEmptyEntries drops empty segments, so "1..2" reads as 1.2.0.0.
      string[] arr = versionString.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);

      int major;
      int minor = 0;
      int build = 0;
      int rev = 0;

      if (arr.Length > 0) {
        if (!int.TryParse(arr[0], out major)) {
          throw new ArgumentException(string.Format(format, versionString), "versionString");
        }
      } else {
        // Reached only when the string consists solely of dots.
        return null;
      }

      if (arr.Length > 1 && !int.TryParse(arr[1], out minor)) {
        throw new ArgumentException(string.Format(format, versionString), "versionString");
      }

      if (arr.Length > 2 && !int.TryParse(arr[2], out build)) {
        throw new ArgumentException(string.Format(format, versionString), "versionString");
      }

      if (arr.Length > 3 && !int.TryParse(arr[3], out rev)) {
        throw new ArgumentException(string.Format(format, versionString), "versionString");
      }

      return new Version(major, minor, build, rev);
    }
  }
}
