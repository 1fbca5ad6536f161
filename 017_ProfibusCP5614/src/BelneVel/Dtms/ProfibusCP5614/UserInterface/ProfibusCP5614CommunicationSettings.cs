using System;
using System.Runtime.InteropServices;

using BelneVel.Dtms.Base;
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.HelperClasses;
using BelneVel.Dtms.Base.UserInterface;
using BelneVel.Dtms.Base.UserInterface.SimpleControls;
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.ProfibusCP5614.UserInterface
{
	/// <summary>
	/// The UI for the communication module settings.
	/// </summary>
	[Function(FdtStandardFunction.Configuration)]
	[Guid("3ECF9DB5-6A8A-43EE-AF03-70FC64A4067B")]
	[ComVisible(true)]
	[System.ComponentModel.ToolboxItem(false)]
	public class ProfibusCP5614CommunicationSettings : DtmUserInterfaceBase
	{
		/// <summary>
		/// The UI edit control to configure if the master checks the configuration data of the slave.
		/// </summary>
		private IDtmCheckBox checkConfigurationDataCheckBox;

		/// <summary>
		/// The tab page which contains the master settings.
		/// </summary>
		private IDtmTabPage masterSettingsPage;

		/// <summary>
		/// The control to configure the master usage.
		/// </summary>
		private IDtmCheckBox masterUsedCheckBox;
		
		/// <summary>
		/// The UI edit control to configure if the slaves go into clear out on error.
		/// </summary>
		private IDtmCheckBox onErrorClearOutCheckBox;
		
		/// <summary>
		/// The UI edit control to configure the data consistence of the slave.
		/// </summary>
		private IDtmCheckBox slaveDataConsistenceCheckBox;

		/// <summary>
		/// The UI edit control to configure the error action of the slave.
		/// </summary>
		private IDtmCheckBox slaveErrorActionCheckBox;

		/// <summary>
		/// The UI edit control to configure the IO data width of the slave.
		/// </summary>
		private IDtmCheckBox slaveIoDataWidthCheckBox;

		/// <summary>
		/// The UI edit control for the module address of the slave.
		/// </summary>
		private IDtmEditField slaveModulAddressEditField;

		/// <summary>
		/// The tab page which contains all slave settings.
		/// </summary>
		private IDtmTabPage slaveSettingsPage;

		/// <summary>
		/// The UI edit control for the slave state timeout.
		/// </summary>
		private IDtmEditField slaveStateTimeoutEditField;

		/// <summary>
		/// The UI edit control to configure the slave usage.
		/// </summary>
		private IDtmCheckBox slaveUsedCheckBox;

		/// <summary>
		/// The UI edit control to configure if the master should wait for the slaves before
		/// starting field bus transmission.
		/// </summary>
		private IDtmCheckBox waitForSlavesCheckBox;
		
		/// <summary>
		/// The UI edit control to define the watchdog time in ms.
		/// </summary>
		private IDtmEditField watchdogTimeEditField;

		/// <summary>
		/// Attaches to the DTM.
		/// </summary>
		/// <param name="dtm">Instance of the parent DTM.</param>
		protected override void AttachToDtm(IDtmBase dtm)
		{
			// connect content with DTM parameters.
			slaveUsedCheckBox.SetReference(dtm, "SlaveUsed");

			// Enabled states are set after the references are bound, since they read the checkbox
			// values from the DTM.
			slaveStateTimeoutEditField.SetReference(dtm, "SlaveStateTimeout");
			slaveStateTimeoutEditField.Enabled = slaveUsedCheckBox.Value;

			slaveModulAddressEditField.SetReference(dtm, "SlaveModulAddress");

			checkConfigurationDataCheckBox.SetReference(dtm, "CheckConfigurationData");
			checkConfigurationDataCheckBox.Enabled = slaveUsedCheckBox.Value;

			slaveModulAddressEditField.Enabled = slaveUsedCheckBox.Value;

			slaveIoDataWidthCheckBox.SetReference(dtm, "SlaveIoDataWidth");
			// Data width and data consistence also require configuration data checking to be on.
			slaveIoDataWidthCheckBox.Enabled = slaveUsedCheckBox.Value && checkConfigurationDataCheckBox.Value;

			slaveErrorActionCheckBox.SetReference(dtm, "SlaveErrorAction");
			slaveErrorActionCheckBox.Enabled = slaveUsedCheckBox.Value;

			slaveDataConsistenceCheckBox.SetReference(dtm, "SlaveDataConsistence");
			slaveDataConsistenceCheckBox.Enabled = slaveUsedCheckBox.Value && checkConfigurationDataCheckBox.Value;

			masterUsedCheckBox.SetReference(dtm, "MasterUsed");

			// Bound to the millisecond property, so the entered value is divided by 10 when
			// stored.
			watchdogTimeEditField.SetReference(dtm, "WatchdogTimeMs");
			watchdogTimeEditField.Enabled = masterUsedCheckBox.Value;

			waitForSlavesCheckBox.SetReference(dtm, "WaitForSlaves");
			watchdogTimeEditField.Enabled = masterUsedCheckBox.Value;

			onErrorClearOutCheckBox.SetReference(dtm, "OnErrorClearOut");
			onErrorClearOutCheckBox.Enabled = masterUsedCheckBox.Value;

			// The watchdog field is already enabled in the same way above.
			waitForSlavesCheckBox.Enabled = masterUsedCheckBox.Value;
		}

		/// <summary>
		/// Detaches from the parent DTM.
		/// </summary>
		protected override void DetachFromDtm()
		{
			// not used.
		}

		/// <summary>
		/// Initializes all fields of the user interface.
		/// </summary>
		protected override void InitializeFields()
		{
			// create settings for the slave.
			this.slaveSettingsPage = this.CreateTab("CommunicationDtm_UI_SlaveSettings");

			this.slaveUsedCheckBox = this.slaveSettingsPage.Create<IDtmCheckBox>("CommunicationDtm_UI_SlaveUsed");
			
			this.slaveStateTimeoutEditField = this.slaveSettingsPage.Create<IDtmEditField>
				("CommunicationDtm_UI_SlaveStateTimeout");
			this.slaveStateTimeoutEditField.ValidationCallback = sender =>
				{
					// Disabled fields always pass validation, so their values are not checked.
					if (!sender.Enabled)
					{
						return true;
					}

					int value;
					// Accepts 0 to 65534 inclusive.
					return int.TryParse(sender.Text, out value) && value >= 0 && value <= 65534;
				};

			this.slaveModulAddressEditField = this.slaveSettingsPage.Create<IDtmEditField>
				("CommunicationDtm_UI_SlaveModulAddress");
			this.slaveModulAddressEditField.ValidationCallback = sender =>
				{
					if (!sender.Enabled)
					{
						return true;
					}

					uint value;
					// Accepts addresses 1 to 125 inclusive.
					return uint.TryParse(sender.Text, out value) && value >= 1 && value <= 125;
				};

			this.slaveErrorActionCheckBox = this.slaveSettingsPage
									   .Create<IDtmCheckBox>("CommunicationDtm_UI_SlaveErrorAction");

			this.checkConfigurationDataCheckBox = this.slaveSettingsPage
				.Create<IDtmCheckBox>("CommunicationDtm_UI_CheckConfigurationData");

			this.slaveIoDataWidthCheckBox = this.slaveSettingsPage
				.Create<IDtmCheckBox>("CommunicationDtm_UI_SlaveIODataWidth");

			this.slaveDataConsistenceCheckBox = this.slaveSettingsPage
                .Create<IDtmCheckBox>("CommunicationDtm_UI_SlaveDataConsistence");

			// create settings for the master.
			this.masterSettingsPage = this.CreateTab("CommunicationDtm_UI_MasterSettings");
			
			this.masterUsedCheckBox = this.masterSettingsPage
									      .Create<IDtmCheckBox>("CommunicationDtm_UI_MasterUsed");

			this.watchdogTimeEditField = this.masterSettingsPage.Create<IDtmEditField>
				("CommunicationDtm_UI_WatchdogTime", "ms", null);
			this.watchdogTimeEditField.ValidationCallback = sender =>
				{
					if (!sender.Enabled)
					{
						return true;
					}

					int value;
					// Accepts 30 to 655340 ms, which stores 3 to 65534 steps of 10 ms.
					return int.TryParse(sender.Text, out value) && value >= 30 && value <= 65534 * 10;
				};

			this.onErrorClearOutCheckBox = this.masterSettingsPage
									       .Create<IDtmCheckBox>("CommunicationDtm_UI_OnErrorClearOut");

			this.waitForSlavesCheckBox = this.masterSettingsPage
				                         .Create<IDtmCheckBox>("CommunicationDtm_UI_WaitForSlaves");

			// These handlers keep the enabled states in step with the rules set in AttachToDtm; a
			// change there must be matched here.
			this.slaveUsedCheckBox.OnChanged += (sender, e) =>
				{
					this.slaveStateTimeoutEditField.Enabled = this.slaveUsedCheckBox.Value;
					this.slaveModulAddressEditField.Enabled = this.slaveUsedCheckBox.Value;

					// Both conditions are checked again here, so turning slave use back on does
					// not enable fields that configuration checking keeps off.
					this.slaveIoDataWidthCheckBox.Enabled = this.slaveUsedCheckBox.Value &&
					                                        this.checkConfigurationDataCheckBox.Value;

					this.slaveErrorActionCheckBox.Enabled = this.slaveUsedCheckBox.Value;

					this.slaveDataConsistenceCheckBox.Enabled = this.slaveUsedCheckBox.Value
					                                            && this.checkConfigurationDataCheckBox.Value;

					this.checkConfigurationDataCheckBox.Enabled = this.slaveUsedCheckBox.Value;
				};

			// Also requires slave use, so checking configuration data never enables these fields
			// while slaves are off.
			this.checkConfigurationDataCheckBox.OnChanged += (sender, e) =>
				{
					this.slaveIoDataWidthCheckBox.Enabled = this.slaveUsedCheckBox.Value &&
															this.checkConfigurationDataCheckBox.Value;

					this.slaveDataConsistenceCheckBox.Enabled = this.slaveUsedCheckBox.Value
																&& this.checkConfigurationDataCheckBox.Value;
				};

			// The master settings depend only on master use.
			this.masterUsedCheckBox.OnChanged += (sender, e) =>
				{
				    this.watchdogTimeEditField.Enabled = this.masterUsedCheckBox.Value;
                    this.onErrorClearOutCheckBox.Enabled = this.masterUsedCheckBox.Value;
                    this.waitForSlavesCheckBox.Enabled = this.masterUsedCheckBox.Value;
				};
		}
	}
}
