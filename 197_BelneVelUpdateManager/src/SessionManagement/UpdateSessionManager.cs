/*
 * Lets the user pick a target list file in the targets folder, then loads or saves it through the
 * update manager persistence. Both paths go through AskName. AskName makes sure the folder exists,
 * shows the file dialog there with the target list filter and returns only the bare file name.
 * Save asks before overwriting an existing list and then passes the default saving options.
 */
namespace BelneVel.UpdateManager.SessionManagement
{
    using System;
    using System.IO;
    using System.Windows.Forms;
    using JetBrains.Annotations;
    using Syritia.UIFramework.Dialogs;
    using Persistence;
    using Persistence.Data;

    /// <summary>
    /// Loads and saves the update manager's target lists (sessions) in the targets folder: the user picks the
    /// file there; saving over an existing list is asked first. Credentials stay out of saved lists.
    /// </summary>
    public class UpdateSessionManager : IUpdateSessionManager
    {
        /// <summary>
        /// File dialog filter in the usual "display|pattern" form; only .targets files are offered.
        /// </summary>
        private const string TargetsFilter = "Target lists (*.targets)|*.targets";

        private readonly IUpdateManagerPersistence persistence;
        private readonly ITargetsDirectory targetsDirectory;
        private readonly IDialogService dialogService;

        public UpdateSessionManager([NotNull] IUpdateManagerPersistence persistence, [NotNull] ITargetsDirectory targetsDirectory, [NotNull] IDialogService dialogService)
        {
            this.persistence = persistence ?? throw new ArgumentNullException(nameof(persistence));
            this.targetsDirectory = targetsDirectory ?? throw new ArgumentNullException(nameof(targetsDirectory));
            this.dialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
        }

        /// <summary>
        /// Returns null when the user picks no list.
        /// </summary>
        public IUpdateTargets Load()
        {
            var name = AskName(new OpenFileDialog { CheckFileExists = true });
            return name == null ? null : persistence.LoadTargets(name, new LoadingOptions());
        }

        public void Save(IUpdateTargets rolloutData)
        {
            if (rolloutData == null)
            {
                throw new ArgumentNullException(nameof(rolloutData));
            }

            // The dialog's own overwrite prompt is off because Save asks after the name is chosen.
            // The list's current name is proposed.
            var name = AskName(new SaveFileDialog { OverwritePrompt = false, FileName = rolloutData.Name ?? string.Empty });
            if (name == null)
            {
                return;
            }

            // The name is set on the list before the existence check, so the check and the save
            // use the picked name. It stays changed even when the user declines to overwrite.
            rolloutData.Name = name;
            // Any answer but Yes cancels the save.
            if (persistence.TargetsFileExists(rolloutData)
                && dialogService.MessageBox.Show(string.Format(CommonResources.UpdateSessionManager_OverwiteQuestion, name), CommonResources.UpdateManagerViewModel_LoadSession, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
            {
                return;
            }

            persistence.SaveTargets(rolloutData, SavingOptions.Default);
        }

        private string AskName(FileDialog dialog)
        {
            // Refresh comes before Exists, and a missing folder is created, so the dialog can open
            // in it.
            targetsDirectory.Refresh();
            if (!targetsDirectory.Exists)
            {
                targetsDirectory.Create();
            }

            // The dialog is disposed here, so callers pass a new one each time.
            using (dialog)
            {
                dialog.Filter = TargetsFilter;
                dialog.InitialDirectory = targetsDirectory.FullName;
                dialog.RestoreDirectory = true;
                // Only the file name without folder and extension is returned; example: picking
                // Line2.targets gives "Line2". Cancelling gives null.
                return dialog.ShowDialog() == DialogResult.OK ? Path.GetFileNameWithoutExtension(dialog.FileName) : null;
            }
        }
    }
}
