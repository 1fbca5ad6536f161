/*
 * Adds or removes reinit requests on the session, based on the files an option package contains:
 * .kxr files map to InitKRC and .kfd user-tech files map to InitKOP. The two checks are
 * independent, so a package that has both kinds of files adds or removes both requests.
 */
using BelneVel.Contracts.ProjectMonitoring;
using BelneVel.DeploymentPackage.Installer;

namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
  static class ReinitHelper
  {
    internal static void SetReinitRequestIfRequired(IInstallationSession session, IKopFileContainer kopFileContainer)
    {
      if (kopFileContainer.HasFiles(KopFileType.KxrFiles, new Wildcard("*.kxr"))) {
        session.SetReinitRequest(Reinits.InitKRC);
      }

      if (kopFileContainer.HasFiles(KopFileType.UserTechFiles, new Wildcard("*.kfd"))) {
        session.SetReinitRequest(Reinits.InitKOP);
      }
    }

    /// <summary>
    /// Uses the same file checks as SetReinitRequestIfRequired, so it removes exactly the requests
    /// that method would set.
    /// </summary>
    internal static void RemoveReinitRequestIfRequired(IInstallationSession session, IKopFileContainer kopFileContainer)
    {
      if (kopFileContainer.HasFiles(KopFileType.KxrFiles, new Wildcard("*.kxr"))) {
        session.RemoveReinitRequest(Reinits.InitKRC);
      }

      if (kopFileContainer.HasFiles(KopFileType.UserTechFiles, new Wildcard("*.kfd"))) {
        session.RemoveReinitRequest(Reinits.InitKOP);
      }
    }
  }
}
