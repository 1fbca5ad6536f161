using System.Collections.Generic;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.ProjectAnalysis.Triggers
{
    /// <inheritdoc />
    /// <summary>
    /// Trigger to act on changes to the tool base.
    /// </summary>
    public class ToolBaseChangedTrigger : AnalyzerTriggerBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ToolBaseChangedTrigger"/> class.
        /// </summary>
        /// <param name="objectStore">The object store.</param>
        public ToolBaseChangedTrigger(IObjectStore objectStore)
        {
            // The store is used without a null check, so it must be non-null, unlike in the other
            // triggers.
            objectStore.ObjectStoreChanged += this.OnObjectStoreChanged;
        }

        /// <inheritdoc />
        public override string Name => "ToolBaseChanged";

        /// <summary>
        /// Checks if a tool or base has changed in the object store.
        /// </summary>
        /// <param name="domainObjects">The changed domain objects.</param>
        /// <returns><see langword="true"/> if a tool or base is found; <see langword="false"/> otherwise.</returns>
        private static bool ToolBaseChanged(IEnumerable<IDomainObject> domainObjects)
        {
            // The search stops at the first match, so large change sets are not scanned in full
            // when a hit comes early.
            foreach (var domainObject in domainObjects)
            {
                // An object of any of these three interface types counts as a tool or base change.
                if (domainObject is IKinematicMachine)
                {
                    return true;
                }

                if (domainObject is IGeometricFrame)
                {
                    return true;
                }

                if (domainObject is IFrameTcpBaseReference)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Called when the <see cref="IObjectStore"/> has been changed.
        /// </summary>
        /// <param name="sender">The object store.</param>
        /// <param name="e">The event arguments.</param>
        private void OnObjectStoreChanged(object sender, ObjectStoreChangeEventArgs e)
        {
            // The lists are checked in order, changed then created then removed, and stop at the
            // first hit. Each store event raises at most once, with no delay.
            if (ToolBaseChanged(e.ChangedDomainObjects) ||
                ToolBaseChanged(e.CreatedDomainObjects) ||
                ToolBaseChanged(e.RemovedDomainObjects))
            {
                this.RaiseChanged();
            }
        }
    }
}
