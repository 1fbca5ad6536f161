/*
 * Lists two motion relation kinds, AttachedToFlange (0) and CoupledMathematically (1).
 */
namespace BelneVel.AtomsServices.Commands
{
    public enum MotionRelationType
    {
        AttachedToFlange,
        CoupledMathematically
    }
}
