namespace Syritia.UIFramework
{
    /// <summary>
    /// How a command is shown: as a plain item, a drop-down, or a collection of sub-commands.
    /// </summary>
    public enum CommandType
    {
        Support,
        DropDown,
        Collection,
        CollectionCommand = Collection,
    }
}
