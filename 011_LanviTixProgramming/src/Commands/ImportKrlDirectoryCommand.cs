/*
 * Imports a folder the user picks into the single program directory selected in the tree. The
 * command is enabled only when exactly one directory is selected and that directory's manager uses
 * the same KRL executor as this command's context. On execution a folder dialog collects the path,
 * and the path plus the selected directory go to CopyHelper, which performs the import.
 * CreateForContext builds a further instance bound to another programming context but sharing the
 * same selection manager.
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
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.Commands
{

    /// <summary>
    ///     Command to import a folder with KRL program files.
    /// </summary>
    [Export(typeof(IActionItem))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ImportKrlDirectoryCommand : ProgramCommandBase
    {

        #region DI Constructor and Destructor

        /// <summary>
        ///     Default constructor used by the DI.
        /// </summary>
        /// <param name="selectionManager"></param>
        /// <param name="programmingEnvironment"></param>
        [ImportingConstructor]
        // ReSharper disable once SuggestBaseTypeForParameter
        public ImportKrlDirectoryCommand(ISelectionManager selectionManager, IProgrammingEnvironment programmingEnvironment) : this(selectionManager,
            (IProgrammingContext) programmingEnvironment)
        {
        }

        /// <summary>
        ///     Default constructor to allow multiple instances.
        /// </summary>
        /// <param name="selectionManager"></param>
        /// <param name="programmingContext"></param>
        public ImportKrlDirectoryCommand(ISelectionManager selectionManager, IProgrammingContext programmingContext) : base(selectionManager,
            programmingContext, nameof(ImportKrlDirectoryCommand), Resources.ImportKrlDirectoryCommand,
            Resources.ImportKrlDirectoryCommandToolTip, IconNames.ImportKrlDirectoryIcon)
        {
        }

        /// <inheritdoc />
        public override IProgrammingActionItem CreateForContext(IProgrammingContext programmingContext)
        {
            // The new instance keeps this command's selection manager, so every context-specific
            // copy reacts to the same selection.
            return new ImportKrlDirectoryCommand(SelectionManager, programmingContext);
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
            // Without an executor there is nothing to compare a target directory against, so the
            // command stays disabled.
            if (KrlRobotExecutor == null)
            {
                return false;
            }
            var directory = GetSingleSelectedDirectory();
            if (directory == null)
            {
                return false;
            }
            // Reference comparison: a directory owned by another executor's manager is rejected,
            // keeping the import inside this context's robot.
            return directory.Manager.KrlExecutor == KrlRobotExecutor;
        }

        /// <inheritdoc />
        protected override void ExecuteCommand()
        {
            var path = BrowseForFolder();
            // An empty list means the dialog was cancelled, so nothing is copied.
            if (path.Count <= 0)
             {
                return;
            }
            // The selection is read again here instead of reusing the value from
            // CanExecuteCommand, so it reflects the state at the moment of execution.
            var copyHelper = new CopyHelper(path, true, GetSingleSelectedDirectory(), Application);
            copyHelper.PerformUniversalImport();
        }

        #endregion

        #region private

        /// <summary>
        /// Returns the chosen folder as a one-element list, or an empty list on cancel; Multiselect
        /// is off, so at most one path comes back.
        /// </summary>
        private static List<string> BrowseForFolder()
        {

            var dialog = new Microsoft.WindowsAPICodePack.Dialogs.CommonOpenFileDialog
            {
                IsFolderPicker = true,
                Multiselect = false
            };
            if (dialog.ShowDialog() != Microsoft.WindowsAPICodePack.Dialogs.CommonFileDialogResult.Ok)
            {
                return new List<string>();
            }
            return dialog.FileNames.ToList();
        }

        #endregion

    }

}
