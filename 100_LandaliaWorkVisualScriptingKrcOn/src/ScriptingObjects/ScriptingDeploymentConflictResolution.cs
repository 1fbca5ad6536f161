using Syritia.ObjectStore;
using Landalia.Logging;
using Landalia.WorkVisual.Scripting.Extensions;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.KrcOnline.Deployment;

using LoggerFactory = Landalia.Logging.LoggerFactory;

namespace Landalia.WorkVisual.Scripting.KrcOnline.ScriptingObjects
{
    /// <summary>
    ///     A conflict could be resolved by several kinds to solve the conflict. This object specifies this specific
    ///     resolution.
    /// </summary>
    public class ScriptingDeploymentConflictResolution : ScriptingObject, IScriptingDeploymentConflictResolution
    {
        /// <summary>
        /// Each instance wraps a single resolution of a deployment conflict.
        /// </summary>
        private readonly ILogger logger = LoggerFactory.GetLogger<ScriptingDeploymentConflictResolution>();

        /// <summary>
        /// The resolution is stored as the base's original object and is read back through the
        /// Resolution property.
        /// </summary>
        public ScriptingDeploymentConflictResolution(
            IContainer container,
            DeploymentConflictResolution resolution)
            : base(container, resolution)
        {
        }

        /// <summary>
        ///     Gets the description of this resolution.
        /// </summary>
        /// <value>The description.</value>
        public string Description => Resolution.Description;

        /// <summary>
        ///     Gets the title of this resolution.
        /// </summary>
        /// <value>The title.</value>
        public string Title => Resolution.Title;

        /// <summary>
        ///     Resolves the conflict.
        /// </summary>
        public void Resolve()
        {
            // Logged before Resolve, so the attempt appears in the log even if resolving throws.
            logger.Debug("Resolving conflict with resolution: " + Description);
            Resolution.Resolve();
        }

        /// <summary>
        ///     Gets a value indicating whether this resolution is the default for the parent conflict.
        /// </summary>
        public bool IsDefault => Resolution.IsDefault;

        /// <summary>
        /// The constructor only accepts a DeploymentConflictResolution, so this cast matches what
        /// the constructor stored.
        /// </summary>
        public DeploymentConflictResolution Resolution => (DeploymentConflictResolution) OriginalObject;
    }
}
