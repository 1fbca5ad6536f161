/*
 * Exposes an active device to a property grid, adding a read-only Controller entry on top of the
 * entries the physical-object wrapper base already shows.
 */
namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    using System.ComponentModel;
    using BelneVel.Atoms;
    using BelneVel.Atoms.Device;

    public class ActiveDeviceWrapper<T> : PhysicalObjectWrapper<T>
        where T : class, IActiveDevice
    {
        public ActiveDeviceWrapper(T originalObject) : base(originalObject)
        {
        }

        [Category("Details")]
        [Description("The controller of this device.")]
        public string Controller
        {
            get
            {
                // If there is no wrapped device, or the device has no controller, the result is an
                // empty string, so the grid shows a blank cell instead of failing.
                if (this.OriginalObject == null || this.OriginalObject.Controller == null)
                {
                    return string.Empty;
                }

                return this.OriginalObject.Controller.DisplayName;
            }
        }
    }
}
