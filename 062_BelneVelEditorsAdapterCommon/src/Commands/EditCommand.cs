using Syritia.Components;
using BelneVel.Editors.Common;
using Syritia.UIFramework;

namespace BelneVel.EditorsAdapter.Common.Commands
{
    /// <summary>
    /// Base class for edit commands.
    /// </summary>
    public abstract class EditCommand : TextEditorCommand
    {
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        protected EditCommand( IUIFramework2 uiFramework2) : base(uiFramework2)
        {
        }

        #endregion Constructors

        #region TextEditorCommand members

        /// <summary>
        /// Gets the current state of this command in a given context.
        /// </summary>
        public override CommandStates GetCommandState( object context, params object[] parameters)
        {
            if (CurrentEditor != null && !HasAttachedDebugger()) return CommandStates.Executable;

            return CommandStates.Disabled;
        }

        #endregion TextEditorCommand members
    }
}
