/*
 * View contract whose Close ends the view with a boolean result.
 */
namespace BelneVel.CellConfiguration.UpdateLogic.View
{
  public interface IView
  {
    void Close( bool result );
  }
}
