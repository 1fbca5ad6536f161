/*
 * Assembles the ordered build steps for a code generation run and computes the progress step count
 * from their weights. CreateBuildSteps makes one BuildContext and hands that same instance to
 * every step, so data a step stores there is seen by the steps after it. Services are resolved
 * lazily from the supplied IServiceProvider and cached. StepCount triggers step creation on first
 * read, and ReturnedSameWeight later compares a step's weight against the one recorded at
 * creation.
 */
using System;
using System.Collections.Generic;

using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Interfaces.CodeGeneration;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.CodeGeneration.Contracts;
using BelneVel.CodeGeneration.PlugIn;
using BelneVel.CoreUtil.Logging;

using Syritia.Components;

namespace BelneVel.CodeGeneration
{
	public class BuildStepFactory
	{
		private readonly IBaseQueries baseQueries;
		private readonly bool suppressPackages;
		private readonly IList<IBuildStep> steps;
		private ISyritiaConfigurationService syritiaConfigurationService;
		private IAtomsServices atomsServices;
		private IFileModelWrapperProvider fileModelWrapperProvider;
		private int stepCount;
		private bool stepsCreated;

		/// <summary>
		/// Weight each step reported when the steps were created, keyed by step instance.
		/// </summary>
		private readonly Dictionary<IBuildStep, int> weightCheck = new Dictionary<IBuildStep, int>();

		public BuildStepFactory(IServiceProvider serviceProvider, ExtensionManager extensionManager, IBaseQueries baseQueries,
			IOutputWindow logger, IReadOnlyList<IDeviceController> controllers, bool suppressPackageBuilding)
		{
			this.baseQueries = baseQueries;
			Controllers = controllers;
			suppressPackages = suppressPackageBuilding;
			steps = new List<IBuildStep>();

			ServiceProvider = serviceProvider;
			ExtensionManager = extensionManager;
			Logger = logger;
		}

		public IAtomsServices AtomsServices
		{
			// A missing service leaves the field null, so the lookup is repeated on every access
			// until it succeeds; the same holds for the other lazy service properties.
			get { return atomsServices ?? (atomsServices = ServiceProvider.GetService(typeof (IAtomsServices)) as IAtomsServices); }
		}

		public ISyritiaConfigurationService ConfigurationService
		{
			get
			{
				return syritiaConfigurationService ?? (syritiaConfigurationService = ServiceProvider.GetService(typeof (ISyritiaConfigurationService)) as ISyritiaConfigurationService);
			}
		}

		public IReadOnlyList<IDeviceController> Controllers { get; private set; }

		public ExtensionManager ExtensionManager { get; private set; }

		public IFileModelWrapperProvider FileModelWrapperProvider
		{
			get { return fileModelWrapperProvider ?? (fileModelWrapperProvider = ServiceProvider.GetService(typeof (IFileModelWrapperProvider)) as IFileModelWrapperProvider); }
		}

		public IOutputWindow Logger { get; private set; }

		public IServiceProvider ServiceProvider { get; private set; }

		public int StepCount
		{
			get
			{
				// Creation happens here only if CreateBuildSteps has not already run.
				if (!stepsCreated)
				{
					CreateBuildSteps();
				}

				return stepCount;
			}
		}

		public IEnumerable<IBuildStep> Steps
		{
			get { return steps; }
		}

		public ICell TheCell
		{
			get { return AtomsServices.TheCell; }
		}

		public void CreateBuildSteps()
		{
			var configuration = ConfigurationService.ReadConfiguration("BelneVel.CodeGeneration") as CodeGenerationConfiguration;
			var context = new BuildContext();

			steps.Add(new CreateHashedResultsStep(Controllers, configuration) { Context = context });
			steps.Add(new ClearFileModelStep(ServiceProvider) { Context = context });
			// Out-of-date controllers get no activation, code generator or post-processor step,
			// but they stay in Controllers, which the hashing, lazy target and packaging steps
			// still receive.
			foreach (IDeviceController controller in Controllers)
			{
				if (controller.IsOutOfDate)
				{
					continue;
				}

				// When the base queries suppress activation, no controller is activated, yet code
				// generation and post-processing steps are still added.
				if (!baseQueries.SuppressedControllerActivation)
				{
					steps.Add(new ActivateControllerStep(ServiceProvider, controller) { Context = context });
				}

				steps.Add(new ControllerCodeGeneratorsStep(ServiceProvider, ExtensionManager, controller, baseQueries)
				{
					Context = context,
					Logger = Logger
				});

				steps.Add(new PostProcessorsStep(ServiceProvider, ExtensionManager, baseQueries, controller)
				{
					Context = context,
					Logger = Logger
				});
			}

			// Cell-wide generators come after all per-controller steps, and the file model is
			// persisted only after them.
			steps.Add(new RunCellCodeGeneratorsStep(ServiceProvider, ExtensionManager, baseQueries) { Context = context });
			steps.Add(new PersistFileModelStep(FileModelWrapperProvider) { Context = context });
			steps.Add(new BuildLazyTargets(Controllers, ServiceProvider, ExtensionManager, baseQueries) { Context = context, Logger = Logger });
			steps.Add(new PatchingStep(ServiceProvider) { Context = context });
			steps.Add(new AuthorizationStep() { Context = context });
			steps.Add(new InvalidDirectoryNameCheckStep(ServiceProvider) { Context = context });

			if (!suppressPackages)
			{
				steps.Add(new PackagingStep(Controllers, AtomsServices, AtomsServices.ObjectStore) { Context = context });
			}

			steps.Add(new FinishingStep(ServiceProvider) { Context = context });

			// Example: twelve steps where two report a weight of 3 and the rest 0 give 6 + 12 =
			// 18.
			int totalWeight = 0;
			foreach (IBuildStep step in Steps)
			{
				int weight = step.PrecentualWeight;
				totalWeight += weight;
				weightCheck.Add(step, weight);
			}

			// The number of steps is the sum of the weights of the steps plus one additional step for each step (the steps need some time as well)
			stepCount = totalWeight + steps.Count;
			stepsCreated = true;
		}

		public bool ReturnedSameWeight(IBuildStep step, int precentualWeight)
		{
			// Gives false for a step this factory did not create, and also when the step's weight
			// property now returns a different value than at creation, as one based on an
			// extension count can.
			return weightCheck.ContainsKey(step) && weightCheck[step] == precentualWeight;
		}
	}
}
