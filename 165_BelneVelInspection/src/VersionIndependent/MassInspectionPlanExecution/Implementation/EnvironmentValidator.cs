/*
 * Builds and checks the settings for a batch inspection run. CreateRunnerParameters is static: it
 * replaces the shared static runnerParameters object, then fills it through the
 * Set*ParameterValues helpers. Each helper reads one named argument via GetParameterValue and
 * writes the matching property, and the method then fills in the report folder, function folder
 * and maximum duration where they are missing. Validate works on the instance side: it checks a
 * RunnerEnvironment step by step and returns the ReturnCode of the first failing check, logging a
 * message for it. The write test on the report folder runs last.
 */
using System;
using System.Linq;
using System.IO;
using JetBrains.Annotations;
using BelneVel.CoreUtil.CommandLineArguments;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;
using BelneVel.Inspection.VersionIndependent.ProjectInspectionBatchExecutionWizard.Enums;
using BelneVel.Inspection.VersionIndependent.Contracts.Data;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts.BatchExecutor;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.DataContracts.BatchExecutor;

namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.Implementation
{
    /// <summary>
    /// Provides methods for validating the environment of the batch executor runner.
    /// </summary>
    public class EnvironmentValidator : IEnvironmentValidator
    {
        /// <summary>
        /// Held for the instance but not read by any shown method.
        /// </summary>
        private readonly IDirectoryWalker directoryWalker;
        private readonly IInspectionLogger logger;

        /// <summary>
        /// Display text that SetEnumParameterValues maps to SearchModeInformation.Projects before
        /// it falls back to enum parsing.
        /// </summary>
        private static readonly string projectInRootFolder = "Projects In Root Folder";
        /// <summary>
        /// Shared by every static setter below. Each CreateRunnerParameters call replaces it, so
        /// all setters must run after that reset.
        /// </summary>
        private static RunnerParameters runnerParameters;

        /// <summary>
        ///     Initializes a new instance of the <see cref="EnvironmentValidator" /> class.
        /// </summary>
        /// <param name="directoryWalker">The directory walker.</param>
        /// <param name="logger">The logger.</param>
        public EnvironmentValidator([NotNull] IDirectoryWalker directoryWalker, [NotNull] IInspectionLogger logger)
        {
            if (directoryWalker == null)
            {
                throw new ArgumentNullException(nameof(directoryWalker));
            }

            if (logger == null)
            {
                throw new ArgumentNullException(nameof(logger));
            }

            this.directoryWalker = directoryWalker;
            this.logger = logger;
        }

        /// <summary>
        ///     Validates the environment using the specified runner environment.
        /// </summary>
        /// <param name="runnerEnvironment">The runner environment.</param>
        /// <returns>
        ///     The output code of the batch executor runner.
        /// </returns>
        public ReturnCode Validate([NotNull] RunnerEnvironment runnerEnvironment)
        {
            // The checks run in a fixed order. Later checks dereference RunnerParameters, so its
            // null test at 411 must come before them.
            if (runnerEnvironment == null)
            {
                logger.WriteError("No runner environemnt specified");
                return ReturnCode.RunnerEnvironmentNotSpecified;
            }

            // CheckProjectPaths returns true when there is nothing to inspect, meaning a null or
            // empty ProjectPaths.
            if (CheckProjectPaths(runnerEnvironment))
            {
                logger.WriteError("No projects found");
                return ReturnCode.NoProjectsFound;
            }

            if (runnerEnvironment.RunnerParameters == null)
            {
                logger.WriteError("No runner parameters available");
                return ReturnCode.NoRunnerParametersAvailable;
            }

            // Returns true on a conflict: project-internal plans are requested and a plan file
            // with a non-empty name is given as well.
            if (CheckIfInspectionPlanFileIsSpecified(runnerEnvironment))
            {
                logger.WriteError("Project internal inspection plans can only be used if no inspection plan file is specified.");
                return ReturnCode.CommandLineError;
            }

            // Returns true when neither a plan file name nor a report folder is set, which leaves
            // no place to write reports.
            if (CheckIfInspectionPlanPathIsSpecified(runnerEnvironment))
            {
                logger.WriteError("If the inspection plan path is not specified, this report folder path is mandatory.");
                return ReturnCode.CommandLineError;
            }


            // The helper returns true when access fails. With no report folder set, it returns
            // false and the write test is skipped.
            if (CheckDirectoryAccess(runnerEnvironment))
            {
                logger.WriteError("No write access for specified report folder.");
                return ReturnCode.ReportDirectoryAccessError;
            }

            return ReturnCode.Success;
        }

        /// <summary>
        /// Inverts the string overload, which returns true on success, so a true result here means
        /// the folder is not writable.
        /// </summary>
        private bool CheckDirectoryAccess(RunnerEnvironment runnerEnvironment)
            => !string.IsNullOrEmpty(runnerEnvironment.RunnerParameters.ReportFolderPath)
                   ? !this.CheckDirectoryAccess(runnerEnvironment.RunnerParameters.ReportFolderPath)
                   : false;

        /// <summary>
        /// Path.GetFileNameWithoutExtension yields null for null and "" for a path ending in a
        /// separator, so a bare directory such as "C:\\plans\\" counts as no plan file.
        /// </summary>
        private static bool CheckIfInspectionPlanPathIsSpecified(RunnerEnvironment runnerEnvironment)
            => string.IsNullOrEmpty(Path.GetFileNameWithoutExtension(runnerEnvironment.RunnerParameters.InspectionPlanFilePath))
            && string.IsNullOrEmpty(runnerEnvironment.RunnerParameters.ReportFolderPath);

        private static bool CheckIfInspectionPlanFileIsSpecified(RunnerEnvironment runnerEnvironment)
            => runnerEnvironment.UseProjectInspectionPlans
            && !string.IsNullOrEmpty(Path.GetFileNameWithoutExtension(runnerEnvironment.RunnerParameters.InspectionPlanFilePath));

        /// <summary>
        /// Any() is evaluated only when ProjectPaths is non-null, thanks to the short-circuit.
        /// </summary>
        private static bool CheckProjectPaths(RunnerEnvironment runnerEnvironment)
            => runnerEnvironment.ProjectPaths == null || !runnerEnvironment.ProjectPaths.Any();

        /// <summary>
        /// Validates the environment of the batch executor runner using the runner parameters.
        /// </summary>
        /// <param name="runnerParameters">The runner parameters.</param>
        /// <returns>The output code of the batch executor runner.</returns>
        public ReturnCode ValidateRunnerParameters([NotNull] RunnerParameters runnerParameters)
        {
            // Only checks for null. The values inside the parameters are not inspected.
            if (runnerParameters == null)
            {
                logger.WriteError("No runner parameter specified");
                return ReturnCode.NoRunnerParametersAvailable;
            }

            return ReturnCode.Success;
        }

        /// <summary>
        /// Creates a new runner parameters object from user specified parameters.
        /// </summary>
        /// <param name="parser">The parser.</param>
        /// <returns>
        /// The runner parameters.
        /// </returns>
        public static RunnerParameters CreateRunnerParameters([NotNull] CommandLineArgumentParser parser)
        {

            // Starts from a fresh object with SearchMode Default. Later setters only overwrite
            // properties whose argument is present.
            runnerParameters = new RunnerParameters { SearchMode = SearchModeInformation.Default };

            SetBoolParameterValues(new SetParameterDto(parser, "regularExpressionMode", true));

            SetBoolParameterValues(new SetParameterDto(parser, "createRobotInfo", true));

            SetStringParameterValues(new SetParameterDto(parser, "searchParameter", true));

            SetStringParameterValues(new SetParameterDto(parser, "configurationMergeFolder", true));

            // This is the only argument marked required here, so a missing projectFolderRootPath
            // makes GetParameterValue throw InvalidOperationException.
            SetStringParameterValues(new SetParameterDto(parser, "projectFolderRootPath", false));

            SetStringParameterValues(new SetParameterDto(parser, "projectCopyFolderPath", true));

            SetStringParameterValues(new SetParameterDto(parser, "inspectionPlanPath", true));

            // Reads searchMode after searchParameter and regularExpressionMode. None of them
            // depend on each other at this stage.
            SetEnumParameterValues(new SetParameterDto(parser, "searchMode", true));

            // createRobotInfoOnly is read only when createRobotInfo was not given. If both are
            // passed, the "only" flag is ignored.
            if (!runnerParameters.CreateRobotInfo)
            {
                SetBoolParameterValues(new SetParameterDto(parser, "createRobotInfoOnly", true));
            }

            SetStringParameterValues(new SetParameterDto(parser, "reportFolder", true));

            // Report folder fallback: the plan file's directory is used, e.g. plan "C:\\p\\a.plan"
            // gives "C:\\p". With neither value set, the required-argument lookup below throws.
            if (string.IsNullOrEmpty(runnerParameters.ReportFolderPath))
            {
                // if report folder was not set, take the path of the inspection plan.
                if (!string.IsNullOrEmpty(runnerParameters.InspectionPlanFilePath))
                {
                    // InspectionPlanFilePath was already made absolute by GetFullPath, so
                    // GetDirectoryName returns a rooted folder.
                    runnerParameters.ReportFolderPath = Path.GetDirectoryName(runnerParameters.InspectionPlanFilePath);
                }
                else
                {
                    // "reportDirectory" was optional, so throw an error if we have no inspection plan.
                    GetParameterValue("reportFolder", parser, false);
                }
            }

            // If no function folder is given, the application base directory is used.
            SetStringParameterValues(new SetParameterDto(parser, "functionFolder", true));

            if (string.IsNullOrEmpty(runnerParameters.FunctionFolderPath))
            {
                runnerParameters.FunctionFolderPath = AppDomain.CurrentDomain.BaseDirectory;
            }

            // An unparseable or zero value ends up as 0 here. For example, "abc" becomes 0 and is
            // then replaced by 30, while "45" stays 45.
            SetIntegerParameterValues(new SetParameterDto(parser, "functionMaxDuration", true));
            if (runnerParameters.MaxExecutionDuration.Equals(0))
            {
                runnerParameters.MaxExecutionDuration = 30;
            }

            return runnerParameters;
        }

        /// <summary>
        /// Returns true for a bare option, the text value for a named parameter, and null for an
        /// optional argument that is absent. A required argument that is absent throws. The option
        /// check wins when both forms are present.
        /// </summary>
        private static object GetParameterValue(string parameterName, [NotNull] CommandLineArgumentParser parser, bool isOptional)
        {
            var containsOption = parser.HasOption(parameterName);

            if (!parser.HasNamedParameterValue(parameterName) && !containsOption)
            {
                if (isOptional)
                {
                    return null;
                }

                throw new InvalidOperationException(string.Format("Missing argument: {0}", parameterName));
            }

            if (!containsOption)
            {
                return parser.GetNamedParameterValue(parameterName);
            }

            return true;
        }

        /// <summary>
        /// Reached only with a non-null value, so any present flag or named value sets the
        /// property. The switch maps the argument name to its property.
        /// </summary>
        private static void SetBoolParameterValues([NotNull] SetParameterDto parameters)
        {
            var valueFromParameter = GetParameterValue(
                parameters.NameOfParameter,
                parameters.Parser,
                parameters.IsOptional);

            if (valueFromParameter == null)
            {
                return;
            }

            switch (parameters.NameOfParameter)
            {
                case "regularExpressionMode":
                    runnerParameters.RegularExpressionMode = !Equals(valueFromParameter.ToString(), null);
                    return;
                case "createRobotInfo":
                    runnerParameters.CreateRobotInfo = !Equals(valueFromParameter.ToString(), null);
                    return;
                case "createRobotInfoOnly":
                    runnerParameters.CreateRobotInfoOnly = !Equals(valueFromParameter.ToString(), null);
                    return;
                default:
                    // Thrown for names not handled above. The message holds the value, not the
                    // name.
                    throw new InvalidOperationException("Missing parameter: " + valueFromParameter);
            }
        }

        private static void SetEnumParameterValues([NotNull] SetParameterDto parameters)
        {
            var valueFromParameter = GetParameterValue(
                parameters.NameOfParameter,
                parameters.Parser,
                parameters.IsOptional);

            if (valueFromParameter == null)
            {
                return;
            }

            // The comparison is exact and case-sensitive, so "projects in root folder" falls
            // through to enum parsing.
            if (valueFromParameter.ToString().Equals(projectInRootFolder))
            {
                runnerParameters.SearchMode = SearchModeInformation.Projects;
            }
            else
            {
                SearchModeInformation searchModeValue;
                // Enum.TryParse is case-sensitive here. On failure it leaves the enum's zero
                // value, which then overwrites the Default set earlier.
                Enum.TryParse(valueFromParameter.ToString(), out searchModeValue);
                runnerParameters.SearchMode = searchModeValue;
            }
        }

        private static void SetIntegerParameterValues([NotNull] SetParameterDto parameters)
        {
            var valueFromParameter = GetParameterValue(
                parameters.NameOfParameter,
                parameters.Parser,
                parameters.IsOptional);

            if (valueFromParameter == null)
            {
                return;
            }

            // Only functionMaxDuration is handled. Other names are ignored silently, unlike in the
            // bool and string setters.
            if (parameters.NameOfParameter.Equals("functionMaxDuration"))
            {
                var functionMaxDuration = 0;
                int.TryParse(valueFromParameter.ToString(), out functionMaxDuration);
                runnerParameters.MaxExecutionDuration = functionMaxDuration;
            }
        }

        private static void SetStringParameterValues([NotNull] SetParameterDto parameters)
        {
            var valueFromParameter = GetParameterValue(
                parameters.NameOfParameter,
                parameters.Parser,
                parameters.IsOptional);

            if (valueFromParameter == null)
            {
                return;
            }

            // Every path argument is made absolute against the current working directory.
            // searchParameter is kept verbatim because it is a pattern, not a path.
            switch (parameters.NameOfParameter)
            {
                case "projectFolderRootPath":
                    runnerParameters.ProjectFolderPath = Path.GetFullPath(valueFromParameter.ToString());
                    break;

                case "projectCopyFolderPath":
                    runnerParameters.ProjectCopyFolderPath = Path.GetFullPath(valueFromParameter.ToString());
                    break;

                case "reportFolder":
                    runnerParameters.ReportFolderPath = Path.GetFullPath(valueFromParameter.ToString());
                    break;

                case "configurationMergeFolder":
                    runnerParameters.ConfigurationMergeFolder = Path.GetFullPath(valueFromParameter.ToString());
                    break;

                case "inspectionPlanPath":
                    runnerParameters.InspectionPlanFilePath = Path.GetFullPath(valueFromParameter.ToString());
                    break;

                case "functionFolder":
                    runnerParameters.FunctionFolderPath = Path.GetFullPath(valueFromParameter.ToString());
                    break;

                case "searchParameter":
                    runnerParameters.SearchParameter = valueFromParameter.ToString();
                    return;

                default:
                    throw new InvalidOperationException(string.Format("Missing parameter: {0}", valueFromParameter));
            }
        }

        /// <summary>
        /// Returns true only if both the ACL read and the creation of a throwaway file succeed. The
        /// file has a random name, a 1-byte buffer and DeleteOnClose, so it is deleted again when
        /// the using block disposes it.
        /// </summary>
        private bool CheckDirectoryAccess(string runnerParametersReportFolderPath)
        {
            try
            {
                // Throws if the folder is missing or its access control cannot be read, which
                // sends control to the catch block.
                Directory.GetAccessControl(runnerParametersReportFolderPath);

                // if it's usable, the "using" creates an empty file with write mode and instantly removes it (DeleteOnClose).
                using (File.Create(
                    Path.Combine(runnerParametersReportFolderPath, Path.GetRandomFileName()),
                    1,
                    FileOptions.DeleteOnClose))
                {
                    // Deliberately empty.
                }

                return true;
            }
            catch (Exception e)
            {
                // Any exception is logged with the folder and message and treated as no access.
                logger.WriteError("Access error for folder '" + runnerParametersReportFolderPath + "'."
                                  + Environment.NewLine + "Error message:" + Environment.NewLine + e.Message);
                return false;
            }
        }
    }
}
