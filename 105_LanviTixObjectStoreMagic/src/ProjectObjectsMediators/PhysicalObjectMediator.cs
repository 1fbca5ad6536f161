using Syritia.ObjectStore;
using BelneVel.Atoms.PhysicalObject;
using System;
using System.Linq;
using TelveVo.Create3D;

namespace LanviTix.ObjectStoreMagic.ProjectObjectsMediators
{
    /// <summary>
    /// Mediate a WoV physical object (with identifiers, geometric state, etc.) to the simulation component.
    /// </summary>
    /// <seealso cref="MediatorBase" />
    internal class PhysicalObjectMediator : MediatorBase
    {
        private readonly ISimComponent simComponent;
        private readonly IPhysicalObject physicalObject;

        /// <summary>
        /// Initializes a new instance of the <see cref="PhysicalObjectMediator"/> class.
        /// </summary>
        /// <param name="simComponent">The simulation component.</param>
        /// <param name="physicalObject">The physical object.</param>
        /// <param name="application">The simulations application handle.</param>
        /// <param name="objectStore">The object store.</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        internal PhysicalObjectMediator(ISimComponent simComponent, IPhysicalObject physicalObject, IApplication application, IObjectStore objectStore)
            : base(application, objectStore)
        {
            // A null simulation component or physical object makes construction fail at once.
            this.simComponent = simComponent ?? throw new ArgumentNullException(nameof(simComponent));
            this.physicalObject = physicalObject ?? throw new ArgumentNullException(nameof(physicalObject));

            // An existing visual representation is kept. Only an empty one is linked to the
            // component's VCID.
            if (string.IsNullOrWhiteSpace(physicalObject.VisualRepresentation))
                physicalObject.VisualRepresentation = $"VCID:{simComponent.VCID}";

            // The component's name is the source of truth on creation; the store's name is only
            // written back when the scene is overwritten.
            physicalObject.DisplayName = simComponent.Name;

            Utils.SetWoVSystemPath(simComponent, physicalObject, "WoVSystemPath");
        }

        /// <summary>
        /// Performs the specific tasks to initialize a simulation scene.
        /// </summary>
        /// <param name="overwriteSceneInfo">If set to <c>true</c>, certain scene properties may be
        /// overwritten by domain property values.</param>
        internal override void ApplyObjectStoreValuesToSim(bool overwriteSceneInfo)
        {
            // Without permission to overwrite, the scene keeps its own name and position.
            if (!overwriteSceneInfo)
                return;

            simComponent.Name = physicalObject.DisplayName;
            // Only the first geometric state is applied. With no state, only the name is updated.
            var geoState = physicalObject.GeometricStates.FirstOrDefault();
            if (geoState != null)
            {
                // Set absolute position value
                simComponent.RootNode.TransformationInReference = Utils.ToMatrix(geoState.Offset);

                // Rebuild component to ensure that all selection boxes etc. are also adjusted
                simComponent.Rebuild();
            }
        }

        /// <summary>
        /// Performs the specific tasks to save component data into the Object Store.
        /// </summary>
        internal override void ApplySimValuesToObjectStore()
        {
            physicalObject.DisplayName = simComponent.Name;
        }
    }
}
