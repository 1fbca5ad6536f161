/*
 * Builds ordered lists of option instructions for installing or removing options on a device
 * controller, and attaches errors for dependency, incompatibility, either/xor, circular-dependency
 * and downgrade violations. Installation runs from the public entry points through the
 * installation cores into CreateInstructions, which yields one instruction for the chosen option
 * plus one per dependent option. When auto-resolve is on, TryResolveDependencyErrors recursively
 * swaps in repository versions. Removal collects dependents through the compatibility analyzer and
 * yields delete instructions. A TargetOptionInformation object holds the working option set;
 * resolution mutates it in place, so later steps see the updated set. Results are sorted by
 * dependency level: parents first for installs, children first for removals.
 */
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces.EitherOptionDependency;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.Contracts.OptionPackage;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.IO;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;

namespace BelneVel.AtomsServices.OptionHandling
{
	/// <summary>
	/// Generates the instructions for installing and removing options, together with the errors
	/// about dependency and compatibility violations of these instructions.
	/// </summary>
	public class OptionInstructionGenerator : IOptionInstructionGenerator
	{
		/// <summary>
		/// Built in the constructor from the same three collaborators that this class holds, so
		/// both share them; it produces the concrete instructions and most of the error objects.
		/// </summary>
		private readonly OptionInstructionFactory optionInstructionFactory;
		private readonly IDependencyHierarchyWalker dependencyHierarchyWalker;
		private readonly IOptionCompatibilityAnalyzer optionCompatibilityAnalyzer;
		private readonly IOptionReinstallRecognizer optionReinstallRecognizer;

		/// <summary>
		/// Collaborators are stored without null checks, so a null one only surfaces when a method
		/// first uses it.
		/// </summary>
		public OptionInstructionGenerator(IDependencyHierarchyWalker dependencyHierarchyWalker,
			IOptionCompatibilityAnalyzer optionCompatibilityAnalyzer, IOptionReinstallRecognizer optionReinstallRecognizer)
		{
			this.dependencyHierarchyWalker = dependencyHierarchyWalker;
			this.optionCompatibilityAnalyzer = optionCompatibilityAnalyzer;
			this.optionReinstallRecognizer = optionReinstallRecognizer;
			this.optionInstructionFactory = new OptionInstructionFactory(optionCompatibilityAnalyzer, dependencyHierarchyWalker, optionReinstallRecognizer);
		}

		/// <summary>
		/// Single-option install into the project. It passes an empty selected-options collection
		/// to the core, so either-dependency checks that count selected options find none. The
		/// result is sorted parents first.
		/// </summary>
		public IEnumerable<OptionInstruction> GenerateInstructionsForAddToProject(IOptionDescription selectedOption,
			IEnumerable<IOptionDescription> existingOptions, IEnumerable<IOptionDescription> repositoryOptions,
			IObjectStore projectObjectStore, IDeviceController deviceController,
			OptionInstructionGeneratorSettings settings)
		{
			if (selectedOption == null)
			{
				throw new ArgumentNullException("selectedOption");
			}

			if (repositoryOptions == null)
			{
				throw new ArgumentNullException("existingOptions");
			}

			if (settings == null)
			{
				throw new ArgumentNullException("settings");
			}

			// ToList gives a fresh working list, so the Add and Remove calls made while resolving
			// dependencies do not change the caller's sequence. The controller's FirmwareVersion
			// string is parsed by the Version constructor, which throws on a malformed string.
			var targetOptionInformation = new TargetOptionInformation(existingOptions.ToList(),
				new Version(deviceController.FirmwareVersion));

			return OrderByProcessOrder(
				GenerateInstructionsForInstallationCore(new ReadOnlyCollection<IOptionDescription>(new IOptionDescription[0]), selectedOption, targetOptionInformation,
					repositoryOptions.ToList(), projectObjectStore, deviceController, settings), OrderingMode.ParentsFirstChildrenLast,
				deviceController);
		}

		/// <summary>
		/// Multi-option install. The core it calls already sorts the combined result, so no further
		/// ordering happens here.
		/// </summary>
		public IEnumerable<OptionInstruction> GenerateInstructionsForInstallation(IList<IOptionDescription> selectedOptions,
			[NotNull] IEnumerable<IOptionDescription> existingOptions,
			IObjectStore projectObjectStore, IDeviceController deviceController,
			OptionInstructionGeneratorSettings settings)
		{
			if (selectedOptions == null)
			{
				throw new ArgumentNullException("selectedOptions");
			}

			if (existingOptions == null)
			{
				throw new ArgumentNullException("existingOptions");
			}

			// The caller's list is snapshotted, so later changes to it cannot affect the loop over
			// selected options.
			var readOnlySelectedOptions = new ReadOnlyCollection<IOptionDescription>(selectedOptions.ToList());
			return GenerateInstructionsForInstallationCore(readOnlySelectedOptions, existingOptions, projectObjectStore, deviceController,
				new Version(deviceController.FirmwareVersion), settings);
		}

		/// <summary>
		/// Removal is sorted children first, so dependent options come before the options they
		/// depend on.
		/// </summary>
		public IEnumerable<OptionInstruction> GenerateInstructionsToRemoveFromProject(IOptionDescription selectedOption,
			IDeviceController deviceController, bool resolveRemoveDependentOptions)
		{
			return OrderByProcessOrder(
				GenerateInstructionsForUninstallationCore(new[] { selectedOption }, deviceController, resolveRemoveDependentOptions),
				OrderingMode.ChildrenFirstParentsLast, deviceController);
		}

		/// <summary>
		/// Convenience overload that always resolves dependent options for removal by passing true.
		/// </summary>
		public IEnumerable<OptionInstruction> GenerateInstructionsForUninstallation(IOptionDescription selectedOption, IDeviceController deviceController)
		{
			return GenerateInstructionsForUninstallation(new[] { selectedOption }, deviceController, true);
		}

		public IEnumerable<OptionInstruction> GenerateInstructionsForUninstallation(IList<IOptionDescription> selectedOptions,
			IDeviceController deviceController, bool resolveRemoveDependentOptions)
		{
			return OrderByProcessOrder(
				GenerateInstructionsForUninstallationCore(selectedOptions, deviceController, resolveRemoveDependentOptions),
				OrderingMode.ChildrenFirstParentsLast, deviceController);
		}

