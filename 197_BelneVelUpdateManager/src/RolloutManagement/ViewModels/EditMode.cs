namespace BelneVel.UpdateManager.RolloutManagement.ViewModels
{
    /// <summary>
    /// Tells whether the strategy editor makes a new item, changes one, or starts from a copy.
    /// </summary>
    public enum EditMode
    {
        Create,
        Edit,
        Clone
    }
}
