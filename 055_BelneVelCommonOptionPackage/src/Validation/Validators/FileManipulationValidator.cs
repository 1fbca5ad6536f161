/*
 * Checks the file manipulations of an option package and reports problems as errors or warnings.
 * Validate runs three independent checks, each building its own result, and passes them as
 * delegates to AddValidationMessages on one shared result. Duplicate names are errors:
 * manipulations within one dependency configuration, actions within one manipulation, and
 * additional files within one action, all compared case-insensitively. Names that fail a
 * display-name pattern, and manipulations without a target file, produce warnings only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.OptionHandling.DependencyNode;
using BelneVel.AtomsServices.OptionHandling.DependencyNode.Data;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.Common.OptionPackage.Properties;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.Common.OptionPackage.Validation.Validators
{
	public class FileManipulationValidator : IOptionPackageValidator
	{
		#region Public Methods
		/// <summary>
		/// The uniqueness check receives whole containers because it needs their dependency info,
		/// while the other two checks only need each container's FileManipulation (ReferenceClass).
		/// </summary>
		public OptionPackageValidationResult Validate(IOptionPackage optionPackage)
		{
			var extendedFileManipulations = optionPackage.FileManipulationContainers;
			var optionPackageValidationResult = new OptionPackageValidationResult();

			optionPackageValidationResult.AddValidationMessages(() => ValidateFileManipulationNamesAreUnique(extendedFileManipulations.ToList()));
			optionPackageValidationResult.AddValidationMessages(() => ValidateFileManipulationNames(extendedFileManipulations.Select(container => container.ReferenceClass).ToList()));
			optionPackageValidationResult.AddValidationMessages(() => ValidateIfFileManipulationTargetFileIsSet(extendedFileManipulations.Select(container => container.ReferenceClass).ToList()));

			return optionPackageValidationResult;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Manipulation names are checked against FileManipulationDisplayName, a different pattern
		/// from the BasicDisplayName used for actions and additional files; both matches ignore
		/// case.
		/// </summary>
		private static bool IsFileManipulationNameValid(string name)
		{
			return Regex.Match(name, RegularExpressions.FileManipulationDisplayName, RegexOptions.IgnoreCase).Success;
		}

		private static bool IsNameValid(string name)
		{
			return Regex.Match(name, RegularExpressions.BasicDisplayName, RegexOptions.IgnoreCase).Success;
		}

		/// <summary>
		/// A name that fails the pattern is only a warning, so it never blocks the package on its
		/// own.
		/// </summary>
		private static void ValidateAdditionalFileNames(IEnumerable<AdditionalFile> additionalFiles, OptionPackageValidationResult validationResult)
		{
			foreach (var additionalFile in additionalFiles)
			{
				if (IsNameValid(additionalFile.Name) == false)
				{
					validationResult.WarningMessages.Add(
						Resources.AdditionalFileNameContainsInvalidCharacters.FormatInvariant(
							additionalFile.Name));
				}
			}
		}

		private static void ValidateAdditionalFileNamesAreUnique(IEnumerable<AdditionalFile> additionalFiles, OptionPackageValidationResult validationResult)
		{
			// Grouping by the upper-cased name makes "Log.txt" and "LOG.TXT" duplicates; each
			// group yields one error, naming its first member as written, so files named a, A and
			// a give a single error for "a".
			var duplicates = additionalFiles.GroupBy(x => x.Name.ToUpper()).Where(y => y.Count() > 1).Select(g => g.First());
			foreach (var duplicate in duplicates)
			{
				validationResult.AddErrorMessage(
					Resources.ErrorDuplicateAdditionalFileName.FormatInvariant(
						duplicate.Name));
			}
		}

		private static void ValidateFileManipulationActionNames(IEnumerable<FileManipulationAction> fileManipulationActions, OptionPackageValidationResult validationResult)
		{
			foreach (var fileManipulationAction in fileManipulationActions)
			{
				if (IsNameValid(fileManipulationAction.Name) == false)
				{
					validationResult.WarningMessages.Add(
						Resources.FileManipulationActionNameContainsInvalidCharacters.FormatInvariant(
							fileManipulationAction.Name));
				}

				ValidateAdditionalFileNames(fileManipulationAction.AdditionalFiles, validationResult);
			}
		}

		/// <summary>
		/// Besides duplicate action names, an additional file may not share its action's name;
		/// additional-file uniqueness is checked here per action, so files in different actions may
		/// repeat a name.
		/// </summary>
		private static void ValidateFileManipulationActionNamesAreUnique(IList<FileManipulationAction> fileManipulationActions, 
			OptionPackageValidationResult validationResult)
		{
			var duplicates = fileManipulationActions.GroupBy(x => x.Name.ToUpper()).Where(y => y.Count() > 1).Select(g => g.First());
			foreach (var duplicate in duplicates)
			{
				validationResult.AddErrorMessage(
					Resources.ErrorDuplicateFileManipulationActionName.FormatInvariant(
						duplicate.Name));
			}

			foreach (var action in fileManipulationActions)
			{
				// Any stops at the first match, so an action gets at most one such error however
				// many of its files clash with it.
				if (action.AdditionalFiles.Any(af => string.Equals(af.Name, action.Name, StringComparison.CurrentCultureIgnoreCase)))
				{
					validationResult.AddErrorMessage(
						Resources.ErrorFileManipulationActionWithSameAdditionalFileName.FormatInvariant(
							action.Name));
				}
				ValidateAdditionalFileNamesAreUnique(action.AdditionalFiles, validationResult);
			}
		}

		/// <summary>
		/// Walks manipulations, then their actions, then the actions' additional files, collecting
		/// every invalid-name warning into one result.
		/// </summary>
		private static OptionPackageValidationResult ValidateFileManipulationNames(IEnumerable<FileManipulation> fileManipulations)
		{
			var optionPackageValidationResult = new OptionPackageValidationResult();
			foreach (var fileManipulation in fileManipulations)
			{
				if (IsFileManipulationNameValid(fileManipulation.Name) == false)
				{
					optionPackageValidationResult.WarningMessages.Add(
						Resources.FileManipulationNameContainsInvalidCharacters.FormatInvariant(
							fileManipulation.Name));
				}

				ValidateFileManipulationActionNames(fileManipulation.Actions, optionPackageValidationResult);
			}

			return optionPackageValidationResult;
		}

		private static OptionPackageValidationResult ValidateFileManipulationNamesAreUnique(List<DependencyFileInfoContainer<FileManipulation>> extendedFileManipulations)
		{
			var optionPackageValidationResult = new OptionPackageValidationResult();

			// Containers are grouped by their dependency node data using
			// DependencyNodeDataComparer, so the same manipulation name is reported only when it
			// repeats among containers the comparer treats as the same configuration.
			var groupedFileManipulationsByConfig = extendedFileManipulations.GroupBy(container => container.DependencyFileInfo.DependencyNodeDatas, new DependencyNodeDataComparer());
			foreach (var fileManipulationsPerConfig in groupedFileManipulationsByConfig)
			{
				var duplicates = fileManipulationsPerConfig.ToList().Select(container => container.ReferenceClass).GroupBy(x => x.Name.ToUpper()).Where(y => y.Count() > 1).Select(g => g.First());
				foreach (var duplicate in duplicates)
				{
					optionPackageValidationResult.AddErrorMessage(
						Resources.ErrorDuplicateFileManipulationName.FormatInvariant(
							duplicate.Name));
				}
			}

			// Action and additional-file uniqueness is checked for every container separately,
			// outside the configuration grouping.
			foreach (var container in extendedFileManipulations)
			{
				ValidateFileManipulationActionNamesAreUnique(container.ReferenceClass.Actions, optionPackageValidationResult);
			}

			return optionPackageValidationResult;
		}

		private static OptionPackageValidationResult ValidateIfFileManipulationTargetFileIsSet(IEnumerable<FileManipulation> fileManipulations)
		{
			var optionPackageValidationResult = new OptionPackageValidationResult();
			// Only a null or empty TargetFile is flagged; a whitespace-only value passes, and the
			// result is a warning rather than an error.
			foreach (var fileManipulation in fileManipulations.Where(fm => string.IsNullOrEmpty(fm.TargetFile)))
			{
				optionPackageValidationResult.WarningMessages.Add(
					Resources.FileManipulationTargetFileIsEmpty.FormatInvariant(
						fileManipulation.Name));
			}

			return optionPackageValidationResult;
		}

		#endregion

	}
}
