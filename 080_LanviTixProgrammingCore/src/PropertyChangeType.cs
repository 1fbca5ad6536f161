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

        /// <summary>
        /// Name of the other version (163) for ValueChanged.
        /// </summary>
        Value = ValueChanged
    }
}
