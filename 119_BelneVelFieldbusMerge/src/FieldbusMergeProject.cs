#region Using Directives

using Syritia.Fdt.Container;

using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

#endregion Using Directives

namespace BelneVel.FieldbusMerge
{
    /// <summary>
    /// Pairs an FDT container with its connection files. ProjectConnectionsInformation is null for
    /// a target whose project was already open.
    /// </summary>
    public class FieldbusMergeProject
    {
        public FieldbusMergeProject (ISyritiaFdtContainer fdtContainer, ProjectConnectionsInformation projectConnectionsInformation)
        {
            this.SyritiaFdtContainer = fdtContainer;
            this.ProjectConnectionsInformation = projectConnectionsInformation;
        }

        public ISyritiaFdtContainer SyritiaFdtContainer { get; }
        public ProjectConnectionsInformation ProjectConnectionsInformation { get; }

        #region GetResourceList connection related methods

        /// <summary>
        ///     Gets the signal to be used for RL selection.
        /// </summary>
        /// <param name="signal"> The signal. </param>
        /// <returns>
        ///     If the parameter was a group, returns the first signal in the collection of signals connected to the target signal
        /// </returns>
        public ISignal GetResourceListNameBaseSignal(ISignal signal)
        {
            // Signals that are not groups are returned unchanged, and
            // ProjectConnectionsInformation is not read for them.
            if (!signal.IsGroup)
            {
                return signal;
            }

            // the base signal for resource list connection is always the first  
            return this.ProjectConnectionsInformation.GetGroupFirstSignal(signal);
        }

        #endregion
    }
}
