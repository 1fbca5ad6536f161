/*
 * Process exit codes: 0 means success and each listed failure has its own nonzero code.
 */
namespace BelneVel.Vrp.VrpApplication
{
    public enum ApplicationExitCode
    {
        Success = 0,
        AlreadyRunning = 1,
        InitializationError = 2,
        UnrecoverableProblem = 3,
    }
}
