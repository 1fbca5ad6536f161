/*
 * A contract for any type with a single parameterless Update call that returns nothing.
 */
namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    public interface IUpdatable
    {
        void Update();
    }
}
