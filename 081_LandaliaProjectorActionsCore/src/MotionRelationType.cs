/*
 * Names the four motion relation kinds that ICreateMotionRelationAction uses.
 */
namespace Landalia.Projector.ActionsCore
{
    public enum MotionRelationType
    {
        AttachedToFlange,

        CoupledMathematically,

        Linear,

        Gantry
    }
}
