/*
 * Builds three tabs for the CP 5614 A2 settings (slave, master and device list), binds their
 * controls to DTM properties by name, and turns controls on only while their section is switched
 * on. The controls are created in InitializeFields, so they must exist before AttachToDtm binds
 * them and fills the device tab. The OnChanged handlers wired in InitializeFields call
 * UpdateSlaveFields and UpdateMasterFields. AttachToDtm also calls these once after binding, so
 * the enabled state matches the loaded values. Every edit field counts as valid while it is
 * disabled, so the values of a switched-off section are not checked.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

using BelneVel.Dtms.Base;
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.HelperClasses;
using BelneVel.Dtms.Base.UserInterface;
using BelneVel.Dtms.Base.UserInterface.SimpleControls;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml.Ldb;

namespace BelneVel.Dtms.ProfibusCP5614A2.UserInterface
{
	/// <summary>
	/// The UI for the settings of the CP 5614 A2 master: the slave side, the master side with the
	/// baud rate and the PROFIBUS address, and the devices on the bus.
	/// </summary>
	[Function(FdtStandardFunction.Configuration)]
	[Guid("5C0E2F61-2A5B-4D8C-9E27-6B1F0A3C7D45")]
	[ComVisible(true)]
	[System.ComponentModel.ToolboxItem(false)]
	public class ProfibusCP5614A2CommunicationSettings : DtmUserInterfaceBase
	{
		/// <summary>
		/// Bound to the DTM's Baudrate property; its entries are the ushort codes from
		/// GetBaudrates.
		/// </summary>
		private IDtmComboBox baudrateComboBox;

		private IDtmCheckBox checkConfigurationDataCheckBox;

		private IDtmTabPage deviceSettingsPage;

		private IDtmTabPage masterSettingsPage;

		private IDtmCheckBox masterUsedCheckBox;

		private IDtmCheckBox onErrorClearOutCheckBox;

		/// <summary>
		/// Bound to DeviceId, the master's own PROFIBUS address; accepts 0 to 125 while enabled.
		/// </summary>
		private IDtmEditField profibusAddressEditField;

		private IDtmCheckBox slaveDataConsistenceCheckBox;

		private IDtmCheckBox slaveErrorActionCheckBox;

		private IDtmCheckBox slaveIoDataWidthCheckBox;

		/// <summary>
		/// Accepts 1 to 125 while enabled, so 0 is rejected here although the master address allows
		/// it.
		/// </summary>
		private IDtmEditField slaveModulAddressEditField;

		private IDtmTabPage slaveSettingsPage;

		/// <summary>
		/// Accepts 0 to 65534 while enabled.
		/// </summary>
		private IDtmEditField slaveStateTimeoutEditField;

		private IDtmCheckBox slaveUsedCheckBox;

		private IDtmCheckBox waitForSlavesCheckBox;

		/// <summary>
		/// Bound to WatchdogTimeMs; accepts 30 to 655340 while enabled.
		/// </summary>
		private IDtmEditField watchdogTimeEditField;

		/// <summary>
		/// Attaches to the DTM.
		/// </summary>
		/// <param name="dtm">Instance of the parent DTM.</param>
		protected override void AttachToDtm(IDtmBase dtm)
		{
			slaveUsedCheckBox.SetReference(dtm, "SlaveUsed");
			slaveStateTimeoutEditField.SetReference(dtm, "SlaveStateTimeout");
			slaveModulAddressEditField.SetReference(dtm, "SlaveModulAddress");
			checkConfigurationDataCheckBox.SetReference(dtm, "CheckConfigurationData");
			slaveIoDataWidthCheckBox.SetReference(dtm, "SlaveIoDataWidth");
			slaveErrorActionCheckBox.SetReference(dtm, "SlaveErrorAction");
			slaveDataConsistenceCheckBox.SetReference(dtm, "SlaveDataConsistence");
			// Derives the enabled state from the values just bound rather than waiting for a
			// checkbox change.
			UpdateSlaveFields();

			masterUsedCheckBox.SetReference(dtm, "MasterUsed");
			baudrateComboBox.SetReference(dtm, "Baudrate");
			profibusAddressEditField.SetReference(dtm, "DeviceId");
			watchdogTimeEditField.SetReference(dtm, "WatchdogTimeMs");
			waitForSlavesCheckBox.SetReference(dtm, "WaitForSlaves");
			onErrorClearOutCheckBox.SetReference(dtm, "OnErrorClearOut");
			UpdateMasterFields();

			// One line per device on the bus: its name, PROFIBUS address and whether it is active.
			var communicationDtm = (ProfibusCommunicationDtm)dtm;
			// The cast throws InvalidCastException if the DTM is not a ProfibusCommunicationDtm.
			// Ordering by DeviceId lists the devices by bus address.
			foreach (var setting in communicationDtm.DeviceSettings.Values.OrderBy(s => s.DeviceId))
			{
				var line = deviceSettingsPage.Create<IDtmDisplayField>("CommunicationDtm_UI_DeviceName");
				// Example: an inactive device "Drive" at address 5 shows "Drive: 5 (-)", and an
				// active one shows "Drive: 5 " with a trailing space.
				line.Value = string.Format(
					"{0}: {1} {2}",
					setting.DeviceName,
					setting.DeviceId,
					setting.IsActive ? string.Empty : "(-)");
			}
		}

		/// <summary>
		/// Detaches from the parent DTM.
		/// </summary>
		protected override void DetachFromDtm()
		{
		}

		/// <summary>
		/// Initializes all fields of the user interface.
		/// </summary>
		protected override void InitializeFields()
		{
			slaveSettingsPage = CreateTab("CommunicationDtm_UI_SlaveSettings");
			slaveUsedCheckBox = slaveSettingsPage.Create<IDtmCheckBox>("CommunicationDtm_UI_SlaveUsed");
			slaveStateTimeoutEditField = slaveSettingsPage.Create<IDtmEditField>("CommunicationDtm_UI_SlaveStateTimeout");
			// A disabled field always passes; otherwise the text must parse as an int from 0 to
			// 65534. For example, "65535", "-1" and "abc" all fail.
			slaveStateTimeoutEditField.ValidationCallback = sender =>
				{
					int value;
					return !sender.Enabled || (int.TryParse(sender.Text, out value) && value >= 0 && value <= 65534);
				};
			slaveModulAddressEditField = slaveSettingsPage.Create<IDtmEditField>("CommunicationDtm_UI_SlaveModulAddress");
			// uint.TryParse already rejects negative text, so only the range 1 to 125 is checked.
			slaveModulAddressEditField.ValidationCallback = sender =>
				{
					uint value;
					return !sender.Enabled || (uint.TryParse(sender.Text, out value) && value >= 1 && value <= 125);
				};
			slaveErrorActionCheckBox = slaveSettingsPage.Create<IDtmCheckBox>("CommunicationDtm_UI_SlaveErrorAction");
			checkConfigurationDataCheckBox = slaveSettingsPage.Create<IDtmCheckBox>("CommunicationDtm_UI_CheckConfigurationData");
			slaveIoDataWidthCheckBox = slaveSettingsPage.Create<IDtmCheckBox>("CommunicationDtm_UI_SlaveIODataWidth");
			slaveDataConsistenceCheckBox = slaveSettingsPage.Create<IDtmCheckBox>("CommunicationDtm_UI_SlaveDataConsistence");

			masterSettingsPage = CreateTab("CommunicationDtm_UI_MasterSettings");
			masterUsedCheckBox = masterSettingsPage.Create<IDtmCheckBox>("CommunicationDtm_UI_MasterUsed");
			baudrateComboBox = masterSettingsPage.Create<IDtmComboBox>("CommunicationDtm_UI_Baudrate");
			baudrateComboBox.SetValues(GetBaudrates());
			profibusAddressEditField = masterSettingsPage.Create<IDtmEditField>("CommunicationDtm_UI_ProfibusAddress");
			profibusAddressEditField.ValidationCallback = sender =>
				{
					byte value;
					// byte.TryParse already rejects values over 255 and negative text, so only the
					// upper bound 125 needs checking.
					return !sender.Enabled || (byte.TryParse(sender.Text, out value) && value <= 125);
				};
			watchdogTimeEditField = masterSettingsPage.Create<IDtmEditField>("CommunicationDtm_UI_WatchdogTime", "ms", null);
			watchdogTimeEditField.ValidationCallback = sender =>
				{
					int value;
					// The upper bound is 65534 * 10 = 655340 ms; anything below 30 fails.
					return !sender.Enabled || (int.TryParse(sender.Text, out value) && value >= 30 && value <= 65534 * 10);
				};
			onErrorClearOutCheckBox = masterSettingsPage.Create<IDtmCheckBox>("CommunicationDtm_UI_OnErrorClearOut");
			waitForSlavesCheckBox = masterSettingsPage.Create<IDtmCheckBox>("CommunicationDtm_UI_WaitForSlaves");

			// This tab stays empty here; its lines are added in AttachToDtm, because the device
			// list comes from the DTM.
			deviceSettingsPage = CreateTab("CommunicationDtm_UI_SlaveDeviceSettings");

			slaveUsedCheckBox.OnChanged += (sender, e) => UpdateSlaveFields();
			// The configuration-data box also triggers the slave update, because the IO data width
			// and data consistence boxes depend on its value.
			checkConfigurationDataCheckBox.OnChanged += (sender, e) => UpdateSlaveFields();
			masterUsedCheckBox.OnChanged += (sender, e) => UpdateMasterFields();
		}

		/// <summary>
		/// The baud rates of the master, keyed by the value the DTM keeps (the LDB baud rate code).
		/// </summary>
		private static Dictionary<object, string> GetBaudrates()
		{
			// Keys are boxed ushort values. As object keys, a boxed int of the same number does
			// not equal them.
			return new Dictionary<object, string>
				{
					{ (ushort)BaudRate.BaudRate9k6Bd, "9.6 k" },
					{ (ushort)BaudRate.BaudRate19k2Bd, "19.2 k" },
					{ (ushort)BaudRate.BaudRate45k45Bd, "45.45 k" },
					{ (ushort)BaudRate.BaudRate93k75Bd, "93.75 k" },
					{ (ushort)BaudRate.BaudRate187k5Bd, "187.5 k" },
					{ (ushort)BaudRate.BaudRate500kBd, "500 k" },
					{ (ushort)BaudRate.BaudRate1M5Bd, "1.5 M" },
					{ (ushort)BaudRate.BaudRate3MBd, "3 M" },
					{ (ushort)BaudRate.BaudRate6MBd, "6 M" },
					{ (ushort)BaudRate.BaudRate12MBd, "12 M" },
				};
		}

		/// <summary>
		/// SlaveUsed gates every slave control except itself. IO data width and data consistence
		/// also need CheckConfigurationData. Example: with slave used on and the check off, the
		/// timeout, address, error action and check stay enabled, and the two data boxes are
		/// disabled.
		/// </summary>
		private void UpdateSlaveFields()
		{
			var slaveUsed = slaveUsedCheckBox.Value;
			slaveStateTimeoutEditField.Enabled = slaveUsed;
			slaveModulAddressEditField.Enabled = slaveUsed;
			slaveErrorActionCheckBox.Enabled = slaveUsed;
			checkConfigurationDataCheckBox.Enabled = slaveUsed;
			slaveIoDataWidthCheckBox.Enabled = slaveUsed && checkConfigurationDataCheckBox.Value;
			slaveDataConsistenceCheckBox.Enabled = slaveUsed && checkConfigurationDataCheckBox.Value;
		}

		private void UpdateMasterFields()
		{
			// The MasterUsed box itself is left enabled, so the section can be switched back on.
			var masterUsed = masterUsedCheckBox.Value;
			baudrateComboBox.Enabled = masterUsed;
			profibusAddressEditField.Enabled = masterUsed;
			watchdogTimeEditField.Enabled = masterUsed;
			onErrorClearOutCheckBox.Enabled = masterUsed;
			waitForSlavesCheckBox.Enabled = masterUsed;
		}
	}
}
