/*
 * Gets the controller information that applies to a given path.
 */
namespace BelneVel.EditorsAdapter.Common
{
  public interface IControllerInfoProvider
  {
    IControllerInfo GetControllerInfo(string path);
  }
}
