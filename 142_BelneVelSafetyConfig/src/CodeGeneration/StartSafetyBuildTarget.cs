using System;
using System.CodeDom;
using BelneVel.CodeGeneration;
using BelneVel.CoreUtil.Attributes;
using BelneVel.SafetyConfig.Common;

namespace BelneVel.SafetyConfig.CodeGeneration
{
    /// <summary>
    /// Starts the safety build by opening a new log bracket.
    /// </summary>
    internal class StartSafetyBuildTarget : SafetyTarget
    {
        /// <summary>
        /// Static, so that StopSafetyBuildTarget can reach the bracket. Start must run before Stop,
        /// and only the most recent bracket is held.
        /// </summary>
        private static IDisposable safetyBuildBracket;

        public static IDisposable SafetyBuildBracket
        {
            get { return safetyBuildBracket; }
        }

        /// <summary>
        /// Starts the safety build and opens a new log bracket within the Datalogger.
        /// </summary>
        /// <param name="item">The item to build.</param>
        /// <param name="model">The model.</param>
        /// <param name="outputDirectory">The output directory.</param>
        /// <returns>The build result.</returns>
        public override IBuildResult Build(object item, IPlatformModel model, string outputDirectory)
        {
            safetyBuildBracket = SCHelpers.CreateBracket("Safety Build");

            // Produces no file. The result carries neither a target path nor a deployment
            // description.
            var result = new BuildResult(buildSucceeded: false, targetPath: null, deploymentDescription: null);
            return result;
        }
    }
}
