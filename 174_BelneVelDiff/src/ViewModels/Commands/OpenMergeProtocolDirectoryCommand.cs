/*
 * Starts Windows Explorer on the path given as the command parameter; a non-string parameter
 * becomes null.
 */
using System.Diagnostics;

namespace BelneVel.Diff.ViewModels.Commands
{
    public class OpenMergeProtocolDirectoryCommand : CommandBase
    {
        #region Overrides of CommandBase

        public override void Execute(object parameter)
        {
            var path = parameter as string;
            Process.Start("explorer.exe", path);
        }

        #endregion
    }
}
