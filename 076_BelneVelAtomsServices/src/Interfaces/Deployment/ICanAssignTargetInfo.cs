/*
 * A CanAssign query paired with a parameterless Assign.
 */
namespace BelneVel.AtomsServices.Interfaces.Deployment
{
    public interface ICanAssignTargetInfo
    {
        void Assign();
        bool CanAssign();
    }
}
