/*
 * Defines three menu commands, close, open and toggle, that hand work to an owning MenuViewModel.
 * Each one takes the menu name from the first parameter and an optional view name from the second.
 * It reports itself Invisible when the owner refuses the action and Enabled otherwise. Its Check
 * method asks the owner to check both names.
 */
using Syritia.Components;

using BelneVel.Common.ApplicationServices.Commands;
using BelneVel.Common.ApplicationServices.Menu.Implementation;

namespace BelneVel.Common.ApplicationServices.Menu
{
    /// <summary>
    /// Base class for commands that work menus
    /// </summary>
    public abstract class MenuCommandBase : Command
    {
        /// <summary>
        /// The owner is set once in the constructor and used for every state query, execution and
        /// check.
        /// </summary>
        private MenuViewModel owner;

        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        /// <param name="owner">The parent object.</param>
        /// <param name="originalName">Name of the original.</param>
        protected MenuCommandBase(MenuViewModel owner, string originalName)
        {
            // The subclasses pass fixed names such as "MenuManager.OpenMenu".
            this.owner = owner;
            this.OriginalName = originalName;
        }

        /// <summary>
        /// Gets the parent object.
        /// </summary>
        protected MenuViewModel Owner
        {
            get { return this.owner; }
        }
    }

    /// <summary>
    /// Closes a menu if it is currently open.
    /// </summary>
    public class CloseMenuCommand : MenuCommandBase, ICheckableCommand
    {
        /// <summary>
        /// The internal constructor means only code in this assembly, which holds the
        /// MenuViewModel, can create these commands.
        /// </summary>
        internal CloseMenuCommand(MenuViewModel owner)
            : base(owner, "MenuManager.CloseMenu")
        {
        }

        /// <inheritdoc />
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            // At least one parameter is required. A value that is not a string turns into null
            // through the as cast, and a missing second parameter means a null view name.
            string menuName = parameters[0] as string;
            string viewName = parameters.Length > 1 ? parameters[1] as string : null;
            if (!this.Owner.CanCloseMenu(menuName, viewName))
            {
                // A refusal hides the command instead of only disabling it. The command never
                // reports the Checked flag.
                return CommandStates.Invisible;
            }
            return CommandStates.Enabled;
        }

        /// <inheritdoc />
        protected override void OnExecute(object context, params object[] parameters)
        {
            string menuName = parameters[0] as string;
            string viewName = parameters.Length > 1 ? parameters[1] as string : null;
            this.Owner.CloseMenu(menuName, viewName);
        }

        /// <inheritdoc />
        public void Check(object context, object[] parameters)
        {
            // Both names are passed to the owner's checks, including a null view name when it was
            // left out.
            string menuName = parameters[0] as string;
            string viewName = parameters.Length > 1 ? parameters[1] as string : null;
            this.Owner.CheckMenuName(menuName);
            this.Owner.CheckMenuViewName(viewName);
        }
    }

    /// <summary>
    /// Opens a menu if it is currently closed.
    /// </summary>
    public class OpenMenuCommand : MenuCommandBase, ICheckableCommand
    {
        /// <summary>
        /// This follows the same parameter layout and state rules as CloseMenuCommand, but asks the
        /// owner whether the menu can be opened.
        /// </summary>
        internal OpenMenuCommand(MenuViewModel owner)
            : base(owner, "MenuManager.OpenMenu")
        {
        }

        /// <inheritdoc />
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            string menuName = parameters[0] as string;
            string viewName = parameters.Length > 1 ? parameters[1] as string : null;
            if (!this.Owner.CanOpenMenu(menuName, viewName))
            {
                return CommandStates.Invisible;
            }
            return CommandStates.Enabled;
        }

        /// <inheritdoc />
        protected override void OnExecute(object context, params object[] parameters)
        {
            string menuName = parameters[0] as string;
            string viewName = parameters.Length > 1 ? parameters[1] as string : null;
            this.Owner.OpenMenu(menuName, viewName);
        }

        /// <inheritdoc />
        public void Check(object context, object[] parameters)
        {
            string menuName = parameters[0] as string;
            string viewName = parameters.Length > 1 ? parameters[1] as string : null;
            this.Owner.CheckMenuName(menuName);
            this.Owner.CheckMenuViewName(viewName);
        }
    }

    /// <summary>
    /// Opens or closes a menu according to its current state.
    /// </summary>
    public class ToggleMenuCommand : MenuCommandBase, ICheckableCommand
    {
        /// <summary>
        /// The owner decides whether the menu is open or closed now. This command only passes the
        /// names on to CanToggleMenu and ToggleMenu.
        /// </summary>
        internal ToggleMenuCommand(MenuViewModel owner)
            : base(owner, "MenuManager.ToggleMenu")
        {
        }

        /// <inheritdoc />
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            string menuName = parameters[0] as string;
            string viewName = parameters.Length > 1 ? parameters[1] as string : null;
            if (!this.Owner.CanToggleMenu(menuName, viewName))
            {
                return CommandStates.Invisible;
            }
            return CommandStates.Enabled;
        }

        /// <inheritdoc />
        protected override void OnExecute(object context, params object[] parameters)
        {
            string menuName = parameters[0] as string;
            string viewName = parameters.Length > 1 ? parameters[1] as string : null;
            this.Owner.ToggleMenu(menuName, viewName);
        }

        /// <inheritdoc />
        public void Check(object context, object[] parameters)
        {
            string menuName = parameters[0] as string;
            string viewName = parameters.Length > 1 ? parameters[1] as string : null;
            this.Owner.CheckMenuName(menuName);
            this.Owner.CheckMenuViewName(viewName);
        }
    }
}
