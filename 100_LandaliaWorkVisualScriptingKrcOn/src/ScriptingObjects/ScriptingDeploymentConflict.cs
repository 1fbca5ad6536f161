using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.KrcOnline.Deployment;

namespace Landalia.WorkVisual.Scripting.KrcOnline.ScriptingObjects
{
    /// <summary>
    /// Class that represents an object of kind 'DeploymentConflict' used for scripting.
    /// </summary>
    [DebuggerDisplay("{Title}")]
    public class ScriptingDeploymentConflict : ScriptingObject, IScriptingDeploymentConflict
    {
        /// <summary>
        /// Filled on first read of Resolutions and kept afterwards, so later changes to the
        /// underlying conflict's resolutions are not picked up.
        /// </summary>
        List<IScriptingDeploymentConflictResolution> resolutions;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ScriptingDeploymentConflict(IContainer container, DeploymentConflict conflict)
            : base(container, conflict)
        {
        }

        /// <summary>
        /// Gets a list of possible ways to resolve the conflict.
        /// </summary>
        public IEnumerable<IScriptingDeploymentConflictResolution> Resolutions
        {
            // Wrappers are built once into a list rather than a lazy Select, so repeated reads and
            // DefaultResolution return the same objects instead of new ones.
            get { return this.resolutions ?? (this.resolutions = new List<IScriptingDeploymentConflictResolution>(this.DeploymentConflict.Resolutions.Select(resolution => new ScriptingDeploymentConflictResolution(this.Container, resolution)))); }
        }

        /// <summary>
        /// Gets the title that allows to identify and group similar deployment conflicts.
        /// </summary>
        public string Title
        {
            get { return DeploymentConflict.Title; }
        }

        /// <summary>
        /// Gets a description describing the possible resolutions of the conflict in detail.
        /// </summary>
        public string Description
        {
            get { return DeploymentConflict.Description; }
        }

        /// <summary>
        /// Resolves the conflict using the default resolution of the conflict.
        /// </summary>
        public void Resolve()
        {
            // Throws rather than silently skipping, so a script cannot treat an unresolved
            // conflict as handled.
            if (DefaultResolution == null)
            {
                throw new ScriptException("No default resolution available for conflict '" + Description + "'.");
            }

            DefaultResolution.Resolve();
        }

        /// <summary>
        /// Gets the conflict type.
        /// </summary>
        public ScriptingDeploymentConflictType ConflictType
        {
            get { return this.DeploymentConflict.ConflictType.ToScriptingDeploymentConflictType(); }
        }

        /// <summary>
        /// Gets the default resolution to resolve the conflict. Might be null.
        /// </summary>
        public IScriptingDeploymentConflictResolution DefaultResolution
        {
            // If several resolutions are flagged as default, the first in list order wins; null
            // when none is flagged or the list is empty.
            get { return this.Resolutions.FirstOrDefault(x => x.IsDefault); }
        }

        /// <summary>
        /// Gets the <see cref="DeploymentConflict"/> behind the scripting object.
        /// </summary>
        private DeploymentConflict DeploymentConflict
        {
            get { return (DeploymentConflict)this.OriginalObject; }
        }
    }
}
