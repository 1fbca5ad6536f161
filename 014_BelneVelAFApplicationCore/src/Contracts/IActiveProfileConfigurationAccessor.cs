/*
 * Reads and writes the name of the active option profile.
 */
namespace BelneVel.AFApplicationCore.Contracts
{
  public interface IActiveProfileConfigurationAccessor
  {
    string GetActiveOptionProfileName();

    void SetActiveOptionProfileName(string optionProfileName);
  }
}
