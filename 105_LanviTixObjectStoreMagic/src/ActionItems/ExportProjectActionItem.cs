/*
 * Opens an export panel for the open project, then performs the export. Execute creates or reuses
 * one ExportProjectSettings instance, fills in a proposed target path and publishes an
 * ExportProjectCommandPanel through the event manager. The panel shares that same settings object
 * with its view model, so InternalExecute reads the user's edits when the panel's apply calls back
 * into this class. Export errors, whether reported by CanExportProject or thrown, are appended to
 * the message service at error level and not propagated.
 */
namespace LanviTix.ObjectStoreMagic.ActionItems
{
    using System.ComponentModel.Composition;
    using System.IO;
    using Caliburn.Micro;
    using Syritia.Components;
    using Syritia.ObjectStore;
    using LanviTix.ObjectStoreMagic.Contracts;
    using TelveVo.Create3D;
    using TelveVo.UX.Shared;

    /// <summary>
    /// This action item allows a user to export the opened project.
    /// </summary>
    [Export(typeof(IActionItem))]
    public class ExportProjectActionItem : ProjectDependentActionItem
    {
        /// <summary>
        /// Also read by the export view model as its associated command id, which ties the two
        /// together.
        /// </summary>
        internal const string ActionId = "ExportWoVProjectActionItem.Id";
        private readonly IProjectIntegration projectIntegration;

        [ImportingConstructor]
        public ExportProjectActionItem([Import] IProjectIntegration projectIntegration, [Import] ISyritiaComponentFramework componentFramework)
            : base(ActionId, global::LanviTix.ObjectStoreMagic.Properties.Resources.ExportProject, @"Connectivity/rcExportConfiguration", componentFramework)
        {
            this.projectIntegration = projectIntegration;
        }

        /// <summary>
        /// An instance of the according command panel that holds the settings required
        /// to export a project.
        /// </summary>
        public ExportProjectSettings Settings { get; private set; }

        public override void Execute()
        {
            // Created once with both flags on; later runs keep the user's earlier choices.
            Settings = Settings ?? new ExportProjectSettings { IncludeLayout = true, Overwrite = true };

            var desiredFilePath = string.Empty;
            if (!string.IsNullOrWhiteSpace(Settings.ExportFilePath))
            {
                // Only the folder of the previous path is kept; the file name is always rebuilt
                // below from the open solution.
                desiredFilePath = Path.GetDirectoryName(Settings.ExportFilePath);
            }

            // Covers a first run, and a previous path with no folder part, where GetDirectoryName
            // gives null or empty.
            if (string.IsNullOrWhiteSpace(desiredFilePath))
            {
                var pathService = Utils.GetAfService<ISyritiaApplicationPathService>();
                desiredFilePath = pathService.GetPath("UserProjects");
            }

            // Example: a previous target of D:\Exports\old and a connection string ending in
            // \Cell1 give D:\Exports\Cell1.
            var projectName = Path.GetFileName(Utils.GetAfService<IObjectStore>().Solution.ConnectionString);
            Settings.ExportFilePath = Path.Combine(desiredFilePath, projectName);
            var commandPanel = new ExportProjectCommandPanel(this);
            this.EventMng.Publish(new CommandPanelShowMessage(commandPanel));
        }

        internal void InternalExecute()
        {
            var messageService = IoC.Get<IMessageService>();
            if (!projectIntegration.CanExportProject(out var message))
            {
                ShowMessage(messageService, message);
                return;
            }

            try
            {
                this.projectIntegration.ExportProject(Settings.ExportFilePath, Settings.Overwrite, Settings.IncludeLayout);
            }
            catch (System.Exception exception)
            {
                ShowMessage(messageService, $"Project was not exported. Reason: {exception.Message}.");
            }
        }

        private static void ShowMessage(IMessageService messageService, string message)
        {
            messageService.AppendMessage(message, MessageLevel.Error);
        }
    }
}
