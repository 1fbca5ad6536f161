/*
 * Turns the option descriptions found in a project into a sequence of OnDemandOptionPackage
 * objects.
 */
using System.Collections.Generic;
using BelneVel.Atoms.Device;
using BelneVel.DeploymentPackage.OptionPackage;

namespace BelneVel.BrisaLio.OptionPackages.Logic
{
  public interface IOnDemandPackageCollectionFactory
  {
    IEnumerable<OnDemandOptionPackage> Create(IEnumerable<IOptionDescription> optionsInProject);
  }
}
