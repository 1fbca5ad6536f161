/*
 * Settings page for an EtherCAT-to-DeviceNet master gateway, with one tab for the gateway's own
 * parameters and one holding the slave table. InitializeFields creates the inputs and links the
 * table to the master MAC id field, so that field's validation also checks for clashes with slave
 * ids. AttachToDtm then binds each input to a gateway property by name and loads the table rows.
 * The rows are reloaded whenever the gateway reports a change to its child list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.HelperClasses;
using BelneVel.Dtms.Base.Interfaces;
using BelneVel.Dtms.Base.UserInterface;
using BelneVel.Dtms.Base.UserInterface.SimpleControls;
using BelneVel.Dtms.Common.Devicenet;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.Dtms.EtherCat.UserInterface;

namespace BelneVel.Dtms.Devicenet.UserInterface
{
    [ToolboxItem(false)]
    [ComVisible(true)]
    [Guid("081D94F9-0866-43fe-BFD5-56BFAF60B5C2")]
    public class EtherCatDevicenetMasterGatewaySettings : EtherCatDeviceSettings
    {
        #region Fields

        private IDtmComboBox baudrateComboBox;

        private IDtmCheckBox enableQuickConnectCheckBox;

        private IDtmTabPage gatewaySettingsTab;

        private IDtmEditField ioCycletimeEditField;

        private IDtmEditField macIdEditField;

        private IDtmTabPage slaveSettingsTab;

        private DevicenetMasterSettingsTable slaveSettingsTable;

        #endregion

        #region Properties

        /// <summary>
        /// The attached DTM, cast to the master gateway type so that table reloads and bus updates
        /// can reach it.
        /// </summary>
        private EtherCatDevicenetMasterGatewayDtm GatewayDtm { get; set; }

        #endregion

        #region Overriden methods

        /// <summary>
        /// Depends on InitializeFields having created the inputs. The gateway's user-defined bus is
        /// updated before the base attach, and the table is loaded last. The property argument of
        /// the table's SetReference goes unread, which is why null is passed.
        /// </summary>
        protected override void AttachToDtm(IDtmBase dtm)
        {
            GatewayDtm = (EtherCatDevicenetMasterGatewayDtm)dtm;
            GatewayDtm.UpdateUserDefinedBus();
            GatewayDtm.EModifiedChildrenList += GatewayDtmEModifiedChildrenList;
            base.AttachToDtm(dtm);
            macIdEditField.SetReference(dtm, "MacId");
            enableQuickConnectCheckBox.SetReference(dtm, "EnableQuickConnect");
            baudrateComboBox.SetReference(dtm, "Baudrate");
            ioCycletimeEditField.SetReference(dtm, "IoCycletime");
            slaveSettingsTable.SetReference(GatewayDtm, null);
        }

        /// <summary>
        /// Rebuilds the table rows from the gateway before the base class refreshes the remaining
        /// fields.
        /// </summary>
        protected override void UpdateData()
        {
            slaveSettingsTable.SetReference(GatewayDtm, null);
            base.UpdateData();
        }

        /// <summary>
        /// Handler for the gateway's EModifiedChildrenList event; it reloads the page so that added
        /// or removed slaves appear in the table.
        /// </summary>
        private void GatewayDtmEModifiedChildrenList()
        {
            UpdateData();
        }

        /// <summary>
        /// After the base class applies the edited values, the gateway recomputes its user-defined
        /// bus from them.
        /// </summary>
        protected override void OnApply()
        {
            base.OnApply();
            GatewayDtm.UpdateUserDefinedBus();
        }

        protected override void InitializeFields()
        {
            base.InitializeFields();

            gatewaySettingsTab = CreateTab("ecat_devicenet_gateway_settings");
            macIdEditField = gatewaySettingsTab.Create<IDtmEditField>("ecat_devicenet_gateway_macid");
            enableQuickConnectCheckBox = gatewaySettingsTab.Create<IDtmCheckBox>("ecat_enable_quick_connect");
            baudrateComboBox = gatewaySettingsTab.Create<IDtmComboBox>("ecat_devicenet_gateway_baudrate");
            baudrateComboBox.SetValues(GetBaudrates());
            ioCycletimeEditField = gatewaySettingsTab.Create<IDtmEditField>("ecat_devicenet_gateway_iocycletime", "ms");

            slaveSettingsTab = CreateTab("ecat_devicenet_slave_settings");
            slaveSettingsTable = slaveSettingsTab.Create<DevicenetMasterSettingsTable>(null);

            // From this assignment on, validating the master MAC id also revalidates every slave
            // row.
            slaveSettingsTable.MacIdEditField = macIdEditField;
        }

        /// <summary>
        /// Combo values are uint baud rates in kbit/s, paired with their display labels.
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
