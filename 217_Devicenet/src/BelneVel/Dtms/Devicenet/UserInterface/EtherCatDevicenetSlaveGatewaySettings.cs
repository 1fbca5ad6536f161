/*
 * Settings page for an EtherCAT-to-DeviceNet slave gateway, with a single tab holding the
 * gateway's own parameters. InitializeFields creates the device name, MAC id, quick connect, baud
 * rate and I/O cycle time inputs, and AttachToDtm binds each one to the same-named property of the
 * attached DTM. The MAC id is checked only on its own range, since this page has no slave table.
 * On Apply, the base class stores the values and the gateway then updates its user-defined bus.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.HelperClasses;
using BelneVel.Dtms.Base.UserInterface;
using BelneVel.Dtms.Base.UserInterface.SimpleControls;
using BelneVel.Dtms.Common.Devicenet;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.Dtms.EtherCat.UserInterface;

namespace BelneVel.Dtms.Devicenet.UserInterface
{
    [ToolboxItem(false)]
    [ComVisible(true)]
    [Guid("548A4C05-6A73-484c-8B2D-E2813D3C0BED")]
    public class EtherCatDevicenetSlaveGatewaySettings : EtherCatDeviceSettings
    {
        #region Fields

        private IDtmEditField deviceNameEditField;
        
        private IDtmComboBox baudrateComboBox;

        private IDtmCheckBox enableQuickConnectCheckBox;

        private IDtmTabPage gatewaySettingsTab;

        private IDtmEditField ioCycletimeEditField;

        private IDtmEditField macIdEditField;

        #endregion

        #region Properties

        /// <summary>
        /// Typed to the shared gateway base class, so this page needs only UpdateUserDefinedBus.
        /// </summary>
        private EtherCatDevicenetGatewayDtmBase GatewayDtm { get; set; }

        #endregion

        #region Overriden methods

        protected override void OnApply()
        {
            base.OnApply();
            GatewayDtm.UpdateUserDefinedBus();
        }

        /// <summary>
        /// The base attach runs first; the inputs are then bound by property name and depend on
        /// InitializeFields having created them.
        /// </summary>
        protected override void AttachToDtm(IDtmBase dtm)
        {
            base.AttachToDtm(dtm);
            GatewayDtm = (EtherCatDevicenetGatewayDtmBase)dtm;

            deviceNameEditField.SetReference(dtm, "DeviceName");
            macIdEditField.SetReference(dtm, "MacId");
            enableQuickConnectCheckBox.SetReference(dtm, "EnableQuickConnect");
            baudrateComboBox.SetReference(dtm, "Baudrate");
            ioCycletimeEditField.SetReference(dtm, "IoCycletime");
        }

        protected override void InitializeFields()
        {
            base.InitializeFields();

            gatewaySettingsTab = CreateTab("ecat_devicenet_gateway_settings");
            deviceNameEditField = gatewaySettingsTab.Create<IDtmEditField>("ecat_devicenet_slave_DeviceName");
            // Device names must match the shared ProfibusDeviceNetDeviceName pattern.
            deviceNameEditField.Regex = RegularExpressions.ProfibusDeviceNetDeviceName;
            macIdEditField = gatewaySettingsTab.Create<IDtmEditField>("ecat_devicenet_gateway_macid");
            // A disabled field always passes. Otherwise the text must parse as a uint, so
            // negatives and non-numbers fail, and it must be at most 63; e.g. "64" fails and "0"
            // passes.
            macIdEditField.ValidationCallback = delegate(IDtmEditField sender)
            {
                if (!sender.Enabled)
                {
                    return true;
                }
                uint macId;
                return uint.TryParse(sender.Text, out macId) && macId <= 63;
            };
            enableQuickConnectCheckBox = gatewaySettingsTab.Create<IDtmCheckBox>("ecat_enable_quick_connect");
            baudrateComboBox = gatewaySettingsTab.Create<IDtmComboBox>("ecat_devicenet_gateway_baudrate");
            baudrateComboBox.SetValues(GetBaudrates());
            ioCycletimeEditField = gatewaySettingsTab.Create<IDtmEditField>("ecat_devicenet_gateway_iocycletime", "ms");
        }
        /// <summary>
        /// Same uint kbit/s values and labels as the master gateway page.
        /// </summary>
        private Dictionary<object, string> GetBaudrates()
        {
            return new Dictionary<object, string>
                       {
                           { 125u, "125 k" },
                           { 250u, "250 k" },
                           { 500u, "500 k" },
                       };
        }
        #endregion
    }
}
