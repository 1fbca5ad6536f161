/*
 * A CanMerge query paired with a parameterless Merge.
 */
namespace BelneVel.AtomsServices.Interfaces.Deployment
{
    public interface ICanMergeConfiguration
    {
        bool CanMerge();
        void Merge();
    }
}
