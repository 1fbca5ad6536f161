/*
 * Supplies BackToModelLogicBase with the parts specific to the ProConOS file: the property key for
 * the stored checksum, the manifest taken from the editor view model, and the project update to
 * run. The two public checksum accessors only forward the controller, and the file, to the base
 * class's GetLastChecksum and SetLastChecksum.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.ProConOsEditor.BackToModelLogic.ProConOs
{
    using BelneVel.Atoms.Device;
    using BelneVel.CoreUtil.Logging;
    using BelneVel.SignalConnection.KrcIoAdapter.ProConOsEditor.Interfaces;

    /// <summary>
    /// Reads the controller's 'ProConOS.xml' back into the project when it changed.
    /// </summary>
    public class ProConOsBackToModelLogic : BackToModelLogicBase, IProConOsBackToModelLogic
    {
        public ProConOsBackToModelLogic(IProConOsComponent component, IOutputWindow logger)
            : base(component, logger)
        {
        }

        /// <summary>
        /// Differs from the key of ProConOsNcoBackToModelLogic, so the two logics never read or
        /// write a checksum under the same property name.
        /// </summary>
        protected override string ChecksumPropertyName => "ProConOs/BackToModelChecksum";

        public string GetLastProConOsBackToModelChecksum(IDeviceController controller) => this.GetLastChecksum(controller);

        public void SetLastProConOsBackToModelChecksum(IDeviceController controller, IExternalFile file) => this.SetLastChecksum(controller, file);

        protected override ExternalFileManifest GetManifest(IProConOsEditorViewModel viewModel) => viewModel.GetProConOsXmlManifest();

        protected override void UpdateProject(ProConOsEditorViewModel viewModel) => viewModel.UpdateProject();
    }
}
