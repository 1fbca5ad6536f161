/*
 * Abstract base for transformers. Program calls ProcessProject with a source path and a
 * destination path, and subclasses log through the protected helpers, which do nothing when the
 * logger passed in is null.
 */
using BelneVel.CoreUtil.Logging;

namespace BelneVel.ProjectTransformer.Contracts
{
    internal abstract class ProjectTransformerBase
    {
        private readonly ILogger logger;

        protected ProjectTransformerBase(ILogger logger)
        {
            this.logger = logger;
        }

        internal abstract void ProcessProject(string sourceFile, string destinationFile);

        protected void LogInfo(string infoMessage)
        {
            logger?.WriteInfo(infoMessage);
        }

        protected void LogError(string errorMessage)
        {
            logger?.WriteError(errorMessage);
        }

        protected void LogWarning(string warningMessage)
        {
            logger?.WriteWarning(warningMessage);
        }
    }
}
