namespace Syritia.UIFramework
{
    /// <summary>
    /// Gives the context menus by name.
    /// </summary>
    public interface ISyritiaContextMenuManager2
    {
        ISyritiaContextMenu2 GetContextMenu(string name);
    }
}
