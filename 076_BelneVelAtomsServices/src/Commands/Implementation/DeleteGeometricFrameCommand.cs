/*
 * Deletes a geometric frame and, unless told otherwise, every frame reference that points to it.
 * FindFrameReferences collects the IFrameReference customers of a frame. Either it returns all of
 * them, or only those held by a physical object other than the frame's own. DoExecute refuses to
 * delete a frame whose parent has a subject in the domain object manager, removes the collected
 * references, and then removes the frame itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Atoms;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.PhysicalObject;
using Syritia.ObjectStore;

namespace BelneVel.AtomsServices.Commands.Implementation
{
    public class DeleteGeometricFrameCommand : CommandBase, IDeleteGeometricFrameCommand
    {
        public DeleteGeometricFrameCommand(IObjectStore objectStore)
            : base(objectStore)
        {
        }

        public override string CommandName => "BelneVel.DeleteGeometricFrameComnmand";

        public bool DeleteFrameReferences { get; private set; }

        public IGeometricFrame GeometricFrame { get; private set; }

        public static List<IFrameTcpBaseReference> FindFrameReferences(IGeometricFrame geometricFrame)
        {
            return FindFrameReferences(geometricFrame, false);
        }

        /// <summary>
        /// With includeOwnReferences false, a reference is kept only if its PhysicalObject is
        /// non-null and differs from the frame's PhysicalObject. References without an object, or
        /// on the same object, are dropped.
        /// </summary>
        public static List<IFrameTcpBaseReference> FindFrameReferences(IGeometricFrame geometricFrame, bool includeOwnReferences)
        {
            var result = new List<IFrameTcpBaseReference>();
            var customers = geometricFrame.GetCustomers(typeof(IFrameReference));

            foreach (IFrameReference customer in customers.OfType<IFrameReference>())
            {
                if (includeOwnReferences)
                {
                    result.Add(customer);
                }
                else if (customer.PhysicalObject != null && !customer.PhysicalObject.Equals(geometricFrame.PhysicalObject))
                {
                    result.Add(customer);
                }
            }

            return result;
        }

        /// <summary>
        /// deleteFrameReferences defaults to true, so a plain Execute(frame) also removes all
        /// references, including the frame's own.
        /// </summary>
        public void Execute(IGeometricFrame geometricFrame, bool deleteFrameReferences = true)
        {
            GeometricFrame = geometricFrame;
            DeleteFrameReferences = deleteFrameReferences;

            Execute();
        }

        protected override void DoExecute()
        {
            if (GeometricFrame == null)
            {
                throw new InvalidOperationException("Provide a valid geometric frame");
            }

            // A non-null subject for the parent means the frame comes from the catalog. Callers
            // such as RemovePhysicalObjectCommand test this first to avoid the exception.
            if (ObjectStore.DomainObjectManager.GetSubject(GeometricFrame.Parent) != null)
            {
                throw new InvalidOperationException("Cannot delete geometric frame because it links into the catalog (instead of a modifiable copy).");
            }

            if (DeleteFrameReferences)
            {
                var frameReferences = FindFrameReferences(GeometricFrame, true);

                // Removes references from the last to the first, using the list built beforehand,
                // and only then removes the frame.
                for (int i = frameReferences.Count - 1; i >= 0; i--)
                {
                    frameReferences[i].Remove();
                }
            }

            GeometricFrame.Remove();
        }
    }
}
