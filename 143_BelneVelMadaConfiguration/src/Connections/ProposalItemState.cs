namespace BelneVel.MadaConfiguration.Connections
{
    /// <summary>
    /// How a proposal item differs from the current setup.
    /// </summary>
    public enum ProposalItemState
    {
        Unchanged = 0,
        Replaced = 1,
        Added = 2,
        Deleted = 3,
        Required = Added,
        // Names used by the other-version callers (Landalia.Projector.Actions).
        Newcomer = Added,
        Unused = Deleted,
        // Names used by the drive configuration (159).
        Add = Added,
        New = Added,
        Replace = Replaced,
        Delete = Deleted,
        Remove = Deleted,
        // Names used by the ObjectStoreMagic code (105): an item removed, and one proposed because the controller changed.
        Removed = Deleted,
        ControllerChanged = 4,
    }
}
