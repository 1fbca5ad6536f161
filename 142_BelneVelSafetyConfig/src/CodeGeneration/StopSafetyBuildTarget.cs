using BelneVel.CodeGeneration;
using BelneVel.CoreUtil.Attributes;

namespace BelneVel.SafetyConfig.CodeGeneration
{
    /// <summary>
    /// Stops the safety build by closing the log bracket.
    /// </summary>
    internal class StopSafetyBuildTarget : SafetyTarget
    {
        /// <summary>
        /// Stops the safety build and closes the log bracket within the Datalogger.
        /// </summary>
        /// <param name="item">The item to build.</param>
        /// <param name="model">The model.</param>
        /// <param name="outputDirectory">The output directory.</param>
        /// <returns>The build result.</returns>
        public override IBuildResult Build(object item, IPlatformModel model, string outputDirectory)
        {
            // Closes the bracket opened by StartSafetyBuildTarget.Build, which must have run
            // earlier. The static property keeps the disposed instance.
            StartSafetyBuildTarget.SafetyBuildBracket.Dispose();

            // Like the start target, this produces no file and reports no path.
            var result = new BuildResult(buildSucceeded: false, targetPath: null, deploymentDescription: null);
            return result;
        }
    }
}
