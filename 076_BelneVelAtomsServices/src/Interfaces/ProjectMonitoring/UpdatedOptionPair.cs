/*
 * Pairs an option's description before an update with its description afterwards, as listed in the
 * updated-options event data; both are fixed after construction.
 */
using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.Interfaces.ProjectMonitoring
{
    public class UpdatedOptionPair
    {
        public UpdatedOptionPair(IOptionDescription oldOptionDescription, IOptionDescription currentOptionDescription)
        {
            OldOptionDescription = oldOptionDescription;
            CurrentOptionDescription = currentOptionDescription;
        }

        public IOptionDescription OldOptionDescription { get; private set; }
        public IOptionDescription CurrentOptionDescription { get; private set; }
    }
}
