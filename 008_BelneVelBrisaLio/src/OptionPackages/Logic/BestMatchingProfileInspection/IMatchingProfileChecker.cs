/*
 * Three queries over the same input, a sequence of option descriptions from a project: one yields
 * a boolean, while the other two yield sequences of ExtendedOptionProfile.
 */
using System.Collections.Generic;
using BelneVel.Atoms.Device;
using BelneVel.DeploymentPackage.OptionPackage.OptionProfile;

namespace BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection
{
  public interface IMatchingProfileChecker
  {
    bool AreOptionsInstalled(IEnumerable<IOptionDescription> optionsInProject);
    IEnumerable<ExtendedOptionProfile> GetExactMatchingProfiles(IEnumerable<IOptionDescription> optionsInProject);
    IEnumerable<ExtendedOptionProfile> GetMatchingProfiles(IEnumerable<IOptionDescription> optionsInProject);
  }
}
