namespace BelneVel.AFApplicationCore
{
    /// <summary>
    /// Provides set of types of all reasons of why an unhandled exception happens
    /// </summary>
    public enum ApplicationExitCode 
    {
        /// <summary>
        /// The values match Win32 system error codes, so the process exit code can be read with
        /// standard error tooling.
        /// </summary>
        ERROR_SUCCESS = 0,
        ERROR_INVALID_FUNCTION = 1,

        /// <remarks>0x136 </remarks>
        ERROR_INVALID_EXCEPTION_HANDLER = 310
    }
}
