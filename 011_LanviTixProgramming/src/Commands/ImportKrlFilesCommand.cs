/*
 * Imports KRL files the user picks in a file dialog into the single selected program directory.
 * Enabling follows the same rule as the folder import: an executor must exist, exactly one
 * directory must be selected, and that directory's manager must use this context's executor.
 * Execution opens a multi-select dialog filtered to the KRL extensions. It then passes the chosen
 * file paths, together with the selected directory, to CopyHelper for the import.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using LanviTix.Programming.Commands.Clipboard;
using LanviTix.Programming.Icons;
using LanviTix.Programming.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.Utils.Utilities;
using Microsoft.WindowsAPICodePack.Dialogs;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.Commands
{

    /// <summary>
    ///     Command to import KRL files.
    /// </summary>
    [Export(typeof(IActionItem))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ImportKrlFilesCommand : ProgramCommandBase
    {

        #region DI Constructor and Destructor

        /// <summary>
        ///     Default constructor used by the DI.
        /// </summary>
        /// <param name="selectionManager"></param>
        /// <param name="programmingEnvironment"></param>
        [ImportingConstructor]
        // ReSharper disable once SuggestBaseTypeForParameter
        public ImportKrlFilesCommand(ISelectionManager selectionManager, IProgrammingEnvironment programmingEnvironment) : this(selectionManager,
            (IProgrammingContext) programmingEnvironment)
        {
        }

        /// <summary>
        ///     Default constructor to allow multiple instances.
        /// </summary>
        /// <param name="selectionManager"></param>
        /// <param name="programmingContext"></param>
        public ImportKrlFilesCommand(ISelectionManager selectionManager, IProgrammingContext programmingContext) : base(selectionManager,
            programmingContext, nameof(ImportKrlFilesCommand), Resources.ImportKrlFilesCommand, Resources.ImportKrlFilesCommandToolTip,
            IconNames.ImportKrlFilesIcon)
        {
        }

        /// <inheritdoc />
        public override IProgrammingActionItem CreateForContext(IProgrammingContext programmingContext)
        {
            // Each context gets its own instance, which shares the selection manager with this
            // one.
            return new ImportKrlFilesCommand(SelectionManager, programmingContext);
        }

        #endregion

        #region override

        /// <inheritdoc />
        protected override void OnDispose()
        {
        }

        #endregion

        #region base implementation

        /// <inheritdoc />
        protected override bool CanExecuteCommand()
        {
            // No executor means no directory can match, so the command is disabled.
            if (KrlRobotExecutor == null)
            {
                return false;
            }
            var directory = GetSingleSelectedDirectory();
            if (directory == null)
            {
                return false;
            }
            // The selected directory must belong to this command's executor; directories under
            // another executor's manager are refused.
            return directory.Manager.KrlExecutor == KrlRobotExecutor;
        }

        /// <inheritdoc />
        protected override void ExecuteCommand()
        {
            // BrowseForKrlFiles returns an empty list when the dialog is cancelled, and the
            // following check turns that into an early exit.
            var paths = BrowseForKrlFiles();
            // leave if not OK or no result 
              if (paths != null && paths.Count <= 0)
            {
                return;
            }
            // Several files can arrive here because the dialog allows multiselect; all of them go
            // to one CopyHelper call that targets the currently selected directory.
            var copyHelper = new CopyHelper(paths, true, GetSingleSelectedDirectory(), Application);
            copyHelper.PerformUniversalImport();
        }

        private List<string> BrowseForKrlFiles()
        {
            // The single filter limits the dialog to the src, dat and sub extensions listed in its
            // pattern; IsFolderPicker is off, so files are returned instead of folders.
            var dialog = new CommonOpenFileDialog
            {
                Filters = {new CommonFileDialogFilter("src, dat, sub", "src, dat, sub")},
                IsFolderPicker = false,
                Multiselect = true
            };
            // return empty if cancel
            if (dialog.ShowDialog() != CommonFileDialogResult.Ok)
            {
                return new List<string>();
            }
            // FileNames holds one full path for each picked file.
            return dialog.FileNames.ToList();
        }

        #endregion

    }

}
