/*
 * Supplies BackToModelLogicBase with the parts specific to the ProConOS NCO file: its own checksum
 * property key, the NCO XML manifest from the editor view model, and the NCO project update. The
 * public checksum accessors only forward to the base class's GetLastChecksum and SetLastChecksum.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.ProConOsEditor.BackToModelLogic.ProConOsNco
{
    using BelneVel.Atoms.Device;
    using BelneVel.CoreUtil.Logging;
    using BelneVel.SignalConnection.KrcIoAdapter.ProConOsEditor.Interfaces;

    /// <summary>
    /// Reads the controller's 'ProConOS_NCO.xml' (net communication) back into the project when it changed.
    /// </summary>
    public class ProConOsNcoBackToModelLogic : BackToModelLogicBase, IProConOsNcoBackToModelLogic
    {
        public ProConOsNcoBackToModelLogic(IProConOsComponent component, IOutputWindow logger)
            : base(component, logger)
        {
        }

        /// <summary>
        /// Kept apart from "ProConOs/BackToModelChecksum" so a change found in one file does not
        /// mark the other as already read.
        /// </summary>
        protected override string ChecksumPropertyName => "ProConOsNco/BackToModelChecksum";

        public string GetLastProConOsNcoBackToModelChecksum(IDeviceController controller) => this.GetLastChecksum(controller);

        public void SetLastProConOsNcoBackToModelChecksum(IDeviceController controller, IExternalFile file) => this.SetLastChecksum(controller, file);

        protected override ExternalFileManifest GetManifest(IProConOsEditorViewModel viewModel) => viewModel.GetProConOsNcoXmlManifest();

        /// <summary>
        /// Calls UpdateProjectForProConOsNco rather than UpdateProject; together with the manifest
        /// and the key, this is what sets it apart from ProConOsBackToModelLogic.
        /// </summary>
        protected override void UpdateProject(ProConOsEditorViewModel viewModel) => viewModel.UpdateProjectForProConOsNco();
    }
}
