/*
 * Shared names and file extensions for the robot exchange: catalog names, the temp and project
 * extensions used when downloading projects, the log category, and the default project and
 * template names that the template service falls back to when configuration leaves them empty.
 */
namespace BelneVel.RuntimeTools.RobotExchange
{
    public static class RobotExchangeConstants
    {
        public const string ControllersCatalogName = "LandaliaControllers";

        public const string RobotCatalogName = "Robots";
        public static string RobotExchangeCatalogsDirectoryName = "TemporaryRobotCatalogs";

        public const string WorkVisualProjectExtension = ".wvs";
        public const string WorkVisualProjectTempExtension = ".temp";

        public static string ActiveControllerContextName = "BelneVel.ActiveDeviceController";
        public static string RobotExchangeLogCategory = "RobotExchange";
        public static string RobotExchangeProjectName = "RobotChanged";
        public static string RobotExchangeProjectTemplateName = "RobotExchangeTemplate";
    }
}
