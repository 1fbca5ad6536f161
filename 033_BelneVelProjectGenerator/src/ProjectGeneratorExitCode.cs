using BelneVel.CoreUtil.Diagnostics;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.ProjectGenerator
{
    /// <summary>
    /// Exit code of project generator
    /// </summary>
    public enum ProjectGeneratorExitCode
    {
        /// <summary>
        /// Exitcode of project generator, no error
        /// </summary>
        NoError = 0,

        /// <summary>
        /// Exitcode of project generator, on unexpected exception
        /// </summary>
        UnexpectedException = -1,

        /// <summary>
        /// Exitcode of project generator, on expected exception
        /// </summary>
        ExpectedException = -2,

       /// <summary>
        /// Exit code of project generator if project verification faild
        /// </summary>
        VerifyFaild = -3,

        // The names the console program uses.
        Success = NoError,
        UnhandledException = UnexpectedException,
        ParameterError = ExpectedException,
        ProjectException = VerifyFaild
    }
}
