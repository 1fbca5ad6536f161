/*
 * Update step that leaves each cell unchanged and reports success without doing any work.
 */
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces;
using Syritia.ObjectStore.Model;

namespace BelneVel.BrisaLio.SolutionUpdateUtilities
{
    internal class From2400Updater : SolutionUpdaterBase
    {
        protected override UpdateResult UpdateCell(ICell theCell)
        {
            return UpdateResult.Succeeded;
        }
    }
}