		/// <summary>
		/// Builds the supported-versions text for an either-dependency error. For each alternative
		/// it appends its supported versions, rendered human-readably and joined by ", ".
		/// Alternatives are separated by the localized "or" text. An alternative with no supported
		/// version shows as its identifier plus the "any version" text. Example: A with two
		/// supported ranges and B with none gives "A-range1, A-range2 or B any-version".
		/// </summary>
		private static IncompatibleVersionsAdditionalInformationFormatter CreateEitherOptionDependenciesAdditionalInformationFormatter(IEnumerable<Dependency> optionDependencies)
		{
			var additionalInformation = new IncompatibleVersionsAdditionalInformationFormatter();
			var supportedVersionMessage = new StringBuilder();
			foreach (var deviceControllerOptionDependency in optionDependencies)
			{
				// The separator is written only once text already exists, so it goes between
				// alternatives and never in front of the first one.
				if (supportedVersionMessage.Length > 0)
				{
					supportedVersionMessage.Append(" {0} ".FormatInvariant(Resources.OrText));
				}

				var hasSupportedVersions = deviceControllerOptionDependency.Versions
					.Where(v => v.IsSupported)
					.ToList()
					.Any();
				if (!hasSupportedVersions)
				{
					supportedVersionMessage.Append("{0} {1}"
						.FormatInvariant(deviceControllerOptionDependency.Identifier, Resources.AnyVersionText));
					continue;
				}

				// Unsupported versions are filtered out again here, so the message lists only the
				// ranges marked IsSupported.
				var dependencyVersions = string.Join(", ", deviceControllerOptionDependency.Versions.Where(v => v.IsSupported).Select(dependencyVersion =>
					GetHumanReadableVersion(dependencyVersion, deviceControllerOptionDependency.Identifier)).ToArray());
				supportedVersionMessage.Append(dependencyVersions);
			}

			additionalInformation.SupportedVersionMessage = supportedVersionMessage.ToString();
			return additionalInformation;
		}

		/// <summary>
		/// Updates the instruction origin type of dependent, not deleting instructions to Origin.
		/// </summary>
		private static void UpdateInstructionOriginTypeToOrigin(IEnumerable<OptionInstruction> instructions)
		{
			foreach (var instruction in instructions)
			{
				// Origin instructions are left unchanged. Dependent non-delete instructions are
				// promoted to Origin. Any other combination, such as a dependent Delete, throws
				// ArgumentException, so this method must only see installation instructions.
				if (instruction.InstructionOriginType != InstructionOriginType.Origin)
				{
					if (instruction.InstructionOriginType == InstructionOriginType.Dependent &&
						instruction.InstructionOperationType != InstructionOperationType.Delete)
					{
						instruction.InstructionOriginType = InstructionOriginType.Origin;
					}
					else
					{
						throw new ArgumentException("The combination of InstructionOriginType {0} and InstructionOperationType {1} is not allowed"
							.FormatInvariant(instruction.InstructionOriginType.ToString(), instruction.InstructionOperationType.ToString()));
					}
				}
			}
		}

		/// <summary>
		/// Equality comes from PairOriginDependentOptionEqualityComparer. Distinct keeps the first
		/// occurrence of each pair in input order.
		/// </summary>
		private static List<PairOriginOptionDependentOption> GetDistinctDependentOptionsToAdd(IEnumerable<PairOriginOptionDependentOption> allDependentOptionsToAdd)
		{
			return allDependentOptionsToAdd.Distinct(new PairOriginDependentOptionEqualityComparer()).ToList();
		}

		/// <summary>
		/// The raw version string is parsed with NuGetVersionParser and then rendered together with
		/// the dependency's name for display.
		/// </summary>
		private static string GetHumanReadableVersion(DependencyVersion dependencyVersion, string dependencyName)
		{
			var version = NuGetVersionParser.Parse(dependencyVersion.Version);

			return version.ToHumanReadableString(dependencyName);
		}

		/// <summary>
		/// Materializes the sequence, which also runs any lazy iterator passed in. Each
		/// instruction's DependencyLevel is set relative to the other options in the same batch, so
		/// levels depend on what else is being processed. OrderBy is stable, so equal levels keep
		/// their incoming order.
		/// </summary>
		private static IEnumerable<OptionInstruction> OrderByProcessOrder(IEnumerable<OptionInstruction> instructions, OrderingMode orderingMode, IDeviceController deviceController)
		{
			var optionInstructions = instructions.ToList();
			var affectedOptions = optionInstructions.Select(i => i.Option).ToList();
			optionInstructions.ForEach(instruction =>
			{
				instruction.DependencyLevel = instruction.Option.GetDependencyLevel(affectedOptions, deviceController);
			});

			switch (orderingMode)
			{
				case OrderingMode.ParentsFirstChildrenLast:
					return optionInstructions.OrderBy(i => i.DependencyLevel);
				case OrderingMode.ChildrenFirstParentsLast:
					return optionInstructions.OrderByDescending(i => i.DependencyLevel);
				default:
					// Reached only if an OrderingMode value outside the two declared members is
					// passed.
					throw new InvalidEnumArgumentException("orderingMode", (int)orderingMode, typeof(OrderingMode));
			}
		}

		/// <summary>
		/// The option is located by the analyzer's identifier equality, not by reference or plain
		/// string comparison.
		/// </summary>
		private void RemoveOptionFromTargetInformation(TargetOptionInformation targetOptionInformation, string optionIdentifier)
		{
			var optionDescription = GetOptionFromExisting(optionIdentifier, targetOptionInformation.Options);
			targetOptionInformation.Options.Remove(optionDescription);
		}

		/// <summary>
		/// Returns the first option whose identifier the analyzer considers equal, or null when
		/// there is none.
		/// </summary>
		private IOptionDescription GetOptionFromExisting(string identifier, IEnumerable<IOptionDescription> existingOptions)
		{
			return existingOptions.FirstOrDefault(option => optionCompatibilityAnalyzer.AreIdentifierEqual(option.Identifier, identifier));
		}

