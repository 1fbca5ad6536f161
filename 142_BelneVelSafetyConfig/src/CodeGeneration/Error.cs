using BelneVel.DeploymentPackage;

namespace BelneVel.SafetyConfig.CodeGeneration
{
    /// <summary>
    /// The installer errors the safety actions report, as codes of the deployment package.
    /// </summary>
    internal static class Error
    {
        public const ErrorCode targetNotWritable = ErrorCode.FileElementCopyAction;

        public const ErrorCode refusingToBeInstalled = ErrorCode.InstallationNotAllowed;
    }
}
