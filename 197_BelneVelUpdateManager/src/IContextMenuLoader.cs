/*
 * Shows the context menu picked by its name.
 */
namespace BelneVel.UpdateManager
{
    public interface IContextMenuLoader
    {
        void ShowContextMenu(string contextMenuName);
    }
}
