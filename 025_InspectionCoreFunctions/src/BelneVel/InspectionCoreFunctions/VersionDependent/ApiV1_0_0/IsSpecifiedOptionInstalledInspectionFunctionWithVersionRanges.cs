namespace BelneVel.InspectionCoreFunctions.VersionDependent.ApiV1_0_0
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Atoms.Device;
    using AtomsServicesInterfaces;
    using InspectionFunctionApi;
    using InspectionFunctionApi.V1_0_0.Contracts;
    using Properties;
    using AtomsServices;
    using VersionIndependent;

    /// <summary>
    /// This class is an instance of an inspection rule (function) that checks if a certain option / MaintenanceOptionDescription is installed in the project
    /// and that checks the version of the option that is basically installed with its minimum and maximum version.
    /// </summary>
    public class IsSpecifiedOptionInstalledInspectionFunctionWithVersionRanges : InspectionFunction
    {
        private readonly InspectionFunctionParameter optionIsMandatory;
        private readonly InspectionFunctionParameter optionNameParam;
        private readonly InspectionFunctionParameter optionVersionMinimumParam;
        private readonly InspectionFunctionParameter optionVersionMaximumParam;

        private readonly InspectionFunctionParameter invertFunctionParameter;

        /// <summary>
        /// Initializes a new instance of the <see cref="IsSpecifiedOptionInstalledInspectionFunctionWithVersionRanges" /> class.
        /// </summary>
        public IsSpecifiedOptionInstalledInspectionFunctionWithVersionRanges()
        {
            // The numeric prefixes of the identifiers give the order of the parameters; values are
            // looked up by these identifiers, so they must stay unchanged.
            this.optionNameParam = new InspectionFunctionParameter(
              "1OptionName",
              Resources.OptionName,
              typeof(string),
              string.Empty,
              Resources.OptionNameParameterDescription);

            // Defaults to true, so a missing option fails the rule unless this is cleared.
            this.optionIsMandatory = new InspectionFunctionParameter(
              "2OptionIsMandatory",
              Resources.OptionIsMandatory,
              typeof(bool),
              true,
              Resources.OptionIsMandatoryDescripion);

            this.optionVersionMinimumParam = new InspectionFunctionParameter(
              "3OptionVersionMinimum",
              Resources.OptionVersionMinimumParameterName,
              typeof(string),
              string.Empty,
              Resources.OptionVersionMinimumParameterDescription);

            this.optionVersionMaximumParam = new InspectionFunctionParameter(
              "4OptionVersionMaximum",
              Resources.OptionVersionMaximumParameterName,
              typeof(string),
              string.Empty,
              Resources.OptionVersionMaximumParameterDescription);

            // Defaults to false; when set, the rule passes on the cases it would otherwise report.
            this.invertFunctionParameter = new InspectionFunctionParameter(
              "5OptionInvertFunction",
              Resources.InvertFunctionParameterDisplayName,
              typeof(bool),
              false,
              Resources.InvertFunctionParameterDescription);

            this.Parameters.Add(this.optionNameParam);
            this.Parameters.Add(this.optionIsMandatory);
            this.Parameters.Add(this.optionVersionMinimumParam);
            this.Parameters.Add(this.optionVersionMaximumParam);
            this.Parameters.Add(this.invertFunctionParameter);
        }

        /// <summary>
        /// Gets a severity type for the issue that will be created in the case that the validation rule is broken
        /// (for the case that the site did not specify a severity).
        /// </summary>
        public override SeverityType DefaultSeverity
        {
            get
            {
                return SeverityType.Warning;
            }
        }

        /// <summary>
        /// Gets a description of this rule (for including in localized output in a UI).
        /// This should be fully localized into the language of the invariant culture.
        /// </summary>
        public override string Description
        {
            get
            {
                return Resources.IsCorrectOptionInstalledInspectionFunctionDescription;
            }
        }

        /// <summary>
        /// Gets the (persisted) identifier of this rule which is also its version.
        ///
        /// Warning: Customer placed solutions may reference these IDs.
        /// Do not modify this property such that the referenced instances are not found.
        /// </summary>
        public override Guid Id
        {
            get
            {
                // This identifier is persisted and must stay fixed so that stored rule instances
                // still resolve to this class.
                return new Guid("f6923674-3d44-40bc-ab85-2a0ac473786f");
            }
        }

        /// <summary>
        /// Gets the name of this rule (for use in localized output in UI).
        /// This should be fully localized into the language of the invariant culture.
        /// </summary>
        public override string Name
        {
            get { return Resources.IsCorrectOptionInstalledWithVersionRangeInspectionFunctionName; }
        }

        /// <summary>
        /// Gets the current version of this rule.
        /// </summary>
        public override Version Version
        {
            get { return new Version(2, 0, 0, 0); }
        }

        /// <summary>
        /// Validates if the option to check with the specified version range is set in the solution depending on the parameters in the method.
        /// </summary>
        /// <param name="inspectionFunctionContextAdapter">
        /// A context adapter for accessing a solution and a UI progress reporter.
        /// </param>
        /// <returns>
        /// Returns <see cref="InspectionFunctionValidationResult" />. If the validation is successful then
        /// a positive InspectionRuleValidationResult instance is returned; otherwise, a negative InspectionRuleValidationResult
        /// instance is returned with an explanation that the validation failed.
        /// </returns>
        public override InspectionFunctionValidationResult Validate(InspectionFunctionContextAdapter inspectionFunctionContextAdapter)
        {
            var resultMessages = new List<string>();

            if (inspectionFunctionContextAdapter?.InspectionFunctionContext == null)
            {
                resultMessages.Add(Resources.ValidateContextErrorMessage);
                return new InspectionFunctionValidationResult(false, resultMessages);
            }

            var optionNameParameterValue = (string)GetParameterValue(inspectionFunctionContextAdapter.InspectionFunctionContext.ParameterValues, this.optionNameParam.Identifier);
            var optionVersionMinimumParameterValue = (string)GetParameterValue(inspectionFunctionContextAdapter.InspectionFunctionContext.ParameterValues, this.optionVersionMinimumParam.Identifier);
            var optionIsMandatoryParameterValue = (bool)GetParameterValue(inspectionFunctionContextAdapter.InspectionFunctionContext.ParameterValues, this.optionIsMandatory.Identifier);
            var optionVersionMaximumParameterValue = (string)GetParameterValue(inspectionFunctionContextAdapter.InspectionFunctionContext.ParameterValues, this.optionVersionMaximumParam.Identifier);
            var invertFunction = (bool)GetParameterValue(inspectionFunctionContextAdapter.InspectionFunctionContext.ParameterValues, this.invertFunctionParameter.Identifier);
            InspectionFunctionValidationResult result;

            if (IsSolutionNull(inspectionFunctionContextAdapter.InspectionFunctionContext.InspectionFunctionDataProvider.GetSolution(), out result))
            {
                return result;
            }

            var atomsServices = new AtomsServicesComponent(
                inspectionFunctionContextAdapter.InspectionFunctionContext.InspectionFunctionDataProvider.GetObjectStore());

            if (IsCellNull(atomsServices, out result))
            {
                return result;
            }

            // Options are gathered from every controller and duplicates are dropped with the
            // id-and-version comparer, so the same option installed on several controllers is
            // counted once.
            var cellOptionsToCheck = atomsServices.TheCell.DeviceControllers.SelectMany(controller => controller.Options)
                .Distinct(new OptionIdVersionComparer()).ToList();

            // The name check runs after the options are collected, so an empty name still requires
            // a solution and a cell to exist before it is reported.
            if (string.IsNullOrEmpty(optionNameParameterValue))
            {
                resultMessages.Add(Resources.OptionNameEmptyWrongInput);
                return new InspectionFunctionValidationResult(false, resultMessages);
            }

            // Names are compared trimmed and case-insensitively; when several versions of one
            // option remain after Distinct, only the first is checked.
            var optionToCheck =
                cellOptionsToCheck.FirstOrDefault(
                    option => option.Identifier.Trim().Equals(optionNameParameterValue.Trim(), StringComparison.OrdinalIgnoreCase));

            // System.Version throws on a malformed string, so a non-empty minimum or maximum
            // parameter must hold a parseable version such as "1.0"; their empty default leaves
            // that end of the range open.
            var minVersion = string.IsNullOrEmpty(optionVersionMinimumParameterValue)
                ? new Version(0, 0)
                : new Version(optionVersionMinimumParameterValue);
            // A maximum given with fewer than four parts leaves the missing parts at -1 in
            // System.Version; filling them with int.MaxValue makes "2.1" accept every 2.1.x.y
            // option, because 2.1 with -1 parts would otherwise compare lower than 2.1.0.
            var maxVersion = this.NormalizeMaxVersion(string.IsNullOrEmpty(optionVersionMaximumParameterValue)
                ? new Version(int.MaxValue, int.MaxValue)
                : new Version(optionVersionMaximumParameterValue));

            // CompareTo returns 1 when the minimum is greater, so a minimum equal to the
            // normalized maximum is still a valid range.
            if (minVersion.CompareTo(maxVersion) == 1)
            {
                resultMessages.Add(Resources.RuleValidationMinimumIsHigherThanMaxmimum);
                return new InspectionFunctionValidationResult(false, resultMessages);
            }

            var resultOfVersionValidation = false;

            if (optionToCheck != null)
            {
                // The installed version is read through MinVersion and reparsed from its string
                // form, so it must format as a valid System.Version.
                resultOfVersionValidation = IsOptionVersionBetweenMinAndMax(minVersion, maxVersion, new Version(optionToCheck.MinVersion.ToString()));
            }

            // A mandatory option that is missing fails the rule unless it is inverted; a
            // non-mandatory one that is missing always passes.
            if (optionIsMandatoryParameterValue)
            {
                return CheckValidationResultWithForceCheck(invertFunction, optionNameParameterValue, optionToCheck, resultMessages, optionVersionMinimumParameterValue, optionVersionMaximumParameterValue, resultOfVersionValidation);
            }

            return CheckValidationResultWithoutForceCheck(invertFunction, optionToCheck, resultMessages, optionVersionMinimumParameterValue, optionVersionMaximumParameterValue, resultOfVersionValidation);
        }

        private static InspectionFunctionValidationResult CheckValidationResultWithForceCheck(
            bool invertFunction,
            string optionNameParameterValue,
            IOptionDescription optionToCheck,
            List<string> messages,
            string optionVersionMinimumParameterValue,
            string optionVersionMaximumParameterValue,
            bool resultOfVersionValidation)
        {
            // When inverted, a missing mandatory option counts as success and adds no message.
            if (optionToCheck == null)
            {
                if (invertFunction)
                {
                    return new InspectionFunctionValidationResult(true, messages);
                }

                messages.Add(string.Format(CultureInfo.CurrentCulture, Resources.RuleValidationOptionNotInProject, optionNameParameterValue));

                return new InspectionFunctionValidationResult(false, messages);
            }

            return CheckResultOfVersionValidation(invertFunction, optionToCheck, messages, optionVersionMinimumParameterValue, optionVersionMaximumParameterValue, resultOfVersionValidation);
        }

        private static InspectionFunctionValidationResult CheckValidationResultWithoutForceCheck(
            bool invertFunction,
            IOptionDescription optionToCheck,
            List<string> messages,
            string optionVersionMinimumParameterValue,
            string optionVersionMaximumParameterValue,
            bool resultOfVersionValidation)
        {
            if (optionToCheck == null)
            {
                // A missing optional option passes whether or not the rule is inverted.
                return new InspectionFunctionValidationResult(true, messages);
            }

            return CheckResultOfVersionValidation(invertFunction, optionToCheck, messages, optionVersionMinimumParameterValue, optionVersionMaximumParameterValue, resultOfVersionValidation);
        }

        private static InspectionFunctionValidationResult CheckResultOfVersionValidation(
            bool invertFunction,
            IOptionDescription optionToCheck,
            List<string> messages,
            string optionVersionMinimumParameterValue,
            string optionVersionMaximumParameterValue,
            bool resultOfVersionValidation)
        {
            // Inverting swaps the outcome of the range check: a version outside the range passes
            // and one inside fails, each with its own message.
            if (!resultOfVersionValidation)
            {
                if (invertFunction)
                {
                    messages.Add(string.Format(CultureInfo.CurrentCulture, Resources.RuleValidationOptionInstalledButWrongVersionInverted, optionToCheck.Identifier, optionToCheck.MinVersion));

                    return new InspectionFunctionValidationResult(true, messages);
                }

                messages.Add(string.Format(CultureInfo.CurrentCulture, Resources.RuleValidationOptionInstalledButWrongVersionRange, optionToCheck.Identifier, optionVersionMinimumParameterValue, optionVersionMaximumParameterValue, optionToCheck.MinVersion));

                return new InspectionFunctionValidationResult(false, messages);
            }

            if (invertFunction)
            {
                messages.Add(string.Format(CultureInfo.CurrentCulture, Resources.RuleValidationOptionIsInProjectWithVersionInverted, optionToCheck.Identifier, optionToCheck.MinVersion));

                return new InspectionFunctionValidationResult(false, messages);
            }

            messages.Add(string.Format(CultureInfo.CurrentCulture, Resources.RuleValidationOptionIsInProjectWithCorrectVersion, optionToCheck.Identifier, optionToCheck.MinVersion));

            return new InspectionFunctionValidationResult(true, messages);
        }

        /// <summary>
        /// First throws if no value exists for the identifier, so every parameter registered in the
        /// constructor must have a value in the context.
        /// </summary>
        private static object GetParameterValue(IEnumerable<InspectionFunctionParameterValue> parameterValues, string identifier)
        {
            return parameterValues.First(paramValue => paramValue.Parameter.Identifier == identifier).Value;
        }

        private static bool IsCellNull(IAtomsServices atomsServices, out InspectionFunctionValidationResult validationResult)
        {
            var messages = new List<string>();

            // The failure result is built before the check and shares the message list, so the
            // message added below appears in the result returned through the out parameter.
            validationResult = new InspectionFunctionValidationResult(false, messages);
            if (atomsServices.TheCell == null)
            {
                messages.Add(Resources.NoProjectAvailableErrorMessage);
                return true;
            }

            return false;
        }

        private static bool IsOptionVersionBetweenMinAndMax(
            Version optionVersionMinimumParameterValue,
            Version optionVersionMaximumParameterValue,
            Version optionToCheck)
        {
            return optionVersionMinimumParameterValue <= optionToCheck
                && optionToCheck <= optionVersionMaximumParameterValue;
        }

        private static bool IsSolutionNull(
            InspectionFunctionApi.Contracts.ReadOnlySyritiaComponents.IReadOnlySolution solution,
            out InspectionFunctionValidationResult validate)
        {
            var messages = new List<string>();

            // As in IsCellNull, the result is created up front and filled in through the shared
            // list only when the solution is missing.
            validate = new InspectionFunctionValidationResult(false, messages);
            if (solution == null)
            {
                messages.Add(Resources.NoProjectAvailableErrorMessage);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Normalizations for max version, normalized version does not contain -1 as Versionnumber.
        /// </summary>
        /// <param name="version">Version to normalize.</param>
        /// <returns>Normalized version.</returns>
        private Version NormalizeMaxVersion(Version version)
        {
            // Major is kept as given, since the constructor always sets it; only Minor, Build and
            // Revision can be -1. Example: "3" as a maximum fails to parse because System.Version
            // needs at least two parts, while "3.2" becomes 3.2.2147483647.2147483647.
            var normalizedVersion = new Version(version.Major,
                version.Minor == -1 ? int.MaxValue : version.Minor,
                version.Build == -1 ? int.MaxValue : version.Build,
                version.Revision == -1 ? int.MaxValue : version.Revision);
            return normalizedVersion;
        }
    }
}
