using Syritia.Components;

namespace Syritia.UIFramework
{
    /// <summary>
    /// Finds the commands of the components by name and runs them.
    /// </summary>
    public interface ISyritiaCommandManager
    {
        bool Contains(string commandName);

        /// <exception cref="SyritiaCommandNotInstalledException">No component offers the command.</exception>
        void Execute(string commandName, string windowContext, object activeWindowControl = null, params object[] parameters);

        /// <summary>
        /// Gets the command info of this name, or null.
        /// </summary>
        CommandInfo GetCommandInfo(string commandName);

        CommandStates GetCommandState(string commandName, string windowContext, object activeWindowControl = null, params object[] parameters);
    }
}
