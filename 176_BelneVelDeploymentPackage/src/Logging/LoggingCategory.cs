/*
 * Severity of a log message: Error is 0, Warning is 1, and Info is 2.
 */
namespace BelneVel.DeploymentPackage.Logging
{
    public enum LoggingCategory
    {
        Error,
        Warning,
        Info
    }
}
