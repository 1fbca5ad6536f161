using BelneVel.CoreUtil.Windows.Input;
using Microsoft.Win32;

namespace BelneVel.Diff.MergeTools.ViewModels.Commands
{
    /// <summary>
    /// Opens file dialog for searching for executable under the tool configuration settings. 
    /// </summary>
    public class OpenFileDialogCommand : ParameterlessCommandBase
    {
        /// <summary>
        ///  The external tools option view model
        /// </summary>
        private readonly ExternalToolsOptionViewModel externalToolsOptionViewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="OpenFileDialogCommand"/> class.
        /// </summary>
        /// <param name="externalToolsOptionViewModel">The external tools option view model.</param>
        public OpenFileDialogCommand(ExternalToolsOptionViewModel externalToolsOptionViewModel)
        {
            this.externalToolsOptionViewModel = externalToolsOptionViewModel;
        }

        /// <summary>
        /// Executes this instance.
        /// </summary>
        public override void Execute()
        {
            var dlg = new OpenFileDialog
                              {
                                  DefaultExt = ".exe",
                                  Filter = "Executables (.exe)| *.exe"
                              };

            // A cancelled dialog still returns a value (false), so this check passes on cancel.
            // The empty FileName check below is what catches it.
            if (!dlg.ShowDialog().HasValue)
            {
                return;
            }

            if (string.IsNullOrEmpty(dlg.FileName))
            {
                return;
            }

            // This overwrites the program path of the currently selected tool, so that tool must
            // not be null.
            externalToolsOptionViewModel.SelectedTool.Command = dlg.FileName;
        }
    }
}