		/// <summary>
		/// Chooses the operation for one option. The option is not yet in the target means
		/// Reinstall (if the recognizer says so) or Add. A Lower comparison, or any non-Identical
		/// result while restoring a backup, means Update. Equal goes to the downgrade factory
		/// methods. Any other result returns null. Callers skip null results.
		/// </summary>
		private OptionInstruction CreateInstruction(PairOriginOptionDependentOption pairOriginDependentOption,
			TargetOptionInformation targetOptionInformation, bool isDependentOption, IObjectStore projectObjectStore, IDeviceController deviceController, OptionInstructionGeneratorSettings settings)
		{
			var selectedOption = isDependentOption && pairOriginDependentOption.DependentOptionDescription != null ? pairOriginDependentOption.DependentOptionDescription : pairOriginDependentOption.OriginOptionDescription;//only handle options with same identifier

			// Matching is by identifier only, so a different version of the same option counts as
			// already existing.
			var optionDescriptionWhichAlreadyExitsForSelectedOption =
					targetOptionInformation.Options.FirstOrDefault(existingOptionDescription =>
						optionCompatibilityAnalyzer.AreIdentifierEqual(existingOptionDescription.Identifier, selectedOption.Identifier));

			if (null == optionDescriptionWhichAlreadyExitsForSelectedOption)
			{
				//Selected option not exists already or is another Option with same identifier
				var instructionOperationType = optionReinstallRecognizer.IsReinstallationOperation(selectedOption, projectObjectStore, deviceController)
					? InstructionOperationType.Reinstall
					: InstructionOperationType.Add;

				if (!isDependentOption)
				{
					return optionInstructionFactory.GetOriginAddOrReinstallOptionInstruction(selectedOption, instructionOperationType);
				}
				else
				{
					// For a dependent, the factory receives the whole pair, so it can refer to the
					// origin that pulled this option in.
					return optionInstructionFactory.GetDependentOptionsToAddInstruction(projectObjectStore, deviceController, pairOriginDependentOption);
				}
			}

			//Check is it a newer version or reinstall of same version
			var versionCompareResult = OptionCommandHelper.CompareProjectOptionVersionWithWorkVisualInstalledVersion(optionDescriptionWhichAlreadyExitsForSelectedOption, selectedOption);
			if(versionCompareResult == VersionCompareResult.Lower
				|| (settings.IsRestoreFromBackupManagerBackup && versionCompareResult != VersionCompareResult.Identical))
			{
				//restore is always not identical
				//Option already exists, must be updated
				if (!isDependentOption)
				{
					return optionInstructionFactory.GetOriginUpdateOptionInstruction(selectedOption, targetOptionInformation);
				}
				else
				{
					return optionInstructionFactory.GetDependentOptionToUpdateInstruction(selectedOption, targetOptionInformation);
				}
			}

			//Hmm it's no update - It can be an reinstall of same version or a downgrade
			if(versionCompareResult == VersionCompareResult.Equal)
			{
				if (!isDependentOption)
				{
					return optionInstructionFactory.GetOriginDowngradeOptionInstruction(selectedOption, targetOptionInformation);
				}
				return optionInstructionFactory.GetDependentDowngradedOptionInstruction(selectedOption, targetOptionInformation);
			}

			// No instruction is produced here. For an Identical result, the reinstall history
			// folder is deleted first as a side effect.
			CheckAndCleanHistoryFolder(versionCompareResult, optionDescriptionWhichAlreadyExitsForSelectedOption.Identifier);
			return null;
		}

		private void CheckAndCleanHistoryFolder(VersionCompareResult versionCompareResult, string optionName)
		{
			//reinstall - clear the history folder of current Installed Option
			if (versionCompareResult == VersionCompareResult.Identical)
			{
				// The path comes from the constant format with the option name in upper case.
				// DeleteFailSafe removes it recursively.
				DirectoryExtended.DeleteFailSafe(string.Format(OptionHandlingConstants.UserFilesHistoryPathForReinstall, optionName.ToUpperInvariant()), recursive: true);
			}
		}

		/// <summary>
		/// Lazy iterator that runs when OrderByProcessOrder calls ToList. Each selected option
		/// becomes a pair with a null origin. When resolving, dependents reported by the analyzer
		/// are appended. Every pair then gets a delete instruction plus errors for dependents still
		/// installed outside the delete list.
		/// </summary>
		private IEnumerable<OptionInstruction> GenerateInstructionsForUninstallationCore(IList<IOptionDescription> selectedOption, IDeviceController deviceController, bool resolveRemoveDependencies)
		{
			// Snapshot of the controller's options taken once, so every error check in this pass
			// sees the same installed set.
			var existingOptions = deviceController.Options.ToList();
			var selectedOptionsToDelete = new List<PairOriginOptionDependentOption>(selectedOption.Select(option => new PairOriginOptionDependentOption(null, option)));
			var controllerType = deviceController.GetControllerType();
			var firmwareVersion = deviceController.GetFirmwareVersion();
			var originDependentPairComparer = new PairOriginDependentOptionEqualityComparer();
			if(resolveRemoveDependencies)
			{
				foreach (var option in selectedOption)
				{
					var dependentPairsToRemove = optionCompatibilityAnalyzer.GetAllDependentOptionsToDelete(option, existingOptions, controllerType, firmwareVersion);
					foreach(var dependentPairToRemove in dependentPairsToRemove)
					{
						// The comparer-based Contains check stops a dependent shared by two
						// selected options from being deleted twice.
						if(!selectedOptionsToDelete.Contains(dependentPairToRemove, originDependentPairComparer))
						{
							selectedOptionsToDelete.Add(dependentPairToRemove);
						}
					}
				}
			}
			
			foreach (var pairOriginDependentOption in selectedOptionsToDelete)
			{
				var instructionForDependentOption = optionInstructionFactory.GetDeleteOptionInstruction(pairOriginDependentOption);
				// The whole delete list is passed in, so options already scheduled for deletion
				// are not reported as still installed.
				instructionForDependentOption.Errors.AddRange(optionInstructionFactory.GetDependentStillInstalledDeleteOptionErrors(
					pairOriginDependentOption.DependentOptionDescription, existingOptions, selectedOptionsToDelete, controllerType, firmwareVersion));
				yield return instructionForDependentOption;
			}
		}

