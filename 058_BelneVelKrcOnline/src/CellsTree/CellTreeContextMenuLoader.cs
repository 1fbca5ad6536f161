using System.Windows.Forms;
using Syritia.UIFramework;

namespace BelneVel.KrcOnline.CellsTree
{
    /// <summary>
    /// Loads a registered context menu by name and shows it at the mouse position.
    /// </summary>
    public class CellTreeContextMenuLoader
    {
        private readonly IUIFramework2 uiFramework;
        private readonly ISyritiaContextMenuManager2 menuManager;

        public CellTreeContextMenuLoader(IUIFramework2 uiFramework, ISyritiaContextMenuManager2 menuManager, ISyritiaCommandManager commandManager)
        {
            this.uiFramework = uiFramework;
            this.menuManager = menuManager;
        }

        public void ShowContextMenu(string menuName)
        {
            ISyritiaContextMenu2 menu = this.menuManager.GetContextMenu(menuName);
            if (menu == null)
                return;

            Form parent = ((Form)this.uiFramework.UIParent).Owner;
            var pt = parent.PointToClient(Cursor.Position);
            menu.Show(parent, pt.X, pt.Y);
        }
    }
}
