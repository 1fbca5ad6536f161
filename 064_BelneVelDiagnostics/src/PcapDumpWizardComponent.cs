#pragma warning disable SA1649 // File name must match first type name
// ReSharper disable once CheckNamespace
namespace BelneVel.Diagnostics
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using Syritia.Components;
	using Syritia.UIFramework;
	using AtomsServices.Interfaces;
	using Atoms.Device;
	using Contracts.DeviceInfoService;
	using ImportExport;
	using Interfaces.ImportExportWizard;
	using OnlineServicesFacade;

	/// <summary>
	/// Implements a <see cref="IImportExportFactory"/> for Pcap dumps.
	/// </summary>
	public class PcapDumpWizardComponent : SyritiaComponent, IImportExportFactory
	{
		/// <summary>
		/// Caches the controller that was last read from the context; reads always refresh it.
		/// </summary>
		private IDeviceController activeController;
		private IUIFramework2 uiFramework2;
		private ICredentialProvider credentialProvider;

		/// <summary>
		/// Gets the UIFramework.
		/// </summary>
		protected IUIFramework2 UiFramework2 => uiFramework2 ?? (uiFramework2 = GetService(typeof(IUIFramework2)) as IUIFramework2);

		/// <summary>
		/// Gets the Credential interface.
		/// </summary>
		protected ICredentialProvider CredentialProvider => credentialProvider ?? (credentialProvider = GetService(typeof(ICredentialProvider)) as ICredentialProvider);

		/// <summary>
		/// Gets the currently active device controller.
		/// </summary>
		protected IDeviceController ActiveController => GetActiveController();

		/// <summary>
		/// The active controller is read again on every call, so command state and filters follow
		/// changes of the context.
		/// </summary>
		private IDeviceController GetActiveController()
		{
			var envContext = UiFramework2.GetContext("BelneVel.ActiveDeviceController");
			if (envContext != null)
			{
				activeController = envContext.Value as IDeviceController;
				return activeController;
			}

			// Returns null when the context entry is missing; a value of another type also yields
			// null through the cast.
			return null;
		}

		/// <summary>
		/// Gets the partial device information.
		/// </summary>
		protected DeviceInfo PartialDeviceInfo => new DeviceInfo(ActiveController.Identifier) { BaseAddress = ActiveController.BaseAddress };

		/// <summary>
		/// Called to retrieve the <see cref="Command"/> this component provides.
		/// </summary>
		/// <returns>
		/// Instance of type <see cref="IEnumerable"/> containing the
		/// provided commands.
		/// </returns>
		/// <remarks>
		/// Each component can provide commands to the user to enable him
		/// to interact with the component. The returned <see cref="Command"/> instance
		/// must be valid while the <see cref="SyritiaComponent"/> is initialized. Each
		/// instance of the <see cref="Command"/> must provide a unique name.
		/// </remarks>
		public override IEnumerable Commands
		{
			get
			{
				// A new command array is built on each read; the command name is the key the
				// framework uses to find it.
				return new Command[]
				{
				   new GlobalSyritiaCommand("BelneVel.Diagnostics.PcapDumpWizardComponent.DisplayPcapWizard", DisplayPcapWizard, PcapWizardCommandState),
				};
			}
		}

		/// <summary>
		/// Called directly after the <see cref="SyritiaComponent"/> was created through the <see cref="SyritiaComponent.ComponentFramework"/>.
		/// </summary>
		/// <remarks>
		/// This method can be used to perform component initialization tasks. This
		/// method must return immediately and the <see cref="SyritiaComponent.StartupCompleted"/>
		/// event must be called if the initialization is completed. This ensures
		/// that the <see cref="SyritiaComponent"/> can be initialized asynchronously
		/// if needed.
		/// </remarks>
		public override void Initialize()
		{
			base.Initialize();

			// Subscribes to startup completion; the handler currently does nothing.
			ComponentFramework.StartupCompleted += OnStartupCompleted;
		}

		/// <summary>
		/// Opens up up a window for the import/export process.
		/// </summary>
		public void DisplayPcapWizard()
		{
			var wizardProvider = GetService(typeof(IWizardProvider)) as IWizardProvider;
			// The wizard provider is optional; without it the call does nothing.
			wizardProvider?.ShowWizard(new object[] { "BelneVel.Diagnostics.PcapDumpWizardComponent", "BelneVel.Diagnostics.CaptureNetworktraffic" });
		}

		/// <summary>
		/// Retrieves the supported <see cref="IImportExportFilter"/> of a component.
		/// </summary>
		/// <returns>The filters.</returns>
		public IEnumerable<IImportExportFilter> GetImportExportFilter()
		{
			// Creates the filter with the controller and sniffer facade valid at this moment, not
			// ones resolved later.
			var filters = new List<IImportExportFilter>
			{
				new PcapDumpImportFilter(UiFramework2, ActiveController, SnifferFacade)
			};

			return filters;
		}

		/// <summary>
		/// Gets the portsniffer facade.
		/// </summary>
		protected PortSnifferFacade SnifferFacade
		{
			get
			{
				// PartialDeviceInfo dereferences ActiveController, so this getter throws when no
				// controller is active; callers reach it only while the command is enabled.
				var deviceInfo = PartialDeviceInfo;
				return deviceInfo != null ? new PortSnifferFacade(deviceInfo, CredentialProvider) : null;
			}
		}

		/// <summary>
		/// Called when startup is completed.
		/// </summary>
		/// <param name="sender">Object which sends it.</param>
		/// <param name="e">Not used.</param>
		private void OnStartupCompleted(object sender, EventArgs e)
		{
			// nothing to do here
		}

		/// <summary>
		/// Defines enablement and visibility of command.
		/// </summary>
		/// <returns>Bit array of <see cref="CommandStates"/>.</returns>
		private CommandStates PcapWizardCommandState()
		{
			// With no active controller the command is neither enabled nor visible.
			if (ActiveController == null)
			{
				return CommandStates.None;
			}

			return CommandStates.Enabled;
		}
	}
}
