/*
 * Strategy contract for checking or unchecking everything in one call.
 */
namespace BelneVel.WorkOnline.ViewModel
{
  public interface ICheckStrategy
  {
    void CheckAll();
    void UncheckAll();
  }
}
