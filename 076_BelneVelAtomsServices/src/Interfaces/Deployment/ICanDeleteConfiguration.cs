/*
 * A CanDelete query paired with a parameterless Delete.
 */
namespace BelneVel.AtomsServices.Interfaces.Deployment
{
    public interface ICanDeleteConfiguration
    {
        bool CanDelete();
        void Delete();
    }
}
