/*
 * Declares one call that sets an unsigned number on a drive.
 */
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.BrisaLio.SafetyHandling
{

    public interface IUsedDriveNumberValueSetter
    {
        void SetUsedDriveNumber(IDrive drive, uint udn);
    }
}
