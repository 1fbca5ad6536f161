/*
 * Turns option add, update, downgrade, reinstall and delete decisions into display-ready
 * OptionInstruction objects and OptionError objects, each built from localized resource strings
 * and option identifiers with their versions. Compatibility questions go to the injected analyzer,
 * controller dependencies come from the hierarchy walker, and the reinstall recognizer picks
 * between add and reinstall. Options are matched by identifier, mostly case-insensitively with the
 * invariant culture. The error-producing public methods are lazy iterators, so their analyzer
 * calls run only when the caller enumerates the result. Most labels show each version normalized
 * and printed with three components.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.ObjectStore;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.Contracts.OptionPackage;
using static BelneVel.CoreUtil.ExtensionMethods.StringExtensions;
using static BelneVel.CoreUtil.ExtensionMethods.VersionExtensions;

namespace BelneVel.AtomsServices.OptionHandling
{
	/// <summary>
	/// Holds no mutable state: the three collaborators are set once in the constructor, and every
	/// method builds new objects from its arguments.
	/// </summary>
	internal class OptionInstructionFactory
	{
		/// <summary>
		/// Answers the compatibility questions: dependents to delete, controller and firmware
		/// validity, incompatible versions, repository availability and missing identifiers.
		/// </summary>
		private readonly IOptionCompatibilityAnalyzer optionCompatibilityAnalyzer;

		/// <summary>
		/// Gives the dependency list of an option for a controller type and firmware version; the
		/// controller-type and firmware error builders read it.
		/// </summary>
		private readonly IDependencyHierarchyWalker dependencyHierarchyWalker;
		
		/// <summary>
		/// Decides whether a dependent option to add counts as a reinstall, based on the object
		/// store and device controller.
		/// </summary>
		private readonly IOptionReinstallRecognizer optionReinstallRecognizer;

		/// <summary>
		/// Stores the collaborators as given; each one is used only by the methods that need it.
		/// </summary>
		internal OptionInstructionFactory(IOptionCompatibilityAnalyzer optionCompatibilityAnalyzer,
		                                  IDependencyHierarchyWalker dependencyHierarchyWalker,
		                                  IOptionReinstallRecognizer optionReinstallRecognizer)
		{
			this.optionCompatibilityAnalyzer = optionCompatibilityAnalyzer;
			this.dependencyHierarchyWalker = dependencyHierarchyWalker;
			this.optionReinstallRecognizer = optionReinstallRecognizer;
		}

		/// <summary>
		/// Builds the instruction for a dependent option that would go to a lower version than the
		/// target already has. It returns null when the target information has no option with the
		/// same identifier.
		/// </summary>
		public OptionInstruction GetDependentDowngradedOptionInstruction(IOptionDescription selectedOption, TargetOptionInformation targetOptionInformation)
		{
			// Looks up the option already present in the target by identifier, ignoring case; if
			// there are duplicates, the first match is used.
			var selectedOptionDescription = targetOptionInformation.Options
			                                                       .FirstOrDefault(existingOptionDescription => existingOptionDescription.Identifier.Equals(selectedOption.Identifier, StringComparison.InvariantCultureIgnoreCase));

			if (selectedOptionDescription == null)
			{
				return null;
			}

			// Renders the version change from the target's version to the selected one; for
			// example, identifier "X" with normalized versions 2.1.0 and 2.0.0 gives "'X' (V2.1.0)
			// -> (V2.0.0)".
			var description = "'{0}' (V{1}) -> (V{2})".FormatInvariant(selectedOption.Identifier,
			                                                           selectedOptionDescription.MinVersion.NormalizeVersion().ToString(3),
			                                                           selectedOption.MinVersion.NormalizeVersion().ToString(3));

			// Unlike the origin downgrade, a dependent downgrade carries a tooltip saying that
			// downgrading is not supported.
			var tooltip = Resources.AddOptionDescriptionDialogDowngradeVersionNotSupportedTooltip;

			var optionInstruction = new OptionInstruction(description,
			                                              tooltip,
			                                              selectedOption,
			                                              InstructionOriginType.Dependent,
			                                              InstructionOperationType.Downgrade,
			                                              selectedOptionDescription);

			GetDependentDowngradeNotAllowedError(selectedOption, selectedOptionDescription);

			return optionInstruction;
		}

		/// <summary>
		/// Builds the error for a dependent downgrade: the message names the option and its current
		/// and requested versions, and the error is attached to the selected option.
		/// </summary>
		public OptionError GetDependentDowngradeNotAllowedError(IOptionDescription selectedOption, IOptionDescription currentOption)
		{
			var errorMessageFormatter = new ErrorOptionMessageFormatter(Resources.AddOptionDescriptionDialogDowngradeVersionNotSupported,
			                                                            selectedOption.Identifier,
			                                                            currentOption.MinVersion.NormalizeVersion().ToString(3),
			                                                            selectedOption.MinVersion.NormalizeVersion().ToString(3));

			// This formatter carries only the resource text, with no placeholders filled in.
			var additionalInformationMessageFormatter = new ErrorOptionMessageFormatter(Resources.AddOptionDescriptionDialogDowngradeVersionNotSupportedTooltip);

			return new OptionError(errorMessageFormatter, additionalInformationMessageFormatter, OptionErrorType.DependentDowngradeIsNotAllowed, selectedOption);
		}

		/// <summary>
		/// Same lookup and version label as the dependent downgrade, but marked as Origin with an
		/// empty tooltip; it returns null when the target has no option with this identifier.
		/// </summary>
		public OptionInstruction GetOriginDowngradeOptionInstruction(IOptionDescription selectedOption, TargetOptionInformation targetOptionInformation)
		{
			var selectedOptionDescription = targetOptionInformation.Options
			                                                       .FirstOrDefault(existingOptionDescription => existingOptionDescription.Identifier.Equals(selectedOption.Identifier, StringComparison.InvariantCultureIgnoreCase));

			if (selectedOptionDescription == null)
			{
				return null;
			}

			// The target's existing description is passed as the last argument, so the instruction
			// keeps both the new and the current option.
			return new OptionInstruction("'{0}' (V{1}) -> (V{2})".FormatInvariant(selectedOption.Identifier,
			                                                                      selectedOptionDescription.MinVersion.NormalizeVersion().ToString(3), 
			                                                                      selectedOption.MinVersion.NormalizeVersion().ToString(3)),
			                             string.Empty,
			                             selectedOption,
			                             InstructionOriginType.Origin,
			                             InstructionOperationType.Downgrade,
			                             selectedOptionDescription);
		}

		/// <summary>
		/// Origin counterpart of the dependent downgrade error. It uses its own message and tooltip
		/// resources and the OriginDowngradeIsNotAllowed error type.
		/// </summary>
		public OptionError GetOriginDowngradeNotAllowedError(IOptionDescription selectedOption, IOptionDescription currentOption)
		{
			var errorMessageFormatter = new ErrorOptionMessageFormatter(Resources.AddOptionDescriptionDialogDowngradeOriginVersionNotSupported,
			                                                            selectedOption.Identifier,
			                                                            currentOption.MinVersion.NormalizeVersion().ToString(3),
			                                                            selectedOption.MinVersion.NormalizeVersion().ToString(3));

			var additionalInformationMessageFormatter = new ErrorOptionMessageFormatter(Resources.AddOptionDescriptionDialogDowngradeOriginVersionNotSupportedTooltip);

			return new OptionError(errorMessageFormatter, additionalInformationMessageFormatter, OptionErrorType.OriginDowngradeIsNotAllowed, selectedOption);
		}

		/// <summary>
		/// Returns null when the target has no option with the selected identifier; otherwise it
		/// returns the update instruction marked Dependent.
		/// </summary>
		public OptionInstruction GetDependentOptionToUpdateInstruction(IOptionDescription selectedOption, TargetOptionInformation targetOptionInformation)
		{
			OptionInstruction optionInstruction;

			return !TryCreateUpdateOptionInstruction(selectedOption, InstructionOriginType.Dependent, targetOptionInformation, out optionInstruction) ? null : optionInstruction;
		}

		/// <summary>
		/// Builds an origin instruction for a user-selected add or reinstall; no current option is
		/// attached, so the last argument is null.
		/// </summary>
		public OptionInstruction GetOriginAddOrReinstallOptionInstruction(IOptionDescription selectedOption, InstructionOperationType instructionOperationType)
		{
			var label = string.Empty;

			// Only Add and Reinstall pick a resource label; any other operation type keeps the
			// initial label.
			switch (instructionOperationType)
			{
				case InstructionOperationType.Add:
					label = Resources.AddOptionDescriptionDialogOriginAddedOption;
					break;

				case InstructionOperationType.Reinstall:
					label = Resources.ReinstallOptionDescriptionDialogOriginReinstalledOption;
					break;
			}

			// With no MinVersion the label is just the identifier, which avoids normalizing a null
			// version; otherwise the chosen resource is formatted with the identifier and the
			// three-component version.
			return new OptionInstruction(selectedOption.MinVersion != null ? label.FormatInvariant(selectedOption.Identifier, selectedOption.MinVersion.NormalizeVersion().ToString(3)) : selectedOption.Identifier,
			                             string.Empty,
			                             selectedOption,
			                             InstructionOriginType.Origin,
			                             instructionOperationType,
			                             null);
		}

		/// <summary>
		/// Origin counterpart of the dependent update. It returns null when the option is not
		/// already in the target.
		/// </summary>
		public OptionInstruction GetOriginUpdateOptionInstruction(IOptionDescription selectedOption, TargetOptionInformation targetOptionInformation)
		{
			OptionInstruction optionInstruction;

			return !TryCreateUpdateOptionInstruction(selectedOption, InstructionOriginType.Origin, targetOptionInformation, out optionInstruction) ? null : optionInstruction;
		}

		/// <summary>
		/// Builds the instruction for a dependent option that must come along with an origin
		/// option. The label names the missing dependent, and the tooltip names the origin that
		/// needs it, with both versions.
		/// </summary>
		public OptionInstruction GetDependentOptionsToAddInstruction(IObjectStore objectStore, IDeviceController deviceController, PairOriginOptionDependentOption dependentOptionToAdd)
		{
			var label = Resources.AddOptionDescriptionDialogOptionMissingLabel.FormatInvariant(dependentOptionToAdd.DependentOptionDescription.Identifier,
			                                                                                   dependentOptionToAdd.DependentOptionDescription.MinVersion.NormalizeVersion().ToString(3));

			var tooltip = Resources.AddOptionDescriptionDialogOptionNeededLabel.FormatInvariant(dependentOptionToAdd.OriginOptionDescription.Identifier,
			                                                                                    dependentOptionToAdd.OriginOptionDescription.MinVersion.NormalizeVersion().ToString(3),
			                                                                                    dependentOptionToAdd.DependentOptionDescription.Identifier,
			                                                                                    dependentOptionToAdd.DependentOptionDescription.MinVersion.NormalizeVersion().ToString(3));

			// The operation type is Reinstall when the recognizer finds the dependent is a
			// reinstall on this device; in every other case it is Add.
			var instructionOperationType = optionReinstallRecognizer.IsReinstallationOperation(dependentOptionToAdd.DependentOptionDescription, objectStore, deviceController) ? InstructionOperationType.Reinstall : InstructionOperationType.Add;

			return new OptionInstruction(label, tooltip, dependentOptionToAdd.DependentOptionDescription, InstructionOriginType.Dependent, instructionOperationType, null);
		}

		/// <summary>
		/// Builds a delete instruction from an origin/dependent pair, in which the dependent is the
		/// option being removed.
		/// </summary>
		public OptionInstruction GetDeleteOptionInstruction(PairOriginOptionDependentOption dependentOptionToDelete)
		{
			var selectedOption = dependentOptionToDelete.DependentOptionDescription;
			var originOption = dependentOptionToDelete.OriginOptionDescription;

			// A pair with no origin means the user picked this option directly, so the instruction
			// is an Origin delete with a plain label and no tooltip.
			if (originOption == null)
			{
				var label = Resources.DeleteOptionDescriptionDialogRemove.FormatInvariant(selectedOption.Identifier,
				                                                                          selectedOption.MinVersion.NormalizeVersion().ToString(3));

				return new OptionInstruction(label, string.Empty, selectedOption, InstructionOriginType.Origin, InstructionOperationType.Delete, null);
			}

			// When an origin is present, the removal follows from deleting that origin; the
			// instruction is marked Dependent and its tooltip names both options and their
			// versions as the reason.
			var automaticLabel = Resources.DeleteOptionDescriptionDialogRemoveAutomatically.FormatInvariant(selectedOption.Identifier,
			                                                                                                 selectedOption.MinVersion.NormalizeVersion().ToString(3));

			var tooltip = Resources.DeleteOptionDescriptionDialogRemoveReason.FormatInvariant(dependentOptionToDelete.DependentOptionDescription.Identifier,
			                                                                                   dependentOptionToDelete.DependentOptionDescription.MinVersion.NormalizeVersion().ToString(3),
			                                                                                   originOption.Identifier,
			                                                                                   originOption.MinVersion.NormalizeVersion().ToString(3));

			return new OptionInstruction(automaticLabel, tooltip, selectedOption, InstructionOriginType.Dependent, InstructionOperationType.Delete, null);
		}

		/// <summary>
		/// Lazily yields one error for each dependent option that the analyzer says must go with
		/// optionToDelete but that is absent from the selected deletions. Each error is attached to
		/// optionToDelete, not to the dependent.
		/// </summary>
		public IEnumerable<OptionError> GetDependentStillInstalledDeleteOptionErrors(IOptionDescription optionToDelete, IList<IOptionDescription> existingOptions, IList<PairOriginOptionDependentOption> selectedOptionsToDelete, ControllerType controllerType, Version firmwareVersion)
		{
			var dependentOptionEqualityComparer = new PairOriginDependentOptionEqualityComparer();

			// The analyzer is called only when enumeration starts, and its pairs are checked one
			// at a time.
			foreach (var dependentOption in optionCompatibilityAnalyzer.GetAllDependentOptionsToDelete(optionToDelete, existingOptions, controllerType, firmwareVersion))
			{
				// Membership uses the pair comparer, not reference equality, so an equal pair
				// built elsewhere still counts as already selected.
				if (!selectedOptionsToDelete.Contains(dependentOption, dependentOptionEqualityComparer))
				{
					var errorMessageFormatter = new ErrorOptionMessageFormatter(Resources.DeleteOptionDescriptionDependentOptionStillInstalled,
					                                                                     optionToDelete.Identifier,
					                                                                     optionToDelete.MinVersion.NormalizeVersion().ToString(3),
					                                                                     dependentOption.DependentOptionDescription.Identifier,
					                                                                     dependentOption.DependentOptionDescription.MinVersion.NormalizeVersion().ToString(3));

					var additionalInformationMessageFormatter = new ErrorOptionMessageFormatter();

					yield return new OptionError(errorMessageFormatter,
					                             additionalInformationMessageFormatter,
					                             OptionErrorType.DependentOptionStillInstalled,
					                             optionToDelete);
				}
			}
		}

		/// <summary>
		/// Checks the dependents and the selected option against the controller type and firmware.
		/// One option can yield two errors, one for controller type and one for firmware version.
		/// </summary>
		public IEnumerable<OptionError> GetIncompatibleControllerError(IOptionDescription selectedOption, IEnumerable<IOptionDescription> dependentOptionsToAdd, ControllerType controllerType, Version firmwareVersion)
		{
			// Copying into a new list lets the selected option be appended without changing the
			// caller's collection; the selected option is checked last.
			var allOptions = dependentOptionsToAdd.ToList();
			                                      
			allOptions.Add(selectedOption);

			foreach (var option in allOptions)
			{
				if (!this.optionCompatibilityAnalyzer.IsControllerTypeValid(option, controllerType, firmwareVersion))
				{
					yield return BuildIncompatibleControllerTypeError(option, controllerType, firmwareVersion);
				}

				// This check runs even when the controller-type check has already failed for the
				// same option.
				if (!this.optionCompatibilityAnalyzer.KrcDependencyVersionIsValid(option, controllerType, firmwareVersion))
				{
					yield return BuildIncompatibleKrcVersionError(option, controllerType, firmwareVersion);
				}	
			}			
		}

		/// <summary>
		/// Lazily reports incompatibilities among the selected option, its dependents and the
		/// existing options, then makes a second pass over the existing options not yet reported.
		/// </summary>
		public IEnumerable<OptionError> GetIncompatibleOptionErrors(IOptionDescription selectedOption,
		                                                            ICollection<IOptionDescription> dependentOptionsToAdd,
		                                                            ICollection<IOptionDescription> existingOptions,
		                                                            IList<IOptionDescription> repositoryOptions,
		                                                            bool verifyExplicitIncompatibleDependencies,
		                                                            ControllerType controllerType,
		                                                            Version firmwareVersion)
		{
			// Covers the selected option and every dependent to add, each checked against the same
			// dependents and existing options.
			var incompatibleOptions = GetAllOptionIncompatibleVersions(selectedOption, dependentOptionsToAdd, existingOptions, verifyExplicitIncompatibleDependencies, controllerType, firmwareVersion);

			// Working copy of the existing options; targets already reported are removed from it
			// so the second pass does not report them again.
			var optionsToCheck = new List<IOptionDescription>(existingOptions);

			foreach (var optionVersion in incompatibleOptions)
			{
				// First branch: the incompatibility belongs to the selected option itself.
				if (optionVersion.OptionIdentifier.Equals(selectedOption.Identifier, StringComparison.InvariantCultureIgnoreCase))
				{
					// Removes every existing option whose identifier matches the target, ignoring
					// case.
					optionsToCheck.RemoveAll(o => o.Identifier.Equals(optionVersion.TargetOption.Identifier, StringComparison.InvariantCultureIgnoreCase));

					var error = GetIncompatibleOptionErrors(optionVersion, selectedOption, existingOptions);

					if (error != null)
					{
						yield return error;
					}
				}
				else if (!this.optionCompatibilityAnalyzer.IsOptionAvailableInRepository(optionVersion.OptionIdentifier, repositoryOptions))
				{
					// Second branch: the option is not in the repository, so it must be an
					// existing option. The == test is ordinal and case-sensitive, and Single
					// throws unless exactly one existing option matches. This branch does not
					// prune optionsToCheck.
					var optionDescription = existingOptions.Single(o => o.Identifier == optionVersion.OptionIdentifier);

					var error = GetIncompatibleOptionErrors(optionVersion, optionDescription, existingOptions);

					if (error != null)
					{
						yield return error;
					}
				}
				else
				{
					// Third branch: the option is in the repository. Single throws unless exactly
					// one repository option has this identifier, ignoring case.
					var repoOption = repositoryOptions.Single(repositoryOption => repositoryOption.Identifier.Equals(optionVersion.OptionIdentifier, StringComparison.InvariantCultureIgnoreCase));

					// The description used for the error is taken from the dependents plus the
					// selected and repository options; Single again needs exactly one candidate
					// with this identifier.
					var dependentOption = dependentOptionsToAdd.Union(new[] {selectedOption, repoOption})
															   .Single(candidateOption => candidateOption.Identifier.Equals(optionVersion.OptionIdentifier, StringComparison.InvariantCultureIgnoreCase));

					// As in the first branch, the target is removed so the second pass skips it.
					optionsToCheck.RemoveAll(o => o.Identifier.Equals(optionVersion.TargetOption.Identifier, StringComparison.InvariantCultureIgnoreCase));

					var error = GetIncompatibleOptionErrors(optionVersion, dependentOption, existingOptions);

					if (error != null)
					{
						yield return error;
					}
				}
			}

			// Second pass: only existing options not reported above are checked as incompatible
			// dependents of the selected option.
			var incompatibleVersions = optionCompatibilityAnalyzer.GetIncompatibleDependentOptions(selectedOption, optionsToCheck, verifyExplicitIncompatibleDependencies, controllerType, firmwareVersion);

			foreach (var incompatibleVersion in incompatibleVersions)
			{
				var incompatibleError = GetDependentOptionIsIncompatibleErrors(incompatibleVersion, selectedOption);

				if (incompatibleError != null)
				{
					yield return incompatibleError;
				}
			}
		}

		/// <summary>
		/// Lazily yields one CatalogIsMissing error for each identifier the analyzer reports as
		/// unavailable. Every error is attached to the selected option.
		/// </summary>
		public IEnumerable<OptionError> GetNotAvailableOptionErrors(IOptionDescription selectedOption, IEnumerable<IOptionDescription> dependentOptionsToAdd, IEnumerable<IOptionDescription> existingOptions, IList<IOptionDescription> repositoryOptions, bool checkAffectedDependencies, ControllerType controllerType, Version firmwareVersion)
		{
			var notAvailableOptionIdentifiers = optionCompatibilityAnalyzer.GetNotAvailableOptionIdentifiers(selectedOption, dependentOptionsToAdd, existingOptions.ToList(), repositoryOptions, checkAffectedDependencies, controllerType, firmwareVersion);

			// Distinct uses default string equality, so identifiers that differ only in case each
			// produce an error.
			foreach (var option in notAvailableOptionIdentifiers.Distinct())
			{
				yield return GetNotAvailableOptionError(selectedOption, option);
			}
		}

		/// <summary>
		/// The message names only the missing identifier, and the additional-information formatter
		/// is built without a message.
		/// </summary>
		private static OptionError GetNotAvailableOptionError(IOptionDescription selectedOption, string notAvailableOptionIdentifier)
		{
			var errorMessageFormatter = new ErrorOptionMessageFormatter(Resources.AddOptionDescriptionDialogOptionNotInstalledLabel,
			                                                            notAvailableOptionIdentifier);

			var additionalInformationMessageFormatter = new ErrorOptionMessageFormatter();

			return new OptionError(errorMessageFormatter, additionalInformationMessageFormatter, OptionErrorType.CatalogIsMissing, selectedOption);
		}

		/// <summary>
		/// Parses the raw dependency version string and renders it together with the dependency's
		/// name for display.
		/// </summary>
		private static string GetHumanReadableVersion(DependencyVersion dependencyVersion, string dependencyName)
		{
			return NuGetVersionParser.Parse(dependencyVersion.Version).ToHumanReadableString(dependencyName);
		}

		/// <summary>
		/// Splits the dependency's versions by IsSupported and fills the formatter's supported and
		/// not-supported messages as comma-separated lists.
		/// </summary>
		private static void AddSupportedAndNotSupportedVersions(IncompatibleVersionsAdditionalInformationFormatter additionalInformationMessageFormatter, Dependency dependency)
		{
			// Both lists are materialized, so the version sequence is read twice, once for each
			// filter.
			var supportedDependencyVersions = dependency.Versions.Where(v => v.IsSupported).ToList();
			var notSupportedDependencyVersions = dependency.Versions.Where(v => !v.IsSupported).ToList();

			// A message is set only when its list is non-empty; for example, two supported
			// versions a and b give SupportedVersions formatted with "a, b", and the not-supported
			// message is left as it was.
			if (supportedDependencyVersions.Any())
			{
				additionalInformationMessageFormatter.SupportedVersionMessage = Resources.SupportedVersions.FormatInvariant(string.Join(", ", supportedDependencyVersions.Select(dependencyVersion => GetHumanReadableVersion(dependencyVersion, dependency.Identifier)).ToArray()));
			}

			if (notSupportedDependencyVersions.Any())
			{
				additionalInformationMessageFormatter.NotSupportedVersionMessage = Resources.NotSupportedVersions.FormatInvariant(string.Join(", ", notSupportedDependencyVersions.Select(dependencyVersion => GetHumanReadableVersion(dependencyVersion, dependency.Identifier)).ToArray()));
			}
		}

		/// <summary>
		/// Builds the error for an existing option found incompatible with the selected one. The
		/// message names the target option and version and the selected option, and the tooltip
		/// also lists the versions from the incompatible dependency.
		/// </summary>
		private static OptionError GetDependentOptionIsIncompatibleErrors(OptionIncompatibleVersion incompatibleOption, IOptionDescription option)
		{
			var errorMessageFormatter = new ErrorOptionMessageFormatter(Resources.AddOptionDescriptionDialogIncompatibleDescriptionLabel,
			                                                            incompatibleOption.TargetOption.Identifier,
			                                                            incompatibleOption.TargetOption.MinVersion.NormalizeVersion().ToString(3),
			                                                            option.Identifier);

			var additionalInformationMessageFormatter = new IncompatibleVersionsAdditionalInformationFormatter(Resources.AddOptionDescriptionDialogIncompatibleAdditionalInformation,
			                                                                                                   incompatibleOption.TargetOption.Identifier,
			                                                                                                   incompatibleOption.TargetOption.MinVersion.NormalizeVersion().ToString(3),
			                                                                                                   option.Identifier,
			                                                                                                   option.MinVersion.NormalizeVersion().ToString(3));

			AddSupportedAndNotSupportedVersions(additionalInformationMessageFormatter, incompatibleOption.Dependency);

			// The error is attached to the incompatible target option, not to the selected option
			// passed in.
			return new OptionError(errorMessageFormatter, additionalInformationMessageFormatter, OptionErrorType.DependentOptionIsIncompatible, incompatibleOption.TargetOption);
		}

		/// <summary>
		/// Builds an error from one incompatibility record. The wording and the option the error is
		/// attached to depend on the incompatibility type, and null is returned when an explicit
		/// incompatibility has no matching existing option.
		/// </summary>
		private static OptionError GetIncompatibleOptionErrors(OptionIncompatibleVersion incompatibleOption, IOptionDescription option, IEnumerable<IOptionDescription> existingOptions)
		{
			var additionalInformationMessageFormatter = new IncompatibleVersionsAdditionalInformationFormatter(Resources.ExplicitIncompatibleOptions,
			                                                                                                   incompatibleOption.TargetOption.Identifier,
			                                                                                                   incompatibleOption.OptionIdentifier);

			AddSupportedAndNotSupportedVersions(additionalInformationMessageFormatter, incompatibleOption.Dependency);

			ErrorOptionMessageFormatter errorMessageFormatter;

			var incompatibilityLabel = Resources.AddOptionDescriptionDialogIncompatibleDescriptionLabel;

			// Either explicit type uses the explicit label, which also carries the option's
			// version (four values); other types use the general label with three values.
			if (incompatibleOption.IncompatibilityType == IncompatibilityType.ExistingOptionIsExplicitIncompatibleWithToBeAddedOption || incompatibleOption.IncompatibilityType == IncompatibilityType.ToBeAddedOptionIsExplicitIncompatibleWithExistingOption)
			{
				incompatibilityLabel = Resources.AddOptionDescriptionDialogOptionExplicitIncompatible;

				errorMessageFormatter = new ErrorOptionMessageFormatter(incompatibilityLabel,
				                                                        incompatibleOption.TargetOption.Identifier,
				                                                        incompatibleOption.TargetOption.MinVersion.NormalizeVersion().ToString(3),
				                                                        option.Identifier,
				                                                        option.MinVersion.NormalizeVersion().ToString(3));
			}
			else
			{
				errorMessageFormatter = new ErrorOptionMessageFormatter(incompatibilityLabel,
				                                                        incompatibleOption.TargetOption.Identifier,
				                                                        incompatibleOption.TargetOption.MinVersion.NormalizeVersion().ToString(3),
				                                                        option.Identifier);
			}

			// A to-be-added explicit conflict is attached to the option itself; an existing
			// explicit conflict is attached to the existing option named by the target.
			switch (incompatibleOption.IncompatibilityType)
			{
				case IncompatibilityType.ToBeAddedOptionIsExplicitIncompatibleWithExistingOption:
				{
					return new OptionError(errorMessageFormatter, additionalInformationMessageFormatter, OptionErrorType.OptionIsExplicitIncompatible, option);
				}

				case IncompatibilityType.ExistingOptionIsExplicitIncompatibleWithToBeAddedOption:
				{
					// Ordinal, case-sensitive lookup. SingleOrDefault throws if more than one
					// existing option shares the identifier and gives null if none does.
					var optionDescription = existingOptions.SingleOrDefault(o => o.Identifier == incompatibleOption.TargetOption.Identifier);

					if (optionDescription != null)
					{
						return new OptionError(errorMessageFormatter, additionalInformationMessageFormatter, OptionErrorType.OptionIsExplicitIncompatible, optionDescription);
					}

					return null;
				}
			}

			// Any incompatibility type that is not explicit falls through to a general
			// OptionIsIncompatible error attached to the option.
			return new OptionError(errorMessageFormatter, additionalInformationMessageFormatter, OptionErrorType.OptionIsIncompatible, option);
		}

		/// <summary>
		/// Shared by the origin and dependent update getters. It sets updateInstruction to null and
		/// returns false when the target has no option with the selected identifier; otherwise it
		/// builds the instruction and returns true.
		/// </summary>
		private static bool TryCreateUpdateOptionInstruction(IOptionDescription selectedOption, InstructionOriginType instructionOriginType, TargetOptionInformation targetOptionInformation, out OptionInstruction updateInstruction)
		{
			// Case-insensitive lookup of the current option; the first match is used if there are
			// duplicates.
			var selectedOptionDescription = targetOptionInformation.Options.FirstOrDefault(existingOptionDescription => existingOptionDescription.Identifier.Equals(selectedOption.Identifier, StringComparison.InvariantCultureIgnoreCase));

			updateInstruction = null;

			if (selectedOptionDescription == null)
			{
				return false;
			}

			var description = "'{0}' (V{1}) -> (V{2})";

			if (instructionOriginType == InstructionOriginType.Dependent)
			{
				description = Resources.AutomaticUpdateOptionInstruction;
			}

			// Uses the LastOfflineVersion property as the current version when the target option
			// has it, and falls back to MinVersion otherwise.
			var versionString = selectedOptionDescription.ContainsProperty("LastOfflineVersion")
				                    ? selectedOptionDescription.GetPropertyValue<Version>("LastOfflineVersion")
				                    : selectedOptionDescription.MinVersion;

			var label = description.FormatInvariant(selectedOption.Identifier,
			                                        versionString.NormalizeVersion().ToString(3),
			                                        selectedOption.MinVersion.NormalizeVersion().ToString(3));

			// Only dependent updates get a tooltip explaining the automatic update.
			var tooltip = instructionOriginType == InstructionOriginType.Dependent ? Resources.AddOptionDescriptionDialogDependentOptionWillBeUpdated : string.Empty;

			updateInstruction = new OptionInstruction(label,
			                                          tooltip,
			                                          selectedOption,
			                                          instructionOriginType,
			                                          InstructionOperationType.Update,
			                                          selectedOptionDescription);

			return true;
		}

		/// <summary>
		/// Gathers incompatibility records for the option to add and for each dependent. Records
		/// are simply appended, so the same conflict found from two options appears twice.
		/// </summary>
		private IEnumerable<OptionIncompatibleVersion> GetAllOptionIncompatibleVersions(IOptionDescription optionToAdd,
		                                                                                ICollection<IOptionDescription> dependentOptionsToAdd,
		                                                                                ICollection<IOptionDescription> existingOptions,
		                                                                                bool verifyExplicitIncompatibleDependencies,
		                                                                                ControllerType controllerType,
		                                                                                Version firmwareVersion)
		{
			// ToList fixes the analyzer's result so the dependents' records can be added to it.
			var incompatibleOptions = optionCompatibilityAnalyzer.GetOptionIncompatibleVersions(optionToAdd, dependentOptionsToAdd, existingOptions, verifyExplicitIncompatibleDependencies, controllerType, firmwareVersion).ToList();

			// Each dependent is checked with the full dependent set, which includes the dependent
			// itself.
			foreach (var dependentOption in dependentOptionsToAdd)
			{
				incompatibleOptions.AddRange(optionCompatibilityAnalyzer.GetOptionIncompatibleVersions(dependentOption, dependentOptionsToAdd, existingOptions, verifyExplicitIncompatibleDependencies, controllerType, firmwareVersion));
			}

			return incompatibleOptions;
		}

		/// <summary>
		/// Builds the firmware-version error. The tooltip lists the supported and unsupported
		/// versions of the controller dependency that matches the current controller type.
		/// </summary>
		private OptionError BuildIncompatibleKrcVersionError(IOptionDescription optionDescription, ControllerType controllerType, Version firmwareVersion)
		{
			var dependencies = dependencyHierarchyWalker.GetDependencies(optionDescription, controllerType, firmwareVersion);

			// Keeps controller dependencies whose identifier is recognized as a controller type.
			var krcDependencies = dependencies.Where(dep => dep.DependencyType == DependencyType.Controller && dep.Identifier.IsControllerType());

			// Used as the dependency for the tooltip when no controller dependency matches the
			// current controller type.
			var krcDependency = new Dependency();

			foreach (var krcDependencie in krcDependencies)
			{
				// Enum.Parse is case-sensitive and throws if the identifier is not a
				// ControllerType member name; when several dependencies match, the last one wins.
				if ((ControllerType) Enum.Parse(typeof(ControllerType), krcDependencie.Identifier) == controllerType)
				{
					krcDependency = krcDependencie;
				}
			}

			var errorMessageFormatter = new ErrorOptionMessageFormatter(Resources.AddOptionDescriptionDialogKrcIncompatibleOptionVersionLabel, optionDescription.Identifier, firmwareVersion.ToInvariantString());

			var additionalInformationMessageFormatter = new IncompatibleVersionsAdditionalInformationFormatter();

			AddSupportedAndNotSupportedVersions(additionalInformationMessageFormatter, krcDependency);

			return new OptionError(errorMessageFormatter, additionalInformationMessageFormatter, OptionErrorType.KrcIsIncompatible, optionDescription);
		}

		/// <summary>
		/// Builds the error for an option whose controller type does not fit. The message names the
		/// option and the actual controller type, and the tooltip names the controller type the
		/// option depends on.
		/// </summary>
		private OptionError BuildIncompatibleControllerTypeError(IOptionDescription optionDescription, ControllerType controllerType, Version firmwareVersion)
		{
			// First throws if the option has no controller-type dependency, and it takes only the
			// first one when there are several.
			var dependency = dependencyHierarchyWalker.GetDependencies(optionDescription, controllerType, firmwareVersion).First(dep => dep.DependencyType == DependencyType.Controller && dep.Identifier.IsControllerType());

			var errorMessageFormatter = new ErrorOptionMessageFormatter(Resources.AddOptionDescriptionDialogControllerTypeIncompatible, optionDescription.Identifier, controllerType.ToString());
			var additionalInformationMessageFormatter = new ErrorOptionMessageFormatter(Resources.AddOptionDescriptionDialogControllerTypeIncompatibleToolTip, dependency.Identifier);

			return new OptionError(errorMessageFormatter, additionalInformationMessageFormatter, OptionErrorType.ControllerTypeIsIncompatible, optionDescription);
		}
	}
}
