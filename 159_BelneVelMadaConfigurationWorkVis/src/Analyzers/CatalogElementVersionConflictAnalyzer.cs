/*
 * Reports one error for each kinematic machine that ElementVersionCheck flags as using a wrong
 * catalog element version, and each error carries a solution that deletes that machine. Analyze is
 * an iterator, so the check only runs as its results are enumerated. CreateRemoveMachineSolution
 * builds the solution, whose callback removes the machine inside an object-store transaction.
 */
using System.Collections.Generic;
using System.Linq;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.ProjectAnalysis.Analyzers;
using BelneVel.ProjectAnalysis.Contracts;
using BelneVel.MadaConfiguration.ViewModel;
using BelneVel.MadaConfiguration.WorkVisual.Properties;

namespace BelneVel.MadaConfiguration.WorkVisual.Analyzers
{
    [UsedImplicitly]
    public class CatalogElementVersionConflictAnalyzer : AnalyzerBase<IDeviceController>
    {
        public override IEnumerable<AnalyzerResult> Analyze(IDeviceController controller)
        {
            // Without a firmware version, or when no active device is a kinematic machine, there
            // is nothing to compare, so the iterator yields no results.
            if (controller.FirmwareVersion == null || !controller.ActiveDevices.OfType<IKinematicMachine>().Any())
            {
                yield break;
            }

            IList<IKinematicMachine> machinesOfWrongCatalogVersion;
            if (ElementVersionCheck.HasMachinesOfWrongCatalogVersion(controller, out machinesOfWrongCatalogVersion))
            {
                foreach (var kinChain in machinesOfWrongCatalogVersion)
                {
                    // Null entries in the returned list are skipped instead of being reported.
                    if (kinChain == null) continue;

                    // The result key is the machine name plus a fixed suffix, so machines with
                    // different names get different keys.
                    yield return AnalyzerResult.Error(this,
                        $"{kinChain.Name}#InvalidCatalogElementVersion",
                        string.Format(Resources.InvalidElementVersionUsed,
                            kinChain.DefaultName()),
                        CreateRemoveMachineSolution(kinChain)
                        );
                }

            }
        }

        private static Solution CreateRemoveMachineSolution(IKinematicMachine machine)
        {
            return new Solution(
                string.Format(Resources.RemoveMachineSolution, machine.DefaultName()),
                o =>
                {
                    // The callback gets a plain object; anything that is not a kinematic machine
                    // makes the solution return false and leaves the store unchanged.
                    var machineElement = o as IKinematicMachine;
                    if (machineElement == null)
                    {
                        return false;
                    }

                    using (var trans = new OsTrans(machineElement))
                    {
                        machineElement.Remove();
                        // EndUpdate follows Remove inside the same transaction scope, so the
                        // removal is ended as one update.
                        trans.EndUpdate();
                    }

                    return true;
                }, machine);
        }
    }
}
