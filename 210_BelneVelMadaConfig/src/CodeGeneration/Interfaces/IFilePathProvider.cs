
/*
 * Declares how configuration file locations are resolved: absolute paths by ConfigFiles kind,
 * per-index axis, controller and additional-function paths, and fixed user-common, robot and tech
 * paths. Most indexed getters also come in a relative form measured from another ConfigFiles
 * location.
 */
namespace BelneVel.MadaConfig.CodeGeneration.Interfaces
{
  public interface IFilePathProvider
  {
    string GetPath(ConfigFiles file);
    string GetAxisFilePath(int index);
    /// <summary>
    /// This overload takes no index, unlike the indexed one above.
    /// </summary>
    string GetAxisFilePath();
    string GetRelativeAxisFilePath(int index, ConfigFiles relativeTo);
    string GetCtrlFilePath(int index);
    string GetRelativeCtrlFilePath(int index, ConfigFiles relativeTo);
    string GetCtrAddFuncFilePath(int index);
    string GetRelativeCtrlAddFuncFilePath(int index, ConfigFiles relativeTo);
    string GetAdditionalFunctionFilePath(int index, string fileName);
    /// <summary>
    /// Unlike the other relative getters, this one takes no ConfigFiles location to be relative to.
    /// </summary>
    string GetRelativeAddFuncFilePath(int index, string fileName);
    string GetUserCommonPath();
    string GetRobotPath();
    string GetTechPath();
  }
}
