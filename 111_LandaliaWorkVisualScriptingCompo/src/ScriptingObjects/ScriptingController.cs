using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.TransformationService;
using Landalia.Logging;
using Landalia.WorkVisual.Scripting;
using Landalia.WorkVisual.ScriptingComponent.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using IContainer = BelneVel.CoreUtil.DependencyInjection.IContainer;
using System.Linq;

namespace Landalia.WorkVisual.ScriptingComponent.ScriptingObjects
{
	/// <summary>
	/// Class <see cref="ScriptingController"/> is a <see cref="ScriptingObject"/> for scripting methods and properties of the controller.
	/// </summary>
	public class ScriptingController : ScriptingObject, IScriptingController
	{
		private readonly ILogger logger = LoggerFactory.GetLogger<ScriptingController>();

		private IControllerOptionsScripting optionsScripting;

		/// <summary>
		/// Guards Remove so a second call on the same wrapper does nothing, but separate wrappers
		/// for the same controller do not share it.
		/// </summary>
		private bool removed = false;

		/// <summary>
		/// Initializes a new instance of the <see cref="ScriptingController"/> class.
		/// </summary>
		/// <param name="container">The dependency injection container.</param>
		/// <param name="deviceController"> <see cref="IDeviceController"/> to access internal methods and properties which are not implemented by the scripting properties and methods.</param>
		/// <param name="domainObjectService"><see cref="IDomainObjectService"/> to execute atomic operations to create and alter the DomainModel. </param>
		public ScriptingController([NotNull] IContainer container, [NotNull] IDeviceController deviceController, [NotNull] IDomainObjectService domainObjectService)
			: base(container, deviceController)
		{
			if (deviceController == null)
			{
				throw new ArgumentNullException(nameof(deviceController));
			}

			if (domainObjectService == null)
			{
				throw new ArgumentNullException(nameof(domainObjectService));
			}

			if (container == null)
			{
				throw new ArgumentNullException(nameof(container));
			}

			// Resolved once at construction; the container must already have an IAtomsServices
			// registration.
			this.AtomsServices = container.Resolve<IAtomsServices>();
			this.DomainObjectService = domainObjectService;

			// These collections are built eagerly for every wrapper, including each one the
			// controllers collection creates while enumerating.
			this.Components = new ScriptingComponentCollection(this, domainObjectService);
			this.UserTexts = new UserTextScripting(container, deviceController);
			this.Devices = new ScriptingDevicesCollection(container, deviceController);
			this.Machines = new ScriptingMachinesCollection(container, deviceController, domainObjectService);
			this.FileSystem = new ScriptingFileSystem(container, deviceController, domainObjectService);
		}

		/// <summary>
		/// Gets the <see cref="IScriptingComponentCollection"/>.
		/// </summary>
		public IScriptingComponentCollection Components { get; }

		/// <summary>
		/// Gets the <see cref="IUserTextScripting"/>.
		/// </summary>
		public IUserTextScripting UserTexts { get; }

		/// <summary>
		/// Gets the IScriptingFileSystem.
		/// </summary>
		public IScriptingFileSystem FileSystem { get; }

        /// <summary>
		/// Gets or sets the address.
		/// </summary>
		/// <exception cref="ScriptException">A <see cref="ScriptException"/> is thrown if the specified base address is out of range 1-255.</exception>
		/// <exception cref="ScriptException">A <see cref="ScriptException"/> is thrown if the specified base address is invalid.</exception>
		public string Address
        {
            get
			{
				return this.DeviceController.BaseAddress;
			}

			set
			{
				this.DeviceController.BaseAddress = value;
				// Changing the address clears the identifier so it no longer matches the old
				// address. This happens even when the new address equals the old one.
				this.DeviceController.Identifier = string.Empty; // Reset the identifier

				this.logger.Debug($"Changed address of controller {this.DisplayName} to {value}. Reset Identifier.");
			}
		}

		/// <summary>
		/// Gets or sets the firmware version.
		/// </summary>
		public string FirmwareVersion
        {
			get
			{
				return this.DeviceController.FirmwareVersion;
			}

			set
			{
				// Validated before assignment, so an unparsable string leaves the stored firmware
				// version unchanged.
				ValidateVersion(value);

				this.DeviceController.FirmwareVersion = value;
				this.logger.Debug($"Changed firmware version of controller {this.DisplayName} to {value}.");
			}
		}

		/// <summary>
		/// Gets the available firmware versions.
		/// </summary>
		public List<string> AvailableFirmwareVersions()
		{
			// Copied into a new list so scripts can modify the result without affecting the
			// service's data.
			return new List<string>(this.AtomsServices.GetSupportedVersions(this.DeviceController));
		}

