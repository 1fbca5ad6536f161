/*
 * Lists three actions on rollout items: create, open and clone.
 */
namespace BelneVel.UpdateManager.RolloutManagement.ViewModels
{
    public enum Action
    {
        Create,

        Open,

        Clone
    }
}
