namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// Shortcut definition interface.
    /// </summary>
    public interface IShortcut
    {
        /// <summary>
        /// String representation of a shortcut. For valid patterns see ActionItem.ConvertShortcutToGestureValue
        /// </summary>
        string Shortcut { get; }
    }
}
