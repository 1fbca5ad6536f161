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
    }
}