		/// <summary>
		/// Gets or sets the supply voltage.
		/// </summary>
		public int? SupplyVoltage
		{
			get
			{
				return this.DeviceController.GetSupplyVoltage();
			}

			set
			{
				this.DeviceController.SetSupplyVoltage(value);
			}
		}

		/// <summary>
		/// Gets the identifier.
		/// </summary>
		public string Identifier
		{
			get
			{
				return this.DeviceController.Identifier;
			}
		}

		/// <summary>
		/// Gets or sets the size of inputs and outputs.
		/// </summary>
		public int InputOutputSize
        {
			get
			{
                // Assumes the controller defines the PROFINET_IOSIZE resource; the indexer is used
                // directly without a presence check.
                return this.DeviceController.Resources[PredefinedResourceList.PROFINET_IOSIZE.ToString()].MaxCount;
			}

			set
			{
                // An unchanged value returns before validation, so writing the current value never
                // throws even if it would fail the check below.
                if (this.DeviceController.Resources[PredefinedResourceList.PROFINET_IOSIZE.ToString()].MaxCount == value)
                {
                    this.logger.Debug($"Skipped changing input and output size of controller {this.DeviceController.DisplayName} because it already has the value {value}.");
                    return;
                }

                // The cast accepts any int, so the enum check right after is what rejects
                // unsupported sizes.
                var ioSize = (DigitalInputOutputNumbersEnum)value;
				if (ioSize != DigitalInputOutputNumbersEnum.Extended && ioSize != DigitalInputOutputNumbersEnum.Normal)
				{
					throw new ArgumentOutOfRangeException(nameof(value), "The value of InputOutputSize can only be 4096 or 8192");
				}

				this.logger.Debug($"Changed input and output size of controller {this.DeviceController.DisplayName} to {value}.");
				this.DomainObjectService.SetIoSize(this.DeviceController, ioSize);
			}
		}

		/// <summary>
		/// Generates the code for project which contains current controller.
		/// </summary>
		/// <param name="suppressRuleValidation"> If true, the rules will not be validated.</param>
		/// <exception cref="ScriptException">A <see cref="ScriptException"/> is thrown if there was an exception during the code generation.</exception>
		public void GenerateCode(bool suppressRuleValidation)
		{
			var codeGenerationManager = this.Container.Resolve<ITransformationService>();
			try
			{
				this.logger.Debug($"Starting code generation for controller {this.DisplayName}.");
				// Subscribed only for the length of the call and removed in finally, so the
				// resolved service never keeps a handler from this wrapper after it returns.
				codeGenerationManager.ProgressChanged += this.OnProgressChanged;
				// Only this controller is passed, so other controllers in the project are not
				// transformed by this call.
				codeGenerationManager.TransformProject(new List<IDeviceController> { this.DeviceController }, false, suppressRuleValidation);
				this.logger.Debug("Code generation finished successfully.");
			}
			catch (Exception ex)
			{
				// Matched by type name so the exception type need not be referenced; any type with
				// that simple name gets the rule-validation message.
				if (ex.GetType().Name == "RuleValidationException")
				{
					throw new ScriptException($"Code generation for controller {this.DisplayName} failed because of a rule validation. Fulfill the required rule or suppress the rule validation", ex);
				}

				throw new ScriptException($"Code generation for controller {this.DisplayName} failed.", ex);
			}
			finally
			{
				codeGenerationManager.ProgressChanged -= this.OnProgressChanged;
			}
		}

		/// <summary>
		/// Generates the code for project which contains current controller.
		/// Rule validation is suppressed.
		/// </summary>
		/// <exception cref="ScriptException">A <see cref="ScriptException"/> is thrown if there was an exception during the code generation.</exception>
		public void GenerateCode()
		{
			// Defaults to suppressing rule validation.
			GenerateCode(true);
		}

		/// <summary>
		/// Removes the controller from the cell.
		/// </summary>
		/// <exception cref="ScriptException">A <see cref="ScriptException"/> is thrown if there was an exception during the removal process.</exception>
		public void Remove()
		{
			if (this.removed)
			{
				return;
			}

			// Set before the removal call, so a failed removal still marks this wrapper as removed
			// and later calls return silently.
			this.removed = true;
			this.DomainObjectService.Remove(this.DeviceController);
			this.logger.Debug($"The controller {this.DeviceController.DisplayName} was removed.");
		}

		/// <summary>
		/// Gets or sets the display name.
		/// </summary>
		public string DisplayName
		{
			get
			{
				return this.DeviceController.DisplayName;
			}

			set
			{
				var oldDisplayName = this.DeviceController.DisplayName;
				// Uses ordinal string equality, so a change only in case is still applied.
				if (oldDisplayName == value)
                {
					return;
                }

				this.DeviceController.DisplayName = value;
				this.logger.Debug($"Changed display name of controller from {oldDisplayName} to {value}.");
			}
		}