		/// <summary>
		/// Generates the instructions for installation core.
		/// </summary>
		/// <param name="selectedOptions">The selected options.</param>
		/// <param name="existingOptions">The existing options.</param>
		/// <param name="projectObjectStore">The _objectStore.</param>
		/// <param name="deviceController"></param>
		/// <returns></returns>
		/// <exception cref="System.ArgumentNullException">selectedOptions</exception>
		private IEnumerable<OptionInstruction> GenerateInstructionsForInstallationCore(ReadOnlyCollection<IOptionDescription> selectedOptions, IEnumerable<IOptionDescription> existingOptions,
			IObjectStore projectObjectStore, IDeviceController deviceController, Version firmwareVersion, OptionInstructionGeneratorSettings settings)
		{
			if (selectedOptions == null)
			{
				throw new ArgumentNullException("selectedOptions");
			}

			// Collects the instructions of every selected option. Action messages are merged into
			// it instead of being appended blindly.
			var instructions = new List<OptionInstruction>();
			var targetExistingOptions = existingOptions.ToList();
			foreach (var selectedOption in selectedOptions)
			{
				// selectedOptions is also passed as the repository list, so dependent options are
				// looked up only among the selection itself.
				var optionInstructions = GenerateInstructionsForInstallation(selectedOptions, selectedOption, targetExistingOptions, selectedOptions, firmwareVersion, projectObjectStore, deviceController, settings).ToList();

				//Zugriff auf targetExistingOptions bevor diese im nächsten Schritt erweitert wird ist hier intentionell.
				//Einwirkung auf die Ausführungsreihenfolge soll so sein.

				//Set instruction action message to 'Install' otherwise it would be 'Install dependent option'.
				UpdateInstructionOriginTypeToOrigin(optionInstructions);

				//Add action messages if not already inside the instruction. 
				instructions.AddActionMessagesIfNotContainsOptionIdentifier(optionInstructions);

				// Adding the option after it is processed means later selections treat earlier
				// ones as existing. Example: selecting A then B, where B needs A, lets B's check
				// find A in the target set.
				targetExistingOptions.Add(selectedOption);
			}

			// The merged result is sorted parents first.
			return OrderByProcessOrder(instructions, OrderingMode.ParentsFirstChildrenLast, deviceController);
		}

		/// <summary>
		/// Lazy iterator. It first yields the instruction for selectedOption, unless
		/// CreateInstruction returns null, and then one instruction per distinct dependent option.
		/// Each instruction gets incompatibility, either, cycle and xor errors. When called from
		/// TryResolveDependencyErrors, isDependentOption is true.
		/// </summary>
		private IEnumerable<OptionInstruction> CreateInstructions(ReadOnlyCollection<IOptionDescription> selectedOptions, [NotNull] IOptionDescription selectedOption,
			TargetOptionInformation targetOptionInformation, IList<IOptionDescription> repositoryOptions,
			OptionInstructionGeneratorSettings settings, bool isDependentOption, IObjectStore projectObjectStore, IDeviceController deviceController)
		{
			// These values feed the analyzer queries. AddErrors uses
			// targetOptionInformation.FirmwareVersion instead for the controller-compatibility
			// check.
			var controllerType = deviceController.GetControllerType();
			var firmwareVersion = deviceController.GetFirmwareVersion();

			var allNeededDependentOptions = optionCompatibilityAnalyzer.GetAllDependentOptionsToAdd(selectedOption,
				targetOptionInformation.Options, repositoryOptions, controllerType, firmwareVersion).ToList();

			List<PairOriginOptionDependentOption> dependentOptionsToAdd = GetDistinctDependentOptionsToAdd(allNeededDependentOptions);

			// The pair has a null dependent, so CreateInstruction falls back to selectedOption
			// even when isDependentOption is true.
			var instruction = CreateInstruction(new PairOriginOptionDependentOption(selectedOption, null), targetOptionInformation, isDependentOption, projectObjectStore, deviceController, settings);

			// A null instruction skips the errors for the selected option, but its dependent
			// options are still processed below.
			if (instruction != null)
			{
				AddErrors(instruction, dependentOptionsToAdd, targetOptionInformation, repositoryOptions, settings, controllerType, firmwareVersion);
				AddEitherOptionDependenciesErrors(selectedOptions, selectedOption, repositoryOptions, deviceController, instruction, dependentOptionsToAdd);
				// The search space is the options to be added plus the target options, and the
				// result is used only to detect dependency cycles.
				var dependentOptionOfSelectedOption = GetDependentOptionsForOption(instruction.Option, dependentOptionsToAdd.Select(x => x.DependentOptionDescription).Union(targetOptionInformation.Options).ToList());
				CheckCircularDependencies(instruction, dependentOptionOfSelectedOption);

				//Remove installed option from deviceControllerOptions when Updating. Otherwise Xor violation will be added.
				List<IOptionDescription> deviceControllerOptions = targetOptionInformation.Options.ToList();
				// Only Update drops the installed copy. For Downgrade and the other operations the
				// existing option stays in the list passed to the xor check.
				if (instruction.InstructionOperationType == InstructionOperationType.Update)
				{
					IOptionDescription optionToRemove = deviceControllerOptions.FirstOrDefault(option => optionCompatibilityAnalyzer.AreIdentifierEqual(option.Identifier, instruction.OptionIdentifier));
					if (optionToRemove != null)
					{
						deviceControllerOptions.Remove(optionToRemove);
					}
				}

				// The xor check runs after the installed copy has been removed for an Update, so
				// the option is not reported as conflicting with its own older version.
				AddXorEitherOptionDependenciesErrors(selectedOption, deviceControllerOptions, instruction);
				yield return instruction;
			}

			// Each dependent pair is created with isDependentOption true, so CreateInstruction
			// uses the pair's dependent option.
			foreach (var dependentOption in dependentOptionsToAdd)
			{
				OptionInstruction dependentInstruction = CreateInstruction(dependentOption, targetOptionInformation, true, projectObjectStore, deviceController, settings);
				if (dependentInstruction != null)
				{
					// For dependents, the cycle search looks in the repository options rather than
					// the target options used for the origin instruction.
					var dependentOptionOfDependentOption = GetDependentOptionsForOption(dependentInstruction.Option,
						dependentOptionsToAdd.Select(x => x.DependentOptionDescription).Union(repositoryOptions).ToList());
					AddErrors(dependentInstruction, dependentOptionsToAdd, targetOptionInformation, repositoryOptions, settings, controllerType, firmwareVersion);
					// The either-dependency check still uses the groups of selectedOption, but its
					// errors are attached to the dependent's instruction.
					AddEitherOptionDependenciesErrors(selectedOptions, selectedOption, repositoryOptions, deviceController, dependentInstruction, dependentOptionsToAdd);
					CheckCircularDependencies(dependentInstruction, dependentOptionOfDependentOption);

					//Remove installed option from deviceControllerOptions when Updating. Otherwise Xor violation will be added.
					List<IOptionDescription> deviceControllerOptions = targetOptionInformation.Options.ToList();
					if (dependentInstruction.InstructionOperationType == InstructionOperationType.Update)
					{
						IOptionDescription optionToRemove = deviceControllerOptions.FirstOrDefault(option => optionCompatibilityAnalyzer.AreIdentifierEqual(option.Identifier, dependentInstruction.OptionIdentifier));
						if (optionToRemove != null)
						{
							deviceControllerOptions.Remove(optionToRemove);
						}
					}

					AddXorEitherOptionDependenciesErrors(selectedOption, deviceControllerOptions, dependentInstruction);
					yield return dependentInstruction;
				}
			}
		}

