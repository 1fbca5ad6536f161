/*
 * Drop-down menu root model. Activating a menu item runs it through the base class, which records
 * it in history and executes its command, while history actions and Reset do nothing.
 */
using BelneVel.Common.ApplicationServices.ViewManager;
using BelneVel.Common.Attributes;
using BelneVel.Common.Configuration;
using BelneVel.Common.ResourceAccess;
using BelneVel.Common.Tracing;
using BelneVel.Common.ViewModel;


namespace BelneVel.Common.ApplicationServices.Menu.Implementation
{
    public class DropDownMenuRootViewModel : MenuRootViewModelBase
    {

        public DropDownMenuRootViewModel
            (MenuViewModel owner, IMenuRoot menuRoot)
            : base(owner, menuRoot)
        {
        }


        public override void MenuElementAction(IMenuElement menuElement)
        {
            // Only menu items act; any other element is ignored.
            IMenuItem menuItem = menuElement as IMenuItem;
            if (menuItem != null)
            {
                MenuItemAction(menuItem);
            }
        }


        public override void HistoryItemAction(HistoryItem item)
        {
        }


        /// <summary>
        /// Called from the base constructor, so it must not rely on this class's own state.
        /// </summary>
        public override void Reset()
        {
        }

    }

}
