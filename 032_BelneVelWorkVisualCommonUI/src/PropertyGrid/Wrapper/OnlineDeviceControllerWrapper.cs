/*
 * Shows a device controller in a property grid, adding base address, firmware version, identifier,
 * safety id, serial number and team to the named-module base. BaseAddress is the only writable
 * entry here, and it sets the shared grid change flag before writing. SafetyId and Team replace
 * missing data with an empty string or a resource text.
 */
namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    using System.ComponentModel;
    using System.Globalization;
    using Syritia.ObjectStore;
    using BelneVel.Atoms.Device;

    public class OnlineDeviceControllerWrapper : NamedDomainModuleWrapper<IDeviceController>
    {
        public OnlineDeviceControllerWrapper(IDeviceController controller) : base(controller)
        {
        }

        [Description("The base address of this object.")]
        public string BaseAddress
        {
            get
            {
                return this.OriginalObject.BaseAddress;
            }

            set
            {
                // An unchanged value returns early, so a no-op edit does not raise the change
                // flag.
                if (value == this.OriginalObject.BaseAddress)
                {
                    return;
                }

                WVPropertyGridStatics.Changes = true;
                this.OriginalObject.BaseAddress = value;
            }
        }

        [Description("The firmware version of this object.")]
        public string FirmwareVersion
        {
            get
            {
                return this.OriginalObject.FirmwareVersion;
            }
        }

        [Description("The identifier of this object.")]
        public string Identifier
        {
            get
            {
                return this.OriginalObject.Identifier;
            }
        }

        [Description("The SafetyId of this controller.")]
        public string SafetyId
        {
            get
            {
                // If there is no safety description, the result is an empty string instead of a
                // null dereference.
                if (this.OriginalObject.SafetyDescription == null)
                {
                    return string.Empty;
                }

                // Invariant culture keeps the id's text the same in every user locale.
                return this.OriginalObject.SafetyDescription.SafetyId.ToString(CultureInfo.InvariantCulture);
            }
        }

        [Description("The serial number of this object.")]
        public string SerialNumber
        {
            get
            {
                return this.OriginalObject.SerialNumber;
            }
        }

        [Description("The team this controller is part of.")]
        public string Team
        {
            get
            {
                // A controller with a team shows the value of the team's DefaultName attribute; a
                // controller without one shows the IndependentController resource string.
                if (this.OriginalObject.Team != null)
                {
                    return DefaultNameAttribute.GetValue(this.OriginalObject.Team);
                }

                return Properties.Resources.IndependentController;
            }
        }
    }
}
