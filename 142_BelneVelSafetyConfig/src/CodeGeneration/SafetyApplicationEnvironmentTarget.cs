/*
 * Supplies a fixed environment for code generation. Only the bus description and device
 * description directories come from the real application environment; every other member returns a
 * constant empty, undefined or null value.
 */
using System;
using System.IO;

using BelneVel.Common.Configuration;
using BelneVel.CoreUtil.Attributes;
using BelneVel.SafetyConfig.Interfaces;
using BelneVel.SafetyConfig.ViewModel;

using SC = BelneVel.SafetyConfig;

namespace BelneVel.SafetyConfig.CodeGeneration
{
  /// <summary>
  /// Mock implementation for SafetyConfig code generation purposes.
  /// </summary>
  internal class SafetyApplicationEnvironmentTarget : ISafetyApplicationEnvironment
  {
    #region fields
    #endregion

    #region construction
    /// <summary>Constructor.</summary>
    public SafetyApplicationEnvironmentTarget(IApplicationEnvironment applicationEnvironment)
    {
      if (applicationEnvironment == null)
        throw new ArgumentNullException("applicationEnvironment");

      // Bus descriptions are looked up in the Common subfolder of the KRC system configuration
      // directory, and device descriptions in the Shared subfolder of the KRC directory; both are
      // fixed at construction.
      BusDescriptionDirectory = Path.Combine(
        applicationEnvironment.KrcSystemConfigDirectory, "Common");

      DeviceDescriptionBaseDirectory = Path.Combine(
        applicationEnvironment.KRCDirectory, "Shared");
    }
    #endregion

    #region ISafetyApplicationEnvironment implementation
    public string BusDescriptionDirectory
    {
      get;
    }
    public string ConfigDirectory
    {
      // Returns an empty string, not null, for directories that code generation does not use.
      get { return string.Empty; }
    }
    public string DeviceDescriptionBaseDirectory
    {
      get;
    }
    public KRCInstallationType InstallationType
    {
      get { return KRCInstallationType.None; }
    }
    public string KrcDirectory
    {
      get { return string.Empty; }
    }
    public string KrcR1MadaDirectory
    {
      get { return string.Empty; }
    }
    public LandaliaEnvironment LandaliaEnvironment
    {
      get { return LandaliaEnvironment.Undefined; }
    }
    public string SystemConfigDirectory
    {
      get { return string.Empty; }
    }
    public string UserConfigDirectory
    {
      get { return string.Empty; }
    }
    public Version FirmwareVersion
    {
      // Null rather than an empty value, so callers must handle a missing version.
      get { return null; }
    }
    public string KrcVersion
    {
      get { return string.Empty; }
    }
    #endregion
  }
}
