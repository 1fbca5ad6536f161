/*
 * Pairs an option's current description with the incoming one while the update is still pending,
 * as listed in the cancelable updating event data; both are fixed after construction.
 */
using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.Interfaces.ProjectMonitoring
{
    public class UpdatingOptionPair
    {
        public UpdatingOptionPair(IOptionDescription currentOptionDescription, IOptionDescription newOptionDescription)
        {
            CurrentOptionDescription = currentOptionDescription;
            NewOptionDescription = newOptionDescription;
        }

        public IOptionDescription CurrentOptionDescription { get; private set; }
        public IOptionDescription NewOptionDescription { get; private set; }
    }
}
