namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// Describes which kind of change happened to a property.
    /// </summary>
    public enum PropertyChangeType
    {
        /// <summary>
        /// Member order sets the underlying integer values.
        /// </summary>
        Added,
        Removed,
        Renamed,
        ValueChanged,
        Value = ValueChanged,
        // Names used by the RoboTeam code (147).
        Changed = ValueChanged,
        Updated = ValueChanged,
        // Names of the other version (011); a value changed by the user is a changed value.
        PropertyAdded = Added,
        PropertyRemoved = Removed,
        ValueChangedManual = ValueChanged,
    }
}
