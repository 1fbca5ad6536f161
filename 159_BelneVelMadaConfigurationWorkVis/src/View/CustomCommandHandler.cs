/*
 * Diagram command handler whose CanCopy and CanPaste both return false, and whose clipboard
 * overrides hand the work to the object store of the CabinetConfigurationViewModel's device
 * controller.
 */
using System.Linq;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Northwoods.GoXam;
using Northwoods.GoXam.Model;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.ExtensionMethods;

namespace BelneVel.MadaConfiguration.WorkVisual.View
{
    using WorkVisual.ViewModel;
    using WorkVisual.ViewModel.DriveConfiguration;

    public class CustomCommandHandler : CommandHandler
    {
        public override bool CanCopy()
        {
            return false;
        }

        public override bool CanPaste()
        {
            return false;
        }

        protected override void CopyToClipboard(IDataCollection coll)
        {
            // Copying only does something when the diagram model is a
            // CabinetConfigurationViewModel; any other model makes this a no-op.
            var model = this.Diagram.Model as CabinetConfigurationViewModel;
            if (model == null)
            {
                return;
            }

            // Only the Component of the first ControllerComponentNodeViewModel in the collection
            // goes to the object store clipboard; other nodes are ignored.
            model.DeviceController.GetService<IObjectStore>().ClipboardManager.Copy(coll.Nodes.OfType<ControllerComponentNodeViewModel>()
                .Select(x => x.Component)
                .FirstOrDefault());
        }

        protected override IDataCollection PasteFromClipboard()
        {
            if (!this.CanPaste())
            {
                return null;
            }

            var model = this.Diagram.Model as CabinetConfigurationViewModel;
            if (model == null)
            {
                return null;
            }

            var deviceController = model.DeviceController;

            deviceController.GetService<IObjectStore>().ClipboardManager.Paste(deviceController as IComposite);

            return null;
        }
    }
}