		/// <summary>
		/// Gets the <see cref="IScriptingDevicesCollection"/>.
		/// </summary>
		public IScriptingDevicesCollection Devices { get; }

		/// <summary>
		/// Gets the <see cref="IScriptingMachinesCollection"/>.
		/// </summary>
		public IScriptingMachinesCollection Machines { get; }

		/// <summary>
		/// Gets the <see cref="IControllerOptionsScripting"/>.
		/// </summary>
		public IControllerOptionsScripting Options
		{
			get
			{
				// Built on first access and reused by later reads through this wrapper.
				return this.optionsScripting ?? (this.optionsScripting = new ControllerOptionsScripting(this.DeviceController, this.DomainObjectService));
			}
		}

		/// <summary>
		/// Sets the IsActive property to the value true.
		/// </summary>
		/// <exception cref="ScriptException">A <see cref="ScriptException"/> is thrown if the controller can not be activated.</exception>
		public void Activate()
		{
			this.DomainObjectService.Activate(this.DeviceController);
		}

		/// <summary>
		/// Sets the IsActive property to the value false.
		/// </summary>
		/// <exception cref="ScriptException">A <see cref="ScriptException"/> is thrown if the controller can not be deactivated.</exception>
		public void Deactivate()
		{
			this.DomainObjectService.Deactivate(this.DeviceController);
		}

		/// <summary>
		/// Gets the implementation of the <see cref="IAtomsServices"/> to get all supported versions and for ProjectCode generation.
		/// </summary>
		public IAtomsServices AtomsServices { get; }

		/// <summary>
		/// Gets the <see cref="IDomainObjectService"/> to perform atomic operations.
		/// </summary>
		public IDomainObjectService DomainObjectService { get; }

		/// <summary>
		/// Gets or sets the type of energy supply.
		/// </summary>
		public ScriptingEnergySupplyType EnergySupplyType
		{
			get
			{
				return this.DeviceController.GetEnergySupplyType().ToScriptingEnergySupplyType();
			}

			set
			{
				// Each voltage or supply setter wraps the single change in its own transaction,
				// committed with EndUpdate before disposal.
				using (var transaction = new OsTrans(this.DeviceController))
				{
					this.DeviceController.SetEnergySupplyType(value.ToEnergySupplyType());
					transaction.EndUpdate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the maximal DC supply voltage in Voltage.
		/// </summary>
		public int MaximumDcSupplyVoltage
		{
			get
			{
				return this.DeviceController.GetMaxDcSupplyVoltage();
			}

			set
			{
				using (var transaction = new OsTrans(this.DeviceController))
				{
					this.DeviceController.SetMaximalDcSupplyVoltage(value);
					transaction.EndUpdate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the minimal DC supply voltage in Voltage.
		/// </summary>
		public int MinimalDcSupplyVoltage
		{
			get
			{
				return this.DeviceController.GetMinDcSupplyVoltage();
			}

			set
			{
				using (var transaction = new OsTrans(this.DeviceController))
				{
					this.DeviceController.SetMinimalDcSupplyVoltage(value);
					transaction.EndUpdate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the nominal supply voltage in Voltage.
		/// </summary>
		public int? NominalVoltage
		{
			get
			{
				return this.DeviceController.GetNominalSupplyVoltage();
			}

			set
			{
				using (var transaction = new OsTrans(this.DeviceController))
				{
					this.DeviceController.SetNominalSupplyVoltage(value);
					transaction.EndUpdate();
				}
			}
		}

		/// <summary>
		/// Gets the <see cref="IDeviceController"/>.
		/// </summary>
		protected IDeviceController DeviceController
		{
			get
			{
				// Cast of the object passed to the base constructor; it holds because the
				// constructor only accepts an IDeviceController.
				return (IDeviceController)this.OriginalObject;
			}
		}

		private void OnProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			// Progress reports without CodeGenerationProgressInfo state are ignored.
			if (!(e.UserState is CodeGenerationProgressInfo progressInformation))
			{
				return;
			}

			this.logger.Debug(progressInformation.Message);
		}

		private void ValidateVersion(string value)
        {
			try
            {
				// Same format rule as Version.Parse: at least major.minor, so "8" is rejected and
				// "8.5" accepted. Null and format errors are both wrapped in ScriptException.
				Version.Parse(value);
			}
			catch (Exception e)
			{
				throw new ScriptException("Invalid firmware version was set", e);
			}			
		}
	}
}
