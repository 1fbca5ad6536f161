/*
 * Turns a build string such as V8.0.0_Build5117 into a System.Version, falling back to a fixed
 * two-part version when the string has any other shape. The fallback is checked in the
 * constructor, before Parse ever uses it.
 */
namespace BelneVel.AFApplicationCore.VersionParser
{
  using System;
  using System.Text.RegularExpressions;

  using BelneVel.CoreUtil.ExtensionMethods;

  internal class BuildVersionParser : IVersionParser
  {
    private const string TfsBuildRegex = @"^V(\d+)\.(\d+)\.(\d+)_Build(\d+)$";

    private const string ProductVersionRegex = @"^\d+.\d+$";

    private readonly string productVersionAsFallBack;

    public BuildVersionParser(string productVersionAsFallBack)
    {
      if (productVersionAsFallBack == null)
      {
        throw new ArgumentNullException(nameof(productVersionAsFallBack));
      }

      if (!Regex.IsMatch(productVersionAsFallBack, ProductVersionRegex))
      {
        throw new InvalidOperationException(
          "Product version '{0}' should be a version with 2 digits (i.e 4.0)".FormatInvariant(
            productVersionAsFallBack));
      }

      this.productVersionAsFallBack = productVersionAsFallBack;
    }

    /// <summary>
    /// Parses the product specific version.
    /// </summary>
    /// <returns>A System.Version object representing the V-number of WorkVisual/DynamicSim.</returns>
    /// <example><code>V8.0.0_Build2678</code></example>
    /// <exception cref="ArgumentNullException">The specified version is null.</exception>
    public Version Parse(string version)
    {
      if (version == null)
      {
        throw new ArgumentNullException(nameof(version));
      }

      // Case is ignored, so "v8.0.0_build5117" matches too. Any other shape, including an empty
      // string, yields the fallback version instead of an exception.
      if (!Regex.IsMatch(version, TfsBuildRegex, RegexOptions.IgnoreCase))
      {
        return new Version(this.productVersionAsFallBack);
      }

      // The same pattern is matched again to read its groups after IsMatch has confirmed it fits.
      Match match = Regex.Match(version, TfsBuildRegex, RegexOptions.IgnoreCase);
      // Groups 1 to 4 hold major, minor, build and revision: V8.0.0_Build5117 gives 8, 0, 0 and
      // 5117. int.Parse throws OverflowException when a group exceeds the int range.
      int major = int.Parse(match.Groups[1].Value);
      int minor = int.Parse(match.Groups[2].Value);
      int build = int.Parse(match.Groups[3].Value);
      int revision = int.Parse(match.Groups[4].Value);

      return new Version(major, minor, build, revision);
    }
  }
}