		/// <summary>
		/// Returns the transitive dependencies of optionDescription found in the candidate list.
		/// Direct matches need equal identifiers and a version range that DependencyEquals accepts.
		/// Found items are removed from a local copy, and the search recurses on each of them. The
		/// candidate list shrinks at every level, so the recursion ends. Example: A needs B, B
		/// needs C, candidates [B, C] gives {B, C}.
		/// </summary>
		private IEnumerable<IOptionDescription> GetDependentOptionsForOption([NotNull] IOptionDescription optionDescription, [NotNull] List<IOptionDescription> dependentOptionsToAdd)
		{
			if (optionDescription == null)
			{
				throw new ArgumentNullException(nameof(optionDescription));
			}

			if (dependentOptionsToAdd == null)
			{
				throw new ArgumentNullException(nameof(dependentOptionsToAdd));
			}

			// Shortcut that also ends the recursion when no candidates are left.
			if (dependentOptionsToAdd.Count == 0)
			{
				return Enumerable.Empty<IOptionDescription>();
			}

			// Working on a copy keeps the caller's list unchanged by RemoveAll.
			var localCopy = new List<IOptionDescription>(dependentOptionsToAdd);
			var result = new List<IOptionDescription>();
			foreach (var dependentOption in localCopy)
			{
				if (optionDescription.AllDependencies.Any(dependency => dependentOption.Identifier == dependency.Identifier && DependencyEquals(dependentOption, dependency)))
				{
					result.Add(dependentOption);
				}
			}

			// Contains uses the default equality of the option objects.
			localCopy.RemoveAll(x => result.Contains(x));
			var otherDependentOptions = result.SelectMany(x => GetDependentOptionsForOption(x, localCopy));
			// Grouping by identifier, with case-sensitive string equality, keeps the first option
			// per identifier, which removes duplicates that reach here through several branches.
			return result.Union(otherDependentOptions).GroupBy(x => new { x.Identifier })
				.Select(x => x.First());
		}

		/// <summary>
		/// True when the identifiers are equal and any declared range, supported or not, contains
		/// option.Version or, failing that, MinVersion. A dependency with no versions accepts any
		/// version.
		/// </summary>
		private static bool DependencyEquals(IOptionDescription option, IDependencyDescription dependency)
		{
			bool identifierIsEquals = option.Identifier == dependency.Identifier;

			bool dependencyIsSupported;
			if (dependency.Versions.Count == 0)
			{
				dependencyIsSupported = true;
			}
			else
			{
				dependencyIsSupported = dependency.Versions.Select(version => CreateTuple(version.Version))
					.Any(version => CheckIfDependencyIsInRange(version, option.Version ?? option.MinVersion));
			}

			bool dependencyIsEquals = identifierIsEquals && dependencyIsSupported;
			return dependencyIsEquals;
		}

		private void AddXorEitherOptionDependenciesErrors(IOptionDescription selectedOption, IEnumerable<IOptionDescription> deviceControllerOptions, OptionInstruction instruction)
		{
			var deviceControllerOptionsList = deviceControllerOptions.ToList();
			// List.Contains uses default equality. If the selected option object is already on the
			// controller, no xor error is raised.
			if (deviceControllerOptionsList.Contains(selectedOption))
			{
				return;
			}

			// For every installed option and every either-group it declares, the selected option
			// conflicts when it satisfies one alternative while some installed option also
			// satisfies one. Example: X needs A or B, A is installed, B is selected: the error
			// names B, X and 'A'.
			foreach (IOptionDescription deviceControllerOption in deviceControllerOptionsList)
			{
				foreach (EitherOptionDependency eitherOptionDependency in dependencyHierarchyWalker.GetEitherOptionDependencies(deviceControllerOption))
				{
					var deviceControllerOptionDependencies = eitherOptionDependency.Dependencies;

					bool selectedOptionContainsOnlyOneOfDependencyEitherOptions = deviceControllerOptionDependencies.Any(dependency => IsSupported(dependency, selectedOption));
					bool deviceControllerOptionsContainsOnlyOneOfDependencyEitherOptions = deviceControllerOptionsList.Any(option =>
						deviceControllerOptionDependencies.Any(dependency => IsSupported(dependency, option)));

					if (deviceControllerOptionsContainsOnlyOneOfDependencyEitherOptions && selectedOptionContainsOnlyOneOfDependencyEitherOptions)
					{
						var additionalInformation = CreateEitherOptionDependenciesAdditionalInformationFormatter(deviceControllerOptionDependencies);

						// The selected option's own identifier is left out, so the message lists
						// only the other alternatives.
						var identifier = string.Join("' " + Resources.OrText + " '",
							deviceControllerOptionDependencies.Where(x => !optionCompatibilityAnalyzer.AreIdentifierEqual(x.Identifier, selectedOption.Identifier)).Select(x => x.Identifier).ToArray());


						instruction.Errors.Add(new OptionError(
							new ErrorOptionMessageFormatter(
								Resources.XorAfterwardParentInstallationError,
								new[] { selectedOption.Identifier, deviceControllerOption.Identifier, identifier }),
							additionalInformation,
							OptionErrorType.XorAfterwardParentDependencyInstallationViolation,
							selectedOption));
					}
				}
			}
		}

