/*
 * Checks whether a named option, and optionally a given version of it, is installed on any device
 * controller of the current cell, and turns the answer into a validation result with a message.
 * Validate reads the three parameters registered in the constructor, stops early with a failure if
 * the context, solution, cell or option name is missing, and then picks the matching option. The
 * private helpers build the result for each case: option absent, no version given, or a version
 * compared by IsOptionVersionSame. The invert parameter swaps success and failure in most of these
 * cases, each with its own message.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.InspectionCoreFunctions.Properties;
using BelneVel.InspectionCoreFunctions.VersionIndependent;
using BelneVel.InspectionCoreFunctions.VersionIndependent.DataContracts;
using BelneVel.InspectionFunctionApi.Contracts.ReadOnlySyritiaComponents;
using BelneVel.InspectionFunctionApi.V1_0_0.Contracts;

namespace BelneVel.InspectionCoreFunctions.VersionDependent.ApiV1_0_0
{
    /// <summary>
    /// Inspection function whose pass or fail outcome depends on option presence and version, with
    /// an optional inversion of the outcome.
    /// </summary>
    public class IsSpecifiedOptionInstalledInspectionFunction : InspectionFunction
    {
        /// <summary>
        /// Boolean parameter, false by default; when true, finding the option counts as failure and
        /// not finding it counts as success.
        /// </summary>
        private readonly InspectionFunctionParameter invertFunctionParam;

        /// <summary>
        /// Option identifier to look for; compared to installed identifiers after trimming and
        /// ignoring case.
        /// </summary>
        private readonly InspectionFunctionParameter optionNameParam;

        /// <summary>
        /// Optional version string; empty means only presence is checked, otherwise it must be
        /// parseable by System.Version.
        /// </summary>
        private readonly InspectionFunctionParameter optionVersionParam;

        public IsSpecifiedOptionInstalledInspectionFunction()
        {
            // Parameters are registered in the order name, version, invert; their identifier
            // strings are what GetParameterValue later looks up in the context.
            this.optionNameParam = new InspectionFunctionParameter(
                "OptionName",
                Resources.OptionName,
                typeof(string),
                string.Empty,
                Resources.OptionNameParameterDescription);
            this.Parameters.Add(this.optionNameParam);
            this.optionVersionParam = new InspectionFunctionParameter(
                "OptionVersion",
                Resources.OptionVersion,
                typeof(string),
                string.Empty,
                Resources.OptionVersionParameterDescription);
            this.Parameters.Add(this.optionVersionParam);
            this.invertFunctionParam = new InspectionFunctionParameter(
                "InvertFunctionParam",
                Resources.InvertFunctionParameterDisplayName,
                typeof(bool),
                false,
                Resources.InvertFunctionParameterDescription);
            this.Parameters.Add(this.invertFunctionParam);
        }

        public override SeverityType DefaultSeverity => SeverityType.Error;

        public override string Description => Resources.IsSpecifiedOptionInstalledInspectionFunctionDescription;

        /// <summary>
        /// Fixed identifier of this function; it must stay the same for configurations to keep
        /// referring to it.
        /// </summary>
        public override Guid Id => new Guid("5F93EE82-C9DB-4EF0-B48A-DF13C140B7E7");

        public override string Name => Resources.IsSpecifiedOptionInstalledInspectionFunctionName;

        public override Version Version => new Version(2, 0, 0, 0);

        public override InspectionFunctionValidationResult Validate(
            InspectionFunctionContextAdapter inspectionFunctionContextAdapter)
        {
            var messages = new List<string>();
            // The null-conditional check covers both a null adapter and an adapter without a
            // context.
            if (inspectionFunctionContextAdapter?.InspectionFunctionContext == null)
            {
                messages.Add(Resources.ValidateContextErrorMessage);
                return new InspectionFunctionValidationResult(false, messages);
            }

            // The casts assume the stored values have the registered types (string, string, bool);
            // a value of another type makes the cast throw.
            var optionNameParameterValue =
                (string)GetParameterValue(
                    inspectionFunctionContextAdapter.InspectionFunctionContext.ParameterValues,
                    this.optionNameParam.Identifier);
            var optionVersionParameterValue =
                (string)GetParameterValue(
                    inspectionFunctionContextAdapter.InspectionFunctionContext.ParameterValues,
                    this.optionVersionParam.Identifier);
            var invertParameterValue =
                (bool)GetParameterValue(
                    inspectionFunctionContextAdapter.InspectionFunctionContext.ParameterValues,
                    this.invertFunctionParam.Identifier);

            // The solution is checked before the object store is wrapped, so a missing project is
            // reported with the same message by either check.
            if (IsSolutionNull(
                inspectionFunctionContextAdapter.InspectionFunctionContext.InspectionFunctionDataProvider.GetSolution(),
                out var validate))
            {
                return validate;
            }

            AtomsServicesComponent atomsServices = new AtomsServicesComponent(
                inspectionFunctionContextAdapter.InspectionFunctionContext.InspectionFunctionDataProvider
                    .GetObjectStore());
            if (IsCellNull(atomsServices, out validate))
            {
                return validate;
            }

            // Options from all controllers are flattened into one list, and entries the comparer
            // treats as equal are kept once.
            var cellOptionList =
                atomsServices.TheCell.DeviceControllers.SelectMany(controller => controller.Options)
                    .Distinct(new OptionIdVersionComparer()).ToList();

            // This name check runs only after the solution and cell checks, so a missing project
            // is reported before an empty name.
            if (string.IsNullOrEmpty(optionNameParameterValue))
            {
                messages.Add(Resources.OptionNameEmptyWrongInput);
                return new InspectionFunctionValidationResult(false, messages);
            }

            // Names match after trimming and ignoring case. If the option exists in several
            // versions, an entry with the requested version is preferred over the first one found.
            IOptionDescription optionToCheck =
                cellOptionList.Where(option => option.Identifier.Trim().Equals(
                    optionNameParameterValue.Trim(),
                    StringComparison.OrdinalIgnoreCase))
                    .OrderByDescending(option => !string.IsNullOrEmpty(optionVersionParameterValue)
                        && Version.TryParse(optionVersionParameterValue, out _)
                        && option.MinVersion != null
                        && IsOptionVersionSame(optionVersionParameterValue, option))
                    .FirstOrDefault();

            // OrderByDescending puts entries with a true key first and keeps list order among
            // equal keys, so with no version match, or an unparseable version, the first name
            // match is used.
            if (optionToCheck == null)
            {
                // Absent option: success only when inverted.
                CheckResult checkResult =
                    HandleOptionNotInstalledCases(invertParameterValue, optionNameParameterValue);
                messages.Add(checkResult.ResultMessage);
                return new InspectionFunctionValidationResult(checkResult.CheckSucceeded, messages);
            }

            // With no version requested, the option being present decides the outcome alone.
            if (string.IsNullOrEmpty(optionVersionParameterValue))
            {
                return HandleNoVersionCases(invertParameterValue, optionNameParameterValue, messages);
            }

            // From here a non-empty version string was given, and it may still fail to parse.
            var result = GetOptionsNotInstalledInProjectMessage(
                optionToCheck,
                optionNameParameterValue,
                optionVersionParameterValue,
                invertParameterValue);
            // A non-empty message from the version comparison ends validation with that result.
            if (!string.IsNullOrEmpty(result.ResultMessage))
            {
                messages.Add(result.ResultMessage);
                return new InspectionFunctionValidationResult(result.CheckSucceeded, messages);
            }

            // With inversion, a comparison result without a message becomes a failure with the
            // inverted-result text; otherwise the check passes.
            if (invertParameterValue && !messages.Any())
            {
                messages.Add(Resources.ResultInverted);
                return new InspectionFunctionValidationResult(false, messages);
            }

            return new InspectionFunctionValidationResult(true, messages);
        }

        /// <summary>
        /// Compares the found option against the requested version and picks result and message.
        /// Any exception in the try block, for example from an unparseable version string or a null
        /// MinVersion, becomes a failure with the wrong-version-input message.
        /// </summary>
        private static CheckResult GetOptionsNotInstalledInProjectMessage(
            IOptionDescription optionToCheck,
            string optionNameParameterValue,
            string optionVersionParameterValue,
            bool invertParameterValue)
        {
            try
            {
                bool isVersionProvided = !string.IsNullOrEmpty(optionVersionParameterValue);
                // The single & always evaluates IsOptionVersionSame, so an invalid version string
                // such as "abc" throws here even when not inverted and ends in the catch.
                if (!IsOptionVersionSame(optionVersionParameterValue, optionToCheck) & invertParameterValue)
                {
                    return new CheckResult(
                        true,
                        string.Format(
                            Resources.RuleValidationOptionInstalledButWrongVersionInverted,
                            optionNameParameterValue,
                            optionVersionParameterValue));
                }

                // Not inverted with a mismatch fails; for example "2.1" requested against
                // installed 2.0.3 compares "2.0" with "2.1".
                if (isVersionProvided && !IsOptionVersionSame(optionVersionParameterValue, optionToCheck))
                {
                    if (invertParameterValue)
                    {
                        return new CheckResult(
                            true,
                            string.Format(
                                Resources.RuleValidationOptionWithVersionNotInProjectInverted,
                                optionNameParameterValue,
                                optionVersionParameterValue));
                    }

                    return new CheckResult(
                        false,
                        string.Format(
                            Resources.RuleValidationOptionWithVersionNotInProject,
                            optionNameParameterValue,
                            optionVersionParameterValue));
                }
            }
            catch
            {
                // The message names the option, not the rejected version string.
                return new CheckResult(
                    false,
                    Resources.WrongVersionInput.FormatCurrent(optionNameParameterValue));
            }

            if (invertParameterValue && string.IsNullOrEmpty(optionVersionParameterValue))
            {
                return new CheckResult(
                    false,
                    string.Format(
                        Resources.NegativeRuleValidationOptionInProjectInverted,
                        optionNameParameterValue));
            }

            // Inverted and the version matches: the option the rule wants absent is installed, so
            // the check fails.
            if (invertParameterValue && IsOptionVersionSame(optionVersionParameterValue, optionToCheck))
            {
                return new CheckResult(
                    false,
                    string.Format(
                        Resources.RuleValidationOptionIsInProjectWithVersionInverted,
                        optionNameParameterValue,
                        optionVersionParameterValue));
            }

            return new CheckResult(
                true,
                string.Format(
                    Resources.RuleValidationOptionIsInProjectWithCorrectVersion,
                    optionNameParameterValue,
                    optionToCheck.MinVersion));
        }

        /// <summary>
        /// Result for a present option when no version was requested.
        /// </summary>
        private static CheckResult GetOptionWithoutVersionCheckResult(
            string optionNameParameterValue,
            bool invertParameterValue)
        {
            // When inverted, the option merely being installed is a failure.
            if (invertParameterValue)
            {
                return new CheckResult(
                    false,
                    string.Format(
                        Resources.NegativeRuleValidationOptionInProjectInverted,
                        optionNameParameterValue));
            }

            return new CheckResult(
                true,
                string.Format(
                    Resources.RuleValidationOptionIsInstalledWithoutVersionCheck,
                    optionNameParameterValue));
        }

        private static object GetParameterValue(
            IEnumerable<InspectionFunctionParameterValue> parameterValues,
            string identifier)
        {
            // First throws InvalidOperationException if no value carries the identifier;
            // identifiers are compared with ordinal string equality.
            return parameterValues.First(paramValue => paramValue.Parameter.Identifier == identifier).Value;
        }

        /// <summary>
        /// Appends the presence-only message to the caller's list and wraps it in the result.
        /// </summary>
        private static InspectionFunctionValidationResult HandleNoVersionCases(
            bool invertParameterValue,
            string optionNameParameterValue,
            IList<string> messages)
        {
            var checkResult = GetOptionWithoutVersionCheckResult(optionNameParameterValue, invertParameterValue);

            messages.Add(checkResult.ResultMessage);
            return new InspectionFunctionValidationResult(checkResult.CheckSucceeded, messages);
        }

        /// <summary>
        /// The out result is always a failure object; its message is added only when the cell is
        /// null, and callers use it only when true is returned.
        /// </summary>
        private static bool IsCellNull(
            AtomsServicesComponent atomsServices,
            out InspectionFunctionValidationResult validationResult)
        {
            var messages = new List<string>();
            validationResult = new InspectionFunctionValidationResult(false, messages);
            if (atomsServices.TheCell == null)
            {
                messages.Add(Resources.NoProjectAvailableErrorMessage);
                return true;
            }

            return false;
        }

        private static bool IsOptionVersionSame(
            string optionVersionParameterValue,
            IOptionDescription optionToCheck)
        {
            var parameterVersion = new Version(optionVersionParameterValue);

            // Build and Revision are -1 when undefined, so the count chosen keeps
            // ToString(fieldCount) within the components both versions have.
            var fieldCount = parameterVersion.Revision > -1 && optionToCheck.MinVersion.Revision > -1 ? 4
                             : parameterVersion.Build > -1 && optionToCheck.MinVersion.Build > -1 ? 3
                             : parameterVersion.Minor > -1 && optionToCheck.MinVersion.Minor > -1 ? 2
                             : 1;
            return optionToCheck.MinVersion.ToString(fieldCount).Equals(
                parameterVersion.ToString(fieldCount),
                StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Same pattern as IsCellNull: a failure result is always produced, with the message added
        /// only for a null solution.
        /// </summary>
        private static bool IsSolutionNull(
            IReadOnlySolution solution,
            out InspectionFunctionValidationResult validate)
        {
            var messages = new List<string>();
            validate = new InspectionFunctionValidationResult(false, messages);
            if (solution == null)
            {
                messages.Add(Resources.NoProjectAvailableErrorMessage);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Result when no installed option matches the name, regardless of any requested version.
        /// </summary>
        private static CheckResult HandleOptionNotInstalledCases(
            bool invertParameterValue,
            string optionNameParameterValue)
        {
            // When inverted, the option's absence is what the rule requires, so the check
            // succeeds.
            if (invertParameterValue)
            {
                return new CheckResult(
                    true,
                    string.Format(
                        Resources.RuleValidationOptionIsInProjectInverted,
                        optionNameParameterValue));
            }

            return new CheckResult(
                false,
                string.Format(
                    Resources.RuleValidationOptionNotInstalledNoVersionCheck,
                    optionNameParameterValue));
        }
    }
}
