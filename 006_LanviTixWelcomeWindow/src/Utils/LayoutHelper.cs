/*
 * Opens a file in the host by finding the "OpenFile" command in the command registry and executing
 * it with the given path, doing nothing if either is missing.
 */
using Caliburn.Micro;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.WelcomeWindow.Utils
{
    public static class LayoutHelper
    {
        public static void OpenLayout(string filePath)
        {
            var commandRegistry = IoC.Get<ICommandRegistry>();

            if (commandRegistry == null) return;

            IOpenFileCommand? openLayoutCommand = commandRegistry.FindItem("OpenFile") as IOpenFileCommand;

            if (openLayoutCommand == null) return;

            openLayoutCommand.Execute(filePath, new Vector3(), null, false);
        }
    }
}
