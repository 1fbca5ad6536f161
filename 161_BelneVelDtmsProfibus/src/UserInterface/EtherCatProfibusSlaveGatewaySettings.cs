/*
 * Adds a slave settings tab to the EtherCAT device settings page, with a device name field checked
 * by a regular expression and a PROFIBUS address field. Attaching binds both fields to the DTM's
 * DeviceName and DeviceId properties. Applying then asks the gateway DTM to update its
 * user-defined bus.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.HelperClasses;
using BelneVel.Dtms.Base.UserInterface;
using BelneVel.Dtms.Base.UserInterface.SimpleControls;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.Dtms.EtherCat.UserInterface;

namespace BelneVel.Dtms.Profibus.UserInterface
{
    /// <summary>
    /// Settings page of the PROFIBUS slave gateway: the name and the PROFIBUS address it shows to
    /// its master, on a tab beside the EtherCAT device settings.
    /// </summary>
    [ToolboxItem(false)]
    [ComVisible(true)]
    [Guid("8D2A6B17-4E9C-4F35-B0D8-6A1E3C7F9B52")]
    public class EtherCatProfibusSlaveGatewaySettings : EtherCatDeviceSettings
    {
        private IDtmEditField deviceIdEditField;

        private IDtmEditField deviceNameEditField;

        private IDtmTabPage slaveSettingsTab;

        private EtherCatProfibusGatewayDtmBase GatewayDtm { get; set; }

        protected override void OnApply()
        {
            base.OnApply();
            GatewayDtm.UpdateUserDefinedBus();
        }

        protected override void AttachToDtm(IDtmBase dtm)
        {
            base.AttachToDtm(dtm);
            // The cast throws InvalidCastException for any other DTM type, and OnApply depends on
            // GatewayDtm being set here.
            GatewayDtm = (EtherCatProfibusGatewayDtmBase)dtm;

            // Both fields are created in InitializeFields, so they are null here if that has not
            // run.
            deviceNameEditField.SetReference(dtm, "DeviceName");
            deviceIdEditField.SetReference(dtm, "DeviceId");
        }

        protected override void InitializeFields()
        {
            base.InitializeFields();

            slaveSettingsTab = CreateTab("ecat_profibus_ui_SlaveSettings");
            deviceNameEditField = slaveSettingsTab.Create<IDtmEditField>("ecat_profibus_ui_DeviceName");
            deviceNameEditField.Regex = RegularExpressions.ProfibusDeviceNetDeviceName;
            deviceIdEditField = slaveSettingsTab.Create<IDtmEditField>("ecat_profibus_ui_ProfibusAddress");
            // PROFIBUS station addresses run from 0 to 125.
            deviceIdEditField.ValidationCallback = delegate(IDtmEditField sender)
            {
                ushort address;
                // TryParse rejects empty, negative, non-numeric and over-65535 text; "125" passes,
                // while "126" parses but fails the range check.
                return ushort.TryParse(sender.Text, out address) && address <= 125;
            };
        }
    }
}
