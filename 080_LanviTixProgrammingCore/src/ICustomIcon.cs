namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// API Interface: Generic feature interface to specify a user readable icon for an object.
    /// The IconName may define a key in the Shotgun IconLibrary. Many UI components of LanviTix use
    /// the IconName to lookup an Image for the icon.
    /// </summary>
    public interface ICustomIcon
    {
        /// <summary>
        /// Key or name to an icon e.g. in the Shotgun icon library.
        /// </summary>
        string IconName { get; }
    }
}
