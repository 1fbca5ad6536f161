/*
 * View model for the export panel. It forwards apply and cancel to the panel action and reads the
 * action's title, description and settings. It also lets the user pick the target file through a
 * save dialog, whose result is written back into the shared settings.
 */
namespace LanviTix.ObjectStoreMagic.ActionItems
{
    using System.ComponentModel.Composition;
    using System.IO;
    using Caliburn.Micro;

    using Syritia.Components;
    using Syritia.ObjectStore;

    using TelveVo.Create3D;
    using TelveVo.UX.Shared;

    [Export(typeof(ICommandViewModel))]
    public class ExportProjectCommandPanelViewModel : Screen, ICommandViewModel
    {
        private ICommandPanelAction actionItem;

        public bool Apply() => this.ActionItem.ApplyAction();

        public void Cancel() => this.ActionItem.CancelAction();

        public ICommandPanelAction ActionItem
        {
            get => this.actionItem;
            set
            {
                this.actionItem = value;
                this.NotifyOfPropertyChange("ActionItem");
            }
        }

        public string Title => this.ActionItem?.Title;

        public string Description => this.ActionItem?.Description;

        /// <summary>
        /// Null unless the action item is an ExportProjectCommandPanel; BrowseFile needs it to be
        /// one.
        /// </summary>
        public ExportProjectSettings Settings => (this.ActionItem as ExportProjectCommandPanel)?.Settings;

        public void BrowseFile()
        {
            var fileDialogService = IoC.Get<IFileDialogService>();
            var objectStore = Utils.GetAfService<IObjectStore>();
            var pathService = Utils.GetAfService<ISyritiaApplicationPathService>();

            var defaultExtension = objectStore.Configuration.ProjectExtension;
            // Starts the dialog where the current target points, falling back to the user projects
            // folder.
            var initialDirectory = Path.GetDirectoryName(this.Settings.ExportFilePath);
            if (string.IsNullOrWhiteSpace(initialDirectory))
            {
                initialDirectory = pathService.GetPath("UserProjects");
            }

            var initialFileName = Path.GetFileName(this.Settings.ExportFilePath);
            if (string.IsNullOrWhiteSpace(initialFileName))
            {
                initialFileName = Path.GetFileName(objectStore.Solution.ConnectionString);
            }

            // The filter is the resource text, a bar and a star pattern; for example, extension
            // .ext gives text|*.ext.
            var newFileName = fileDialogService.SaveFileDialog(initialDirectory, initialFileName,
                global::LanviTix.ObjectStoreMagic.Properties.Resources.WorkVisualProjects + "|*" + defaultExtension,
                defaultExtension);
            // A blank result, as from a cancelled dialog, leaves the settings untouched.
            if (string.IsNullOrWhiteSpace(newFileName))
            {
                return;
            }

            // Overwrite is only ever raised here, never cleared: choosing an existing file
            // switches it on.
            this.Settings.Overwrite = this.Settings.Overwrite || File.Exists(newFileName);
            this.Settings.ExportFilePath = newFileName;
        }

        /// <summary>
        /// Same id as the export action item, linking this view model to that command.
        /// </summary>
        public string AssociatedCommandId { get; } = ExportProjectActionItem.ActionId;
    }
}
