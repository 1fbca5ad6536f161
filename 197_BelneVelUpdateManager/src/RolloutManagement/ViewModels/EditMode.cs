namespace BelneVel.UpdateManager.RolloutManagement.ViewModels
{
    /// <summary>
    /// Tells whether the strategy editor makes a new item, changes one, or starts from a copy.
    /// </summary>
    public enum EditMode
    {
        Create,
        Edit,
        Clone,

        /// <summary>
        /// Modes of the rollout management screen: nothing opened, a rollout shown without changes,
        /// several rollouts selected and changed together, or shown together without changes.
        /// </summary>
        None,
        ReadOnly,
        MultiSelectEdit,
        MultiSelectReadonly
    }
}
