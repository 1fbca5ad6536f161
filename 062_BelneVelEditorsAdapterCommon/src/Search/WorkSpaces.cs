/*
 * Recognises the programming and online-administration workspaces by comparing a workspace's
 * SystemName with two fixed constants.
 */
using Syritia.UIFramework;

namespace BelneVel.EditorsAdapter.Common.Search
{
  public class WorkSpaces
  {
    /// <summary>
    /// Work space for programming
    /// </summary>
    public const string ProjectWorkSpace = "WorkspaceProgramming";

    /// <summary>
    /// Work space for online operations
    /// </summary>
    public const string WorkOnlineWorkSpace = "WorkspaceAdministration";



    public static bool IsProjectWorkSpace(IWorkspace workSpace)
    {
      return IsWorkspaceWithSystemName(workSpace, ProjectWorkSpace);
    }

    public static bool IsWorkOnlineWorkSpace(IWorkspace workSpace)
    {
      return IsWorkspaceWithSystemName(workSpace, WorkOnlineWorkSpace);
    }

    /// <summary>
    /// A null workspace throws. A workspace with a null or empty SystemName is never a match.
    /// Otherwise the comparison is an exact, case-sensitive ordinal equality.
    /// </summary>
    private static bool IsWorkspaceWithSystemName(IWorkspace workSpace, string workSpaceNameToCheck)
    {
      if (workSpace == null)
      {
        throw new System.ArgumentNullException("workSpace");
      }

      if (string.IsNullOrEmpty(workSpace.SystemName))
      {
        return false;
      }

      return workSpace.SystemName.Equals(workSpaceNameToCheck);
    }
  }
}
