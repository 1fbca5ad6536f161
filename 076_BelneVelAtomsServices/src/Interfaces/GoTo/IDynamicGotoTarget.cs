/*
 * Extends IGotoTarget with QueryChanges, which hands query text to the target.
 */
namespace BelneVel.AtomsServices.Interfaces.GoTo
{
  public interface IDynamicGotoTarget : IGotoTarget
  {
    void QueryChanges(string query);
  }
}
