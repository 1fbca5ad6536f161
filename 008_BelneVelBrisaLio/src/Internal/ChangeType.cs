namespace BelneVel.BrisaLio.Internal
{
    /// <summary>
    /// Kind of change reported by <see cref="EngineeringLevelsChangedEventArgs"/>.
    /// </summary>
    public enum ChangeType
    {
        Added,
        Removed,
        Replaced,
        Cleared,
    }
}
