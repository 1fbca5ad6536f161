namespace BelneVel.AFApplicationCore.VersionParser
{
using System;

/// <summary>
/// Turns the product version text into a System.Version so that versions can be compared.
/// </summary>
public interface IVersionParser
{
    /// <summary>
    ///   Parses a version in the product format.
    /// </summary>
    /// <param name="version">
    ///   The version.
    /// </param>
    /// <returns>
    ///   normalized representation of version number
    /// </returns>
    Version Parse(string version);
}
}
