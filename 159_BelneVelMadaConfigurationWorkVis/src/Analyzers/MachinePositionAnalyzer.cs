namespace BelneVel.MadaConfiguration.WorkVisual.Analyzers
{
	using System;
	using System.Collections.Generic;
	using Syritia.Components;
	using Syritia.ObjectStore;
	using Syritia.ObjectStore.Model;
	using Syritia.UIFramework;
	using JetBrains.Annotations;
	using BelneVel.Atoms;
	using BelneVel.Atoms.Device;
	using BelneVel.Atoms.KinematicMachine;
	using BelneVel.AtomsServices;
	using BelneVel.AtomsServices.ExtensionMethods;
	using BelneVel.AtomsServices.Interfaces;
	using BelneVel.AtomsServicesInterfaces;
	using BelneVel.MadaConfiguration.Interfaces;
	using BelneVel.MadaConfiguration.KrcTypes;
	using BelneVel.MadaConfiguration.MeasurementDataAccessor;
	using BelneVel.ProjectAnalysis.Analyzers;
	using BelneVel.ProjectAnalysis.Contracts;
	using BelneVel.ProjectAnalysis.Ioc;
	using BelneVel.MadaConfiguration.WorkVisual.Properties;

	/// <summary>
	/// This analyzer checks whether catalog data matching the mounting orientation of a robot is available.
	/// </summary>
	public class MachinePositionAnalyzer : AnalyzerBase<IActiveDevice>
	{
		/// <summary>
		/// The <see cref="IAtomsServices"/>.
		/// </summary>
		private readonly IAtomsServices atomsServices;

		/// <summary>
		/// The <see cref="ICatalogService"/>.
		/// </summary>
		private readonly ICatalogService catalogService;

		/// <summary>
		/// The <see cref="ISyritiaCommandManager"/>.
		/// </summary>
		private readonly ISyritiaCommandManager commandManager;

		/// <summary>
		/// The <see cref="IMachineCatalogService"/>.
		/// </summary>
		private readonly IMachineCatalogService machineService;

		/// <summary>
		/// Initializes a new instance of the <see cref="MachinePositionAnalyzer" /> class.
		/// </summary>
		/// <param name="machineService">The machine service.</param>
		/// <param name="catalogService">The <see cref="ICatalogService"/>.</param>
		/// <param name="atomsServices">The <see cref="IAtomsServices"/>.</param>
		/// <param name="commandManager">The <see cref="ISyritiaCommandManager"/>.</param>
		[InjectionConstructor]
		public MachinePositionAnalyzer(IMachineCatalogService machineService, [NotNull] ICatalogService catalogService, IAtomsServices atomsServices, ISyritiaCommandManager commandManager)
		{
			this.machineService = machineService ?? throw new ArgumentNullException(nameof(machineService));
			this.catalogService = catalogService ?? throw new ArgumentNullException(nameof(catalogService));
			this.atomsServices = atomsServices ?? throw new ArgumentNullException(nameof(atomsServices));
			this.commandManager = commandManager ?? throw new ArgumentNullException(nameof(commandManager));
		}

		/// <summary>
		/// Gets or sets the <see cref="ICommonResourceService2"/>.
		/// </summary>
		public ICommonResourceService2 CommonResourceService { get; set; }

		/// <summary>
		/// Gets or sets the <see cref="IUIFramework2"/>.
		/// </summary>
		public IUIFramework2 UiFramework { get; set; }

		/// <summary>
		/// Analyzes the specified <see cref="IActiveDevice"/>.
		/// </summary>
		/// <param name="objectToAnalyse">The <see cref="IActiveDevice"/>.</param>
		/// <returns>
		/// A <see cref="IEnumerable{T}" /> with found <see cref="AnalyzerResult" />s.
		/// </returns>
		public override IEnumerable<AnalyzerResult> Analyze(IActiveDevice objectToAnalyse)
		{
			// Only robots attached to a controller are checked, because the measurement data and
			// the catalog lookup both read controller data.
			var machine = objectToAnalyse as IKinematicMachine;
			if (machine == null || !machine.IsRobot || machine.Controller == null)
			{
				yield break;
			}

			// The orientation is derived from the A, B and C angles of the measurement data.
			// Without measurement data it is DoesntCare, and no result is produced.
			var orientation = this.GetOrientation(machine);
			if (orientation == MachineOrientation.DoesntCare)
			{
				yield break;
			}

			// Only Ceiling, Floor and Wall have a montage variant, so every other orientation
			// yields null and the analysis ends.
			var variantName = this.GetVariantName(orientation);
			if (variantName == null)
			{
				yield break;
			}

			// The property path is built from the enum name, so Floor reads
			// "Mada/Krc/MachineMontageVariants/Floor". Renaming those enum members changes which
			// property is read. If the property is missing, nothing is reported.
			if (machine.PropertiesRoot.TryGetProperty($"Mada/Krc/MachineMontageVariants/{variantName}", out IPropertyDescription montageState))
			{
				var analyzerResult = this.GetAnalyzerResult(montageState, machine);
				if (analyzerResult != null)
				{
					yield return analyzerResult;
				}
			}
		}

		/// <summary>
		///  Checks whether the catalog holds a machine variant for the montage mode of the machine.
		/// </summary>
		/// <param name="propertyDescription">The property holding the montage mode.</param>
		/// <param name="machine">The machine in the project.</param>
		/// <returns>A warning with a merge solution, or null if no variant was found.</returns>
		private AnalyzerResult GetAnalyzerResult(IPropertyDescription propertyDescription, IKinematicMachine machine)
		{
			// A value that is not a string, or an empty string, produces no warning.
			var montageMode = propertyDescription.Value as string;

			if (!string.IsNullOrEmpty(montageMode))
			{
				// The catalog is resolved by the machine's original catalog name, not by its
				// current name.
				var catalog = this.catalogService.GetCatalog(machine.GetOriginalCatalogName());
				if (catalog != null)
				{
					// The variant has to match the controller's generation, firmware type,
					// firmware version and voltage as well as the montage mode.
					var generation = machine.Controller.GetControllerGenerationType();
					var firmwareType = machine.Controller.GetControllerFirmwareType();
					var firmwareVersion = machine.Controller.FirmwareVersion;
					var voltage = machine.Controller.GetVoltage();

					var variant = this.machineService.GetMachinesCatalogHandler(catalog).GetMachineVariant(montageMode, generation, firmwareType, firmwareVersion, voltage);
					if (variant != null)
					{
						// The key joins the machine name, the variant display name and the
						// analyzer tag, so each machine and variant pair gives its own warning.
						return
						AnalyzerResult.Warning(
							this,
							machine.DefaultName() + "#" + variant.Machine.DisplayName + "#MachinePositionAnalyzer",
							string.Format(BelneVel.MadaConfiguration.WorkVisual.Properties.Resources.FoundCatalogData, variant.Machine.DisplayName),
							this.GetMixedSimulatedNodesSolution(machine, variant));
					}
				}
			}

			return null;
		}

		/// <summary>
		///  find the solutions to the found warnings
		/// </summary>
		/// <param name="machineInProject">The machine in the project.</param>
		/// <param name="catalogMachine">The matching machine variant from the catalog.</param>
		/// <returns>The solutions for the warning.</returns>
		private Solution[] GetMixedSimulatedNodesSolution(IKinematicMachine machineInProject, IKinematicMachineVariantReference catalogMachine)
		{
			// The tuple carries both machines, so TrySolve needs no second catalog lookup. Its
			// type has to match the pattern in TrySolve.
			var result = new[]
			{
					new Solution(Resources.MergeRobots,
						this.TrySolve,     //SolveAction
						new Tuple<IKinematicMachine, IKinematicMachineVariantReference>(machineInProject, catalogMachine))
			};

			return result;
		}

		/// <summary>
		/// Gets the orientation of a specific machine.
		/// </summary>
		/// <param name="machine">The <see cref="IKinematicMachine"/> whose orientation to return.</param>
		/// <returns>The orientation of the <paramref name="machine"/>.</returns>
		private MachineOrientation GetOrientation(IKinematicMachine machine)
		{
			// Measurement data is read through the machine's own object store, with paths hashed
			// against the cell.
			var objectStore = machine.GetService<IObjectStore>();
			var hashedPathProvider = new HashedPathProvider(this.atomsServices.TheCell);
			var mdw = new MeasurementDataAccessor(machine.Controller, objectStore, hashedPathProvider)
								.GetMeasurementData(machine);

			if (mdw.HasValue)
			{
				return MachineOrientationUtil.GetOrienation(mdw.Value.A, mdw.Value.B, mdw.Value.C);
			}

			return MachineOrientation.DoesntCare;
		}

		/// <summary>
		/// Gets the variant name for the machine montage state based on the machine's orientation.
		/// </summary>
		/// <param name="orientation">The orientation of the machine.</param>
		/// <returns>The variant name used for the machine montage state.</returns>
		private string GetVariantName(MachineOrientation orientation)
		{
			if (orientation == MachineOrientation.Ceiling || orientation == MachineOrientation.Floor || orientation == MachineOrientation.Wall)
			{
				return orientation.ToString();
			}

			return null;
		}

		/// <summary>
		/// gets the values provided in the tag parameter and calls the machine data update command
		/// </summary>
		/// <param name="solveParamater">The tag.</param>
		/// <returns>Always true.</returns>
		private bool TrySolve(object solveParamater)
		{
			// A tag of any other type does nothing, but true is still returned.
			if (solveParamater is Tuple<IKinematicMachine, IKinematicMachineVariantReference> tag)
			{
				if (this.commandManager != null)
				{
					IKinematicMachine machine = tag.Item1;
					IKinematicMachineVariantReference catalogMachine = tag.Item2;

					// The merge runs only if a command with this exact name is registered.
					var kinematicMachineMergeCommand = this.commandManager.GetCommandInfo("DiffComponent.MachineDataUpdate");

					if (kinematicMachineMergeCommand != null)
					{
						// The catalog machine is created in the project object store, and only
						// once the merge command is known to exist.
						IKinematicMachine machineFromCatalog = catalogMachine.CreateKinematicMachine(this.atomsServices.ObjectStore);

						// The state check and the execution receive the same arguments in the same
						// order: the project machine first, then the catalog machine.
						if (kinematicMachineMergeCommand.Command.GetCommandState(null, new object[] { machine, machineFromCatalog }) == CommandStates.Enabled)
						{
							kinematicMachineMergeCommand.Command.Execute(null, new object[] { machine, machineFromCatalog });
						}
					}
				}
			}

			return true;
		}
	}
}
