/*
 * Holds the string keys that name the batch runner's parameters, together with a default maximum
 * execution duration and a component name.
 */
namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts
{
    public static class Constants
    {
        public const string ConfigurationMergeFolderParameterName = "configurationMergeFolder";

        public const string CreateRobotInfoOnlyParameterName = "createRobotInfoOnly";

        public const string CreateRobotInfoParameterName = "createRobotInfo";

        /// <summary>
        /// The default that pairs with the functionMaxDuration key below. Because it is a const,
        /// its value is copied into referencing assemblies at compile time, so changing it requires
        /// rebuilding them.
        /// </summary>
        public const int DefaultMaxExecutionDuration = 30;

        public const string FunctionFolderPathParameterName = "functionFolder";

        public const string InspectionPlanFilePathParameterName = "inspectionPlanPath";

        /// <summary>
        /// Like every const string here, this component name is compiled into each assembly that
        /// references it.
        /// </summary>
        public const string IocComponentName = "BelneVel.InspectionPlanRunner.InspectionPlanRunnerComponent";

        public const string MaxExecutionDurationParameterName = "functionMaxDuration";

        public const string ProjectCopyFolderPathParameterName = "projectCopyFolderPath";

        public const string ProjectFolderPathParameterName = "projectFolderRootPath";

        public const string RegularExpressionModeParameterName = "regularExpressionMode";

        public const string ReportFolderPathParameterName = "reportFolder";

        public const string SearchModeParameterName = "searchMode";

        public const string SearchParameterParameterName = "searchParameter";
    }
}