		/// <summary>
		/// Checks each either-group of the selected option. Exactly one installed match is
		/// accepted. Otherwise, unless a dependency error already names one of the alternatives, it
		/// counts the selected matches. More than one installed or selected match is an xor
		/// violation. With no installed match by identifier, the repository must offer exactly one
		/// candidate, or a missing-option error is added.
		/// </summary>
		private void AddEitherOptionDependenciesErrors(IReadOnlyCollection<IOptionDescription> selectedOptions, IOptionDescription selectedOption, IList<IOptionDescription> repositoryOptions,
			IDeviceController deviceController, OptionInstruction instruction, ICollection<PairOriginOptionDependentOption> dependentOptionsToAdd)
		{
			foreach (var deviceControllerOptionDependency in dependencyHierarchyWalker.GetEitherOptionDependencies(selectedOption))
			{
				var optionDependencies = deviceControllerOptionDependency.Dependencies;

				int deviceConstrollerOptionsCount = deviceController.Options.Count(optionDescription =>
						optionDependencies.Any(otherDependency => IsSupported(otherDependency, optionDescription)));

				// 0 means nothing installed satisfies the group, and 2 or more means it is
				// ambiguous. Both go on to the checks below.
				if (deviceConstrollerOptionsCount != 1) // if is (1) OK else e.g. 0 or 2 can not work with it ->then check selectedOptions
				{
					if (
						!instruction.Errors.WhereOnlyDependencyErrors().Any(
							error => optionDependencies.Any(dep => optionCompatibilityAnalyzer.AreIdentifierEqual(dep.Identifier, error.Option.Identifier))))
					{
						var selectedOptionsCount = selectedOptions.Count(optionDescription => optionDependencies.Any(otherDependency =>
																							 IsSupported(otherDependency, optionDescription)));

						var additionalInformation = CreateEitherOptionDependenciesAdditionalInformationFormatter(optionDependencies);

						var identifier = string.Join("' " + Resources.OrText + " '", optionDependencies.Select(x => x.Identifier).ToArray());

						if (deviceConstrollerOptionsCount > 1 || selectedOptionsCount > 1)
						{
							instruction.Errors.Add(new OptionError(new ErrorOptionMessageFormatter(
								Resources.XorOptionInstallationError,
								new[] { selectedOption.Identifier, selectedOption.Identifier, identifier }),
									additionalInformation, OptionErrorType.XorOptionDependencyViolation, selectedOption));
						}
						else
						{
							// This check compares identifiers only and ignores versions. An
							// installed option with the right identifier but an unsupported
							// version stops the missing-option error here.
							var containsAnyDependencyInDeviceControllerOptions =
								optionDependencies.FirstOrDefault(dep => deviceController.Options.Any(option =>
									optionCompatibilityAnalyzer.AreIdentifierEqual(option.Identifier, dep.Identifier))) != null;

							if (!containsAnyDependencyInDeviceControllerOptions)
							{
								// The first and last qualifying repository entries are the same
								// object only when exactly one entry qualifies. Example:
								// alternatives A or B, repository holds A and B, which gives
								// different objects, so the error is added. With only A in the
								// repository, no error.
								var optionDependencyInRepository =
									repositoryOptions.FirstOrDefault(x => optionDependencies.FirstOrDefault(y => IsSupported(y, x)) != null);
								var optionDependencyInRepository2 =
									repositoryOptions.LastOrDefault(x => optionDependencies.LastOrDefault(y => IsSupported(y, x)) != null);

								if (optionDependencyInRepository == null || optionDependencyInRepository != optionDependencyInRepository2)
								{
									instruction.Errors.Add(new OptionError(new ErrorOptionMessageFormatter(
										Resources.XorOptionInstallation,
										new[] { selectedOption.Identifier, identifier }), additionalInformation,
										OptionErrorType.EitherDependentOptionMissing, selectedOption));
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Incompatibility errors are deduplicated by message text. Not-available and controller
		/// errors are appended as they come. A Downgrade always gets a not-allowed error, worded by
		/// origin type. Operation types other than the four listed throw.
		/// </summary>
		private void AddErrors(OptionInstruction instruction, IEnumerable<PairOriginOptionDependentOption> dependentOptionsToAdd,
			TargetOptionInformation targetOptionInformation, IList<IOptionDescription> repositoryOptions, OptionInstructionGeneratorSettings settings,
			ControllerType controllerType, Version firmwareVersion)
		{
			var optionDescription = instruction.Option;
			var dependentOptions = dependentOptionsToAdd.Select(dependentOption => dependentOption.DependentOptionDescription).ToList();
			{
				var verifyExplicitIncompatibleDependencies = settings.VerifyExplicitIncompatibleDependencies;
				// The inner braces only scope verifyExplicitIncompatibleDependencies. The factory
				// result is materialized before the loop adds to Errors.
				foreach (var incompatibleOptionErrorDetail in optionInstructionFactory.GetIncompatibleOptionErrors(optionDescription, dependentOptions, targetOptionInformation.Options,
							repositoryOptions, verifyExplicitIncompatibleDependencies, controllerType, firmwareVersion).ToList())
				{
					//dont added the same error again
					if (instruction.Errors.Any(x => x.MessageFormatter.Message.Equals(incompatibleOptionErrorDetail.MessageFormatter.Message)))
					{
						continue;
					}

					instruction.Errors.Add(incompatibleOptionErrorDetail);
				}
			}

			// Called with an empty dependent list and a fixed true flag, unlike the
			// incompatibility query above.
			foreach (var notAvailableOptionError in optionInstructionFactory.GetNotAvailableOptionErrors(optionDescription, new List<IOptionDescription>(), targetOptionInformation.Options,
							repositoryOptions, true, controllerType, firmwareVersion))
			{
				instruction.Errors.Add(notAvailableOptionError);
			}

			// Uses the target's firmware version rather than the one read from the controller.
			foreach (var incompatibleControllerError in optionInstructionFactory.GetIncompatibleControllerError(optionDescription, new List<IOptionDescription>(),
				controllerType, targetOptionInformation.FirmwareVersion))
			{
				instruction.Errors.Add(incompatibleControllerError);
			}

			switch (instruction.InstructionOperationType)
			{
				case InstructionOperationType.Add:
				case InstructionOperationType.Reinstall:
				case InstructionOperationType.Update:
					break;
				case InstructionOperationType.Downgrade:
					instruction.Errors.Add(instruction.InstructionOriginType == InstructionOriginType.Origin
					? optionInstructionFactory.GetOriginDowngradeNotAllowedError(instruction.Option, instruction.ExistingUpdateOption)
					: optionInstructionFactory.GetDependentDowngradeNotAllowedError(instruction.Option, instruction.ExistingUpdateOption));
					break;
				default:
					throw new ArgumentException("The combination of InstructionOriginType {0} and InstructionOperationType {1} is not allowed"
						.FormatInvariant(instruction.InstructionOriginType.ToString(), instruction.InstructionOperationType.ToString()));
			}
		}

		/// <summary>
		/// Reports a cycle when any option in the transitive dependent set depends back on the
		/// instruction's option with a supported range containing it. Example: A 1.5 needs B, and B
		/// needs A in [1.0;2.0], which adds a cyclic error to A.
		/// </summary>
		private static void CheckCircularDependencies(OptionInstruction instruction, IEnumerable<IOptionDescription> dependentOptionsToAdd)
		{
			foreach (IOptionDescription dependentOption in dependentOptionsToAdd)
			{
				bool isCircularDependency =
				 dependentOption.AllDependencies.Any(x => x.Identifier == instruction.Option.Identifier &&
				 IsDependencySupported(instruction.Option, x));

				if (isCircularDependency)
				{
					instruction.Errors.Add(new OptionError(new ErrorOptionMessageFormatter(Resources.CyclicDependencyFoundIn + " " + instruction.Option.Identifier),
						new ErrorOptionMessageFormatter("{0} " + Resources.HasACircularDependencyWith + " {1}",
						(instruction.Option.Identifier ?? ""), (dependentOption.Identifier ?? "")),
						OptionErrorType.DependentOptionCausesCyclicReferences, instruction.Option));
				}
			}
		}

		/// <summary>
		/// Same range test as DependencyEquals, except it ignores the identifier and considers only
		/// versions marked IsSupported. Versions that are present but all unsupported give false.
		/// </summary>
		private static bool IsDependencySupported(IOptionDescription option, IDependencyDescription dependentOption)
		{
			if (dependentOption.Versions.Count == 0)
			{
				return true;
			}

			return dependentOption.Versions
				.Where(x => x.IsSupported)
				.Select(dependencyVersion => CreateTuple(dependencyVersion.Version))
				.Any(version => CheckIfDependencyIsInRange(version, option.Version ?? option.MinVersion));
		}

		/// <summary>
		/// Helper to parse the dependency and extract the version rage from it.
		/// </summary>
		/// <param name="version">The version of the dependency</param>
		/// <returns>Item1 is the start version</returns>
		/// <returns>Item2 if start is inclusive</returns>
		/// <returns>Item3 is the end version</returns>
		/// <returns>Item4 if end is inclusive</returns>
		private static Tuple<Version, bool, Version, bool> CreateTuple(string version)
		{
			// Expects a bracketed range such as "[1.0;2.0)", which gives start 1.0 inclusive and
			// end 2.0 exclusive. The first and last characters are stripped whatever bracket they
			// are.
			string[] split = version.Split(';');

			if (split.Length != 2)
			{
				// Any other shape gives a range whose start equals its end with both ends
				// exclusive, which no version can satisfy.
				return new Tuple<Version, bool, Version, bool>(new Version().NormalizeVersion(), false, new Version().NormalizeVersion(), false);
			}

			bool beginningInclusive = split[0].StartsWith("[");
			bool endInclusive = split[1].EndsWith("]");
			string startVersionRaw = split[0].Remove(0, 1);
			string endVersionRaw = split[1].Remove(split[1].Length - 1, 1);

			// The Version constructor throws if the text between the brackets is not a valid
			// version.
			return new Tuple<Version, bool, Version, bool>(new Version(startVersionRaw).NormalizeVersion(), beginningInclusive, new Version(endVersionRaw).NormalizeVersion(), endInclusive);
		}

		private static bool IfBeginningInclusive(Tuple<Version, bool, Version, bool> range)
		{
			// Start included, end excluded: a half-open [start;end) range.
			return range.Item2 && !range.Item4;
		}

		private static bool IfBothEndsInclusive(Tuple<Version, bool, Version, bool> range)
		{
			return range.Item2 && range.Item4;
		}

		/// <summary>
		/// Start excluded, end included: an (start;end] range.
		/// </summary>
		private static bool IfEndInclusive(Tuple<Version, bool, Version, bool> range)
		{
			return !range.Item2 && range.Item4;
		}

		/// <summary>
		/// Versions are normalized before comparison, so ranges built by CreateTuple compare on the
		/// same footing. A null version is treated as 1.0. Example: with "[1.0;2.0)", 1.5 is in
		/// range and 2.0 is not.
		/// </summary>
		private static bool CheckIfDependencyIsInRange(Tuple<Version, bool, Version, bool> range, Version version)
		{
			version = (version?.NormalizeVersion()) ?? new Version(1, 0).NormalizeVersion();

			if (IfBothEndsInclusive(range))
			{
				return version >= range.Item1 && version <= range.Item3;
			}

			if (IfBeginningInclusive(range))
			{
				return version >= range.Item1 && version < range.Item3;
			}

			if (IfEndInclusive(range))
			{
				return version > range.Item1 && version <= range.Item3;
			}

			//none is inclusive
			return version > range.Item1 && version < range.Item3;
		}

		/// <summary>
		/// Wraps the given list in a TargetOptionInformation without copying it here. ToList forces
		/// the lazy pipeline, so errors and side effects happen before returning.
		/// </summary>
		private IEnumerable<OptionInstruction> GenerateInstructionsForInstallation(ReadOnlyCollection<IOptionDescription> selectedOptions,
			[NotNull] IOptionDescription selectedOption,
			[NotNull] IList<IOptionDescription> existingOptions, [NotNull] IList<IOptionDescription> repositoryOptions,
			[NotNull] Version firmwareVersion, IObjectStore projectObjectStore, IDeviceController deviceController, OptionInstructionGeneratorSettings settings)
		{
			if (selectedOption == null)
			{
				throw new ArgumentNullException("selectedOption");
			}

			if (firmwareVersion == null)
			{
				throw new ArgumentNullException("firmwareVersion");
			}

			if (existingOptions == null)
			{
				throw new ArgumentNullException("existingOptions");
			}

			var targetOptionInformation = new TargetOptionInformation(existingOptions, firmwareVersion);

			return GenerateInstructionsForInstallationCore(selectedOptions, selectedOption, targetOptionInformation, repositoryOptions, projectObjectStore, deviceController, settings).ToList();
		}

		/// <summary>
		/// Builds instructions and, when auto-resolve is on and dependency errors exist, tries to
		/// resolve them. If resolution leaves no errors, the instructions are rebuilt against the
		/// now-mutated target set. That rebuilt list is returned only if it still has errors;
		/// otherwise the resolved list is returned. When resolution itself leaves errors, its list
		/// is returned.
		/// </summary>
		private IEnumerable<OptionInstruction> GenerateInstructionsForInstallationCore(ReadOnlyCollection<IOptionDescription> selectedOptions, IOptionDescription selectedOption,
			TargetOptionInformation targetOptionInformation, IList<IOptionDescription> repositoryOptions, IObjectStore projectObjectStore, IDeviceController deviceController, OptionInstructionGeneratorSettings settings)
		{
			//Don't activate async because UI needs synchronous result
			var instructions = CreateInstructions(selectedOptions, selectedOption, targetOptionInformation, repositoryOptions, settings, false, projectObjectStore, deviceController).ToList();

			// Returning early keeps the first result and leaves the target set unchanged.
			if (!settings.AutoResolveDependencyErrors)
			{
				return instructions;
			}

			if (!instructions.Any(instruction => instruction.HasErrors))
			{
				return instructions;
			}

			// Only dependency errors can be resolved here, so other error types return the first
			// result.
			if (!instructions.SelectMany(instruction => instruction.Errors.WhereOnlyDependencyErrors()).Any())
			{
				return instructions;
			}

			var recalculatedInstructions =
				TryResolveDependencyErrors(selectedOptions, instructions,
					new List<OptionInstruction>(), targetOptionInformation, repositoryOptions, projectObjectStore, deviceController, settings).ToList();

			if (!recalculatedInstructions.Any(instruction => instruction.HasErrors))
			{
				// TryResolveDependencyErrors has changed targetOptionInformation, so this rebuild
				// sees the replaced and added options.
				instructions = CreateInstructions(selectedOptions, selectedOption, targetOptionInformation, repositoryOptions, settings, false, projectObjectStore, deviceController).ToList();
				if (instructions.Any(instruction => instruction.HasErrors))
				{
					return instructions;
				}
			}

			return recalculatedInstructions;
		}

		/// <summary>
		/// Checks identifier equality plus the analyzer's version test against MinVersion. Unlike
		/// the tuple-based checks, it never looks at the option's Version.
		/// </summary>
		private bool IsSupported(Dependency otherDependency, IOptionDescription optionDescription)
		{
			return optionCompatibilityAnalyzer.AreIdentifierEqual(otherDependency.Identifier, optionDescription.Identifier) &&
						optionCompatibilityAnalyzer.IsDependencyVersionValid(optionDescription.MinVersion, otherDependency);
		}

		private IEnumerable<OptionInstruction> TryResolveDependencyErrors(
			ReadOnlyCollection<IOptionDescription> selectedOptions, IEnumerable<OptionInstruction> lastCheckedInstructions,
			IList<OptionInstruction> allCollectedInstructions,
			TargetOptionInformation targetOptionInformation, IList<IOptionDescription> repositoryOptions, IObjectStore projectObjectStore, IDeviceController deviceController, OptionInstructionGeneratorSettings settings)
		{
			// Materialized once, so the loops below and the recursive calls see the same
			// instruction objects.
			lastCheckedInstructions = lastCheckedInstructions.ToList();
			// first add all as new one to targetOptionInformation
			foreach (OptionInstruction instruction in lastCheckedInstructions)
			{
				// Updates and downgrades swap the existing entry for the new option. Error-free
				// adds are appended. Later lookups therefore see the planned state.
				if (instruction.InstructionOperationType == InstructionOperationType.Update ||
					instruction.InstructionOperationType == InstructionOperationType.Downgrade)
				{
					RemoveOptionFromTargetInformation(targetOptionInformation, instruction.OptionIdentifier);
					targetOptionInformation.Options.Add(instruction.Option);
				}
				if (instruction.InstructionOperationType == InstructionOperationType.Add && !instruction.HasErrors)
				{
					targetOptionInformation.Options.Add(instruction.Option);
				}
			}

			//Add action messages if not already inside the instruction. 
			allCollectedInstructions.AddActionMessagesIfNotContainsOptionIdentifier(lastCheckedInstructions);

			// loop all and resolve dependency violations
			foreach (OptionInstruction instructionWithDependencyErrors in
									lastCheckedInstructions.Where(instruction => instruction.Errors.WhereOnlyDependencyErrors().Count() != 0))
			{
				// A copy is iterated because matching errors are removed from the same Errors list
				// inside the loop.
				foreach (var dependencyError in instructionWithDependencyErrors.Errors.WhereOnlyDependencyErrors().ToList())
				{
					// The option causing the error is looked up in the target set. It may be
					// missing after earlier replacements.
					IOptionDescription optionCausesError = GetOptionFromExisting(dependencyError.Option.Identifier, targetOptionInformation.Options);
					// Get the option wich causes the violation
					if (optionCausesError == null) // Already deleted?
					{
						continue;
					}

					// Is this option available in repository?
					if (optionCompatibilityAnalyzer.IsOptionAvailableInRepository(optionCausesError.Identifier, repositoryOptions))
					{
						// Single requires exactly one repository entry with this identifier and
						// throws on zero or several matches.
						IOptionDescription newIOptionDescription = repositoryOptions.Single(
							repositoryOption => optionCompatibilityAnalyzer.AreIdentifierEqual(repositoryOption.Identifier, optionCausesError.Identifier));

						// A replacement is tried only when the repository's MinVersion differs, so
						// an identical repository entry does not trigger endless recursion on the
						// same option.
						if (newIOptionDescription.MinVersion.NormalizeVersion() != optionCausesError.MinVersion.NormalizeVersion())
						{
							// The repository version is planned as a dependent, and the recursion
							// updates the target set and the collected instructions.
							var instructions =
								CreateInstructions(selectedOptions, newIOptionDescription, targetOptionInformation, repositoryOptions, settings, true, projectObjectStore, deviceController).ToList();

							//do recursive loop to resolve problemes
							TryResolveDependencyErrors(selectedOptions, instructions,
								allCollectedInstructions, targetOptionInformation, repositoryOptions, projectObjectStore, deviceController, settings);

							// The original error is dropped only if the replacement's instructions
							// carry no error of the same type for that option.
							if (
								!instructions.SelectMany(instruction => instruction.Errors).Any(
									error =>
										optionCompatibilityAnalyzer.AreIdentifierEqual(error.Option.Identifier, optionCausesError.Identifier) &&
										error.OptionErrorType == dependencyError.OptionErrorType))
							{
								instructionWithDependencyErrors.Errors.Remove(dependencyError);
							}
						}
					}
				}
			}

			// The same accumulator object is passed down every recursion, so the recursive calls'
			// return values can be ignored above.
			return allCollectedInstructions;
		}

		/// <summary>
		/// Selects the sort direction in OrderByProcessOrder: ascending dependency level for
		/// installs, descending for removals.
		/// </summary>
		private enum OrderingMode
		{
			ParentsFirstChildrenLast = 0,
			ChildrenFirstParentsLast = 1,
		}
	}
}
