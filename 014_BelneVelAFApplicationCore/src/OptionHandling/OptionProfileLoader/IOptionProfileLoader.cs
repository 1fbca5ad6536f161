/*
 * Loads an option profile chosen by name and reports the steps to a debug logger.
 */
using BelneVel.AFApplicationCore.OptionHandling.OptionProfileLoader.Logger;

namespace BelneVel.AFApplicationCore.OptionHandling.OptionProfileLoader
{
  public interface IOptionProfileLoader
  {
    void Load(string profileNameFromCommandLineArguments, IProfileLoadDebugLogger debugLogger);
  }
}
