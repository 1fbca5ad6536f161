using Syritia.ObjectStore;
using BelneVel.Atoms.Device;

namespace BelneVel.WorkVisualCommonUI.Dialogs.Options.Behavior
{
    public partial class AddOptionCommandDialogBehavior
    {
        /// <summary>
        /// A behavior that reports no progress (the progress is optional, see the main constructor).
        /// </summary>
        public AddOptionCommandDialogBehavior(IObjectStore objectStore, IDeviceController deviceController)
            : this(objectStore, deviceController, null)
        {
        }
    }
}
