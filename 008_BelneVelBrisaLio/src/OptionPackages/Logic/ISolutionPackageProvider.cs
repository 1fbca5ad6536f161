/*
 * Supplies the option descriptions of the current project as a sequence, and takes no arguments.
 */
using System.Collections.Generic;
using BelneVel.Atoms.Device;

namespace BelneVel.BrisaLio.OptionPackages.Logic
{
  public interface ISolutionPackageProvider
  {
    IEnumerable<IOptionDescription> GetOptionsInCurrentProject();
  }
}
