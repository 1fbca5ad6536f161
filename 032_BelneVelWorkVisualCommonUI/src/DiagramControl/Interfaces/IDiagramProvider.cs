using System.Collections;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.UIFramework;
using BelneVel.WorkVisualCommonUI.DiagramControl.ViewModel;

namespace BelneVel.WorkVisualCommonUI.DiagramControl.Interfaces
{
    /// <summary>
    /// interface for providing diagram commands and toggles to the system.
    /// </summary>
    public interface IDiagramProvider
    {
        #region Events

        /// <summary>
        /// Active diagram command changed event.
        /// </summary>
        event System.EventHandler<ActiveCommandChangedEventArgs> ActiveCommandChanged;

        #endregion

        #region Properties

        /// <summary>
        /// ObjectStore to provide diagram document stuff.
        /// </summary>
        IObjectStore ObjectStore { get; }

        /// <summary>
        /// Enumeration with all diagram toggle commands provided.
        /// </summary>
        IEnumerable DiagramToggleCommands { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the help command for the given context.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns>Help command command; maybe null is returned if not available.</returns>
        Command GetHelpCommand(params object[] context);

        /// <summary>
        /// Gets command info for the specified command.
        /// </summary>
        /// <param name="command">The command whose command info should be returned.</param>
        /// <returns>Command information.</returns>
        CommandInfo GetCommandInfoForCommand(Command command);

        /// <summary>
        /// Gets command by the specified name.
        /// </summary>
        /// <param name="name">The name of the needed command.</param>
        /// <returns>Command with this name.</returns>
        Command GetCommand(string name);

        #endregion
    }
}
