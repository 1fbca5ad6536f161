using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.HelperClasses;
using BelneVel.Dtms.Base.UserInterface;
using BelneVel.Dtms.Base.UserInterface.SimpleControls;
using BelneVel.Dtms.EtherCat.UserInterface;

namespace BelneVel.Dtms.Profibus.UserInterface
{
    /// <summary>
    /// Settings page of the PROFIBUS master gateway: its own PROFIBUS address, the bus baud rate and
    /// the ADS server, on a tab beside the EtherCAT device settings.
    /// </summary>
    [ToolboxItem(false)]
    [ComVisible(true)]
    [Guid("3C5E2F0A-7B41-4D8E-9A63-1F0B2C6D8E41")]
    public class EtherCatProfibusMasterGatewaySettings : EtherCatDeviceSettings
    {
        private IDtmCheckBox activateAdsCheckBox;

        private IDtmComboBox baudrateComboBox;

        private IDtmEditField deviceIdEditField;

        private IDtmTabPage gatewaySettingsTab;

        private EtherCatProfibusGatewayDtmBase GatewayDtm { get; set; }

        /// <summary>
        /// The user-defined bus (with the baud rate table 0xF800) is rebuilt after the base apply
        /// stores the edits.
        /// </summary>
        protected override void OnApply()
        {
            base.OnApply();
            GatewayDtm.UpdateUserDefinedBus();
        }

        protected override void AttachToDtm(IDtmBase dtm)
        {
            base.AttachToDtm(dtm);
            GatewayDtm = (EtherCatProfibusGatewayDtmBase)dtm;

            deviceIdEditField.SetReference(dtm, "DeviceId");
            baudrateComboBox.SetReference(dtm, "Baudrate");
            activateAdsCheckBox.SetReference(dtm, "ActivateAds");
        }

        protected override void InitializeFields()
        {
            base.InitializeFields();

            gatewaySettingsTab = CreateTab("ecat_profibus_ui_GatewaySettings");
            deviceIdEditField = gatewaySettingsTab.Create<IDtmEditField>("ecat_profibus_ui_ProfibusAddress");
            // PROFIBUS station addresses run from 0 to 125; the children get theirs from 2 upward.
            deviceIdEditField.ValidationCallback = delegate(IDtmEditField sender)
            {
                ushort address;
                return ushort.TryParse(sender.Text, out address) && address <= 125;
            };
            baudrateComboBox = gatewaySettingsTab.Create<IDtmComboBox>("ecat_profibus_ui_Baudrate");
            baudrateComboBox.SetValues(GetBaudrates());
            activateAdsCheckBox = gatewaySettingsTab.Create<IDtmCheckBox>("ecat_profibus_ui_ActivateAds");
        }

        /// <summary>
        /// The rates the gateway has a 0xF800 table for; keys are the stored byte codes.
        /// </summary>
        private static Dictionary<object, string> GetBaudrates()
        {
            return new Dictionary<object, string>
                       {
                           { (byte)BaudrateValue.Kbps9, "9.6 k" },
                           { (byte)BaudrateValue.Kbps45, "45.45 k" },
                           { (byte)BaudrateValue.Kbps93, "93.75 k" },
                           { (byte)BaudrateValue.Kbps187, "187.5 k" },
                           { (byte)BaudrateValue.Kbps500, "500 k" },
                           { (byte)BaudrateValue.Kbps1500, "1.5 M" },
                           { (byte)BaudrateValue.Kbps3000, "3 M" },
                           { (byte)BaudrateValue.Kbps6000, "6 M" },
                           { (byte)BaudrateValue.Kbps12000, "12 M" },
                       };
        }
    }
}
