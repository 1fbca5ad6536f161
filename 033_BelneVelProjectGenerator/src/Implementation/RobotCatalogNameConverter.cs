using System;

namespace BelneVel.ProjectGenerator.Implementation
{
  internal static class RobotCatalogNameConverter
  {
    internal const string BuildInKinematicCatalogName = "LandaliaExternalKinematics400V";
    internal const string BuildInRobotCatalogName = "LandaliaRobots400V";

    private static string WoV40ExternalKinematicsCatalogName = "LandaliaExternalKinematics";
    private static string WoV40RobotCatalogName = "LandaliaRobots";

    /// <summary>
    /// Maps older catalog names case-insensitively to the built-in ones, e.g. "landaliarobots"
    /// becomes "LandaliaRobots400V"; any other name, including null, is returned unchanged.
    /// </summary>
    internal static string Convert(string catalogName)
    {
      if (WoV40RobotCatalogName.Equals(catalogName, StringComparison.InvariantCultureIgnoreCase))
      {
        return BuildInRobotCatalogName;
      }

      if (WoV40ExternalKinematicsCatalogName.Equals(catalogName, StringComparison.InvariantCultureIgnoreCase))
      {
        return BuildInKinematicCatalogName;
      }

      return catalogName;
    }
  }
}
