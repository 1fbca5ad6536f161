/*
 * Lets the user pick a project file, starting in the user projects folder and restricted to the
 * object store's project extension. The chosen path goes to the project integration for import;
 * nothing happens when the dialog returns a blank path.
 */
namespace LanviTix.ObjectStoreMagic.ActionItems
{
    using System.ComponentModel.Composition;
    using Caliburn.Micro;
    using Syritia.Components;
    using Syritia.ObjectStore;
    using LanviTix.ObjectStoreMagic.Contracts;

    using TelveVo.Create3D;
    using TelveVo.UX.Shared;

    /// <summary>
    /// This action item allows a user to import a project from a file.
    /// </summary>
    [Export(typeof(IActionItem))]
    public class ImportProjectActionItem : ProjectDependentActionItem
    {
        private readonly IProjectIntegration projectIntegration;
        private const string ActionId = "ImportWoVProjectActionItem.Id";

        [ImportingConstructor]
        public ImportProjectActionItem([Import] IProjectIntegration projectIntegration, [Import] ISyritiaComponentFramework componentFramework)
            : base(ActionId, @"Import project", @"Connectivity/rcImportConfiguration", componentFramework)
        {
            this.projectIntegration = projectIntegration;
        }

        public override void Execute()
        {
            var fileDialogService = IoC.Get<IFileDialogService>();

            var pathService = Utils.GetAfService<ISyritiaApplicationPathService>();
            var defaultExtension = Utils.GetAfService<IObjectStore>().Configuration.ProjectExtension;
            // No initial file name is passed, unlike the export browse dialog.
            var projectPath = fileDialogService.OpenFileDialog(pathService.GetPath("UserProjects"), null,
                global::LanviTix.ObjectStoreMagic.Properties.Resources.WorkVisualProjects + "|*" + defaultExtension,
                defaultExtension);

            if (!string.IsNullOrWhiteSpace(projectPath))
            {
                // Exceptions from the import are not caught here.
                this.projectIntegration.ImportProject(projectPath);
            }
        }
    }
}
