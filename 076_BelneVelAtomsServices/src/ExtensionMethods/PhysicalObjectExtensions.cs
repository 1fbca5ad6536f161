using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServicesInterfaces;
using Syritia.ObjectStore.DomainObjects;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.AtomsServices.ExtensionMethods
{
    /// <summary>
    /// Provides several helpful <see cref="IPhysicalObject"/> extensions.
    /// </summary>
    public static class PhysicalObjectExtensions
    {
        #region private member

        /// <summary>
        /// Property name for the <see cref="IPhysicalObject"/> owner option identifier.
        /// </summary>
        private const string OwnerOptionIdentifierPropertyName = "OwnerOption";

        #endregion

        #region public methods

        /// <summary>
        /// Appends all frames of this <see cref="IPhysicalObject"/> to the given frame-list.
        /// </summary>
        /// <param name="physicalObject">The <see cref="IPhysicalObject"/> to get the frames from.</param>
        /// <param name="frames">The <see cref="List{T}"/> given.</param>
        public static void GetAllFrames(this IPhysicalObject physicalObject, List<IFrameReference> frames)
        {
            // Appends to the caller's list without clearing it, so repeated calls accumulate
            // duplicates.
            frames.AddRange(physicalObject.GeometricStates.SelectMany(gs => gs.FrameReferences));
        }

        /// <summary>
        /// Gets all <see cref="ITcpReference"/>s defined in this <see cref="IPhysicalObject"/> instance.
        /// </summary>
        /// <param name="physicalObject">The <see cref="IPhysicalObject"/>.</param>
        /// <returns>A list of all <see cref="ITcpReference"/>s defined.</returns>
        public static IList<ITcpReference> GetAllTcps(this IPhysicalObject physicalObject)
        {
            List<ITcpReference> tcps = new List<ITcpReference>();
            tcps.AddRange(physicalObject.GeometricStates.SelectMany(gs => gs.TcpReferences));
            return tcps;
        }

        /// <summary>
        /// Gets the first <see cref="IKinematicMachine"/> between this <see cref="IPhysicalObject"/> and the <see cref="IWorld"/>.
        /// </summary>
        /// <param name="physicalObject">The physical object.</param>
        /// <returns>An <see cref="IKinematicMachine"/>.</returns>
        public static IKinematicMachine GetFirstKinematicBetweenWorldAnd(this IPhysicalObject physicalObject)
        {
            // The list runs from the nearest parent out to the world, so the last kinematic
            // machine in it is the one closest to the world.
            return physicalObject.GetPhysicalObjectsBetweenWorldAnd().OfType<IKinematicMachine>().LastOrDefault();
        }

        /// <summary>
        /// Gets the parent kinematic of this <see cref="IPhysicalObject"/>.
        /// </summary>
        /// <param name="physicalObject">The physical object.</param>
        /// <returns>An <see cref="IKinematicMachine"/>.</returns>
        public static IKinematicMachine GetParentKinematic(this IPhysicalObject physicalObject)
        {
            // The first kinematic machine in the list is the nearest ancestor machine.
            return physicalObject.GetPhysicalObjectsBetweenWorldAnd().OfType<IKinematicMachine>().FirstOrDefault();
        }

        /// <summary>
        /// Gets all physical objects between this <see cref="IPhysicalObject"/> and the world.
        /// </summary>
        /// <param name="physicalObject">The <see cref="IPhysicalObject"/>.</param>
        /// <returns>A list of <see cref="IPhysicalObject"/>s; index 0 is the <see cref="IPhysicalObject"/> that follows this <see cref="IPhysicalObject"/>.</returns>
        public static List<IPhysicalObject> GetPhysicalObjectsBetweenWorldAnd(this IPhysicalObject physicalObject)
        {
            List<IPhysicalObject> foundObjects = new List<IPhysicalObject>();
            // Only the first geometric state is followed, and the object itself is not included in
            // the result.
            IFrameReference parentFrame = physicalObject.GeometricStates[0].ParentFrame;
            while (parentFrame != null)
            {
                foundObjects.Add(parentFrame.PhysicalObject);
                parentFrame = parentFrame.GeometricState.ParentFrame;
            }

            return foundObjects;
        }

        /// <summary>
        /// Gets the position in the next kinematic of this <see cref="IPhysicalObject"/>.
        /// </summary>
        /// <param name="physicalObject">The <see cref="IPhysicalObject"/>.</param>
        /// <returns>The position as <see cref="Frame" />.</returns>
        public static Frame GetPositionInNextKinematic(this IPhysicalObject physicalObject)
        {
            Frame basePos = Frame.Zero;
            // Starts from the object's own first frame and composes offsets toward the world until
            // a frame owned by a kinematic machine is reached; that machine's frame offset is not
            // included.
            IFrameReference parentFrame = physicalObject.GeometricStates[0].FrameReferences[0];
            while (parentFrame != null)
            {
                if (parentFrame.PhysicalObject is IKinematicMachine)
                {
                    break;
                }

                // Each parent offset is multiplied on the left, so the result is outer offsets
                // times inner offsets, the object's pose in the frame of the next machine. With no
                // machine above, it is the pose in the world.
                basePos = parentFrame.GeometricFrame.Offset.Multiply(basePos);
                parentFrame = parentFrame.GeometricState.ParentFrame;
            }

            return basePos;
        }

        /// <summary>
        /// Gets the <see cref="Frame"/> in parent <see cref="IPhysicalObject"/> coordinates.
        /// </summary>
        /// <param name="physicalObject">The <see cref="IPhysicalObject" />.</param>
        /// <returns>A <see cref="Frame"/>.</returns>
        public static Frame GetPositionInParent(this IPhysicalObject physicalObject)
        {
            return physicalObject.GeometricStates[0].Offset;
        }

        /// <summary>
        /// Gets the frames that are possible as 'Parent' of this <see cref="IPhysicalObject"/>.
        /// </summary>
        /// <param name="po">The physical object.</param>
        /// <returns>List of <see cref="IFrameReference"/>.</returns>
        public static IEnumerable<IFrameReference> GetPossibleBases(this IPhysicalObject po)
        {
            List<IFrameReference> frames = new List<IFrameReference>();

            foreach (IGeometricState geometricState in po.GeometricStates)
            {
                IDomainObjectList<IFrameReference> frameReferences = geometricState.FrameReferences;
                frames.AddRange(frameReferences.Where(frameReference => frameReference.IsVisibleToUser()));
            }

            return frames;
        }

        /// <summary>
        /// Gets the user visible frame references.
        /// </summary>
        /// <param name="po">The <see cref="IPhysicalObject"/>.</param>
        /// <returns>Returns a list of user visible <see cref="IFrameReference"/>s.</returns>
        public static IEnumerable<IFrameReference> GetUserVisibleFrameReferences(this IPhysicalObject po)
        {
            IList<IFrameReference> frameReferences = new List<IFrameReference>();
            IDomainObjectList<IGeometricState> geometricStates = po.GeometricStates;

            // For a machine, frames are taken from its kinematic nodes rather than from the
            // machine's own geometric states.
            if (po is IKinematicMachine)
            {
                foreach (IKinematicNode node in ((IKinematicMachine)po).KinematicNodes)
                {
                    geometricStates = node.GeometricStates;
                    foreach (IGeometricState geometricState in geometricStates)
                    {
                        foreach (IFrameReference frameReference in geometricState.FrameReferences)
                        {
                            IList<Syritia.ObjectStore.DomainObjects.IDomainObject> geometricStatesContainingThisFrameReference = frameReference.GetCustomers(typeof(IGeometricState));
                            if (geometricStatesContainingThisFrameReference.Count > 0)
                            {
                                foreach (Syritia.ObjectStore.DomainObjects.IDomainObject geometricStateThatContainsThisFrameReference in geometricStatesContainingThisFrameReference)
                                {
                                    // A frame that is referenced by geometric states is added once
                                    // for each state whose parent is not a kinematic node, so it
                                    // can appear more than once.
                                    if (!(geometricStateThatContainsThisFrameReference.Parent is IKinematicNode) && frameReference.IsVisibleToUser())
                                    {
                                        frameReferences.Add(frameReference);
                                    }
                                }
                            }
                            else
                            {
                                // A frame that no geometric state references is listed whenever it
                                // is visible to the user.
                                if (frameReference.IsVisibleToUser())
                                {
                                    frameReferences.Add(frameReference);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                foreach (IGeometricState geometricState in geometricStates)
                {
                    foreach (IFrameReference frameReference in geometricState.FrameReferences)
                    {
                        if (frameReference.IsVisibleToUser())
                        {
                            frameReferences.Add(frameReference);
                        }
                    }
                }
            }
            
            return frameReferences;
        }

        /// <summary>
        /// Sets the <see cref="Frame"/> in Parent coordinates.
        /// </summary>
        /// <param name="physicalObject">The <see cref="IPhysicalObject"/>.</param>
        /// <param name="position">The freashly set <see cref="Frame"/> in parent coordinates.</param>
        public static void SetPositionInParent(this IPhysicalObject physicalObject, Frame position)
        {
            physicalObject.GeometricStates[0].Offset = position;
        }
        #endregion

        /// <summary>
        /// Gets the owner option identifier.
        /// The option identifier is unique for a option in the opiton model. 
        /// If you e.g. have 20 versions of a robot with different configurations only the robot-base option have the same owner identifier whereas all the rest are different.
        /// </summary>
        /// <param name="physicalObject">The calling instance.</param>
        /// <returns>The option identifier as string.</returns>
        internal static string GetOwnerOptionIdentifier(this IPhysicalObject physicalObject)
        {
            // Objects without a properties root or without the tag give an empty string rather
            // than null.
            if (physicalObject.PropertiesRoot != null && physicalObject.PropertiesRoot.Properties.Contains(OwnerOptionIdentifierPropertyName))
            {
                return (string)physicalObject.PropertiesRoot.GetProperty(OwnerOptionIdentifierPropertyName).Value;
            }

            return string.Empty;
        }

        /// <summary>
        /// Writes the owner option identifier.
        /// </summary>
        /// <param name="physicalObject">The calling instance.</param>
        /// <param name="optionIdentifier">The owner option identifier.</param>
        internal static void WriteOwnerOptionIdentifier(this IPhysicalObject physicalObject, string optionIdentifier)
        {
            // Write-once: an existing identifier is never overwritten, and objects without a
            // properties root are skipped.
            if (physicalObject.PropertiesRoot == null || physicalObject.PropertiesRoot.ContainsProperty(OwnerOptionIdentifierPropertyName))
            {
                return;
            }

            IAccessRightsManager mgr = physicalObject.GetService<IAccessRightsManager>();
            // The property is created even when no access-rights manager is available; only the
            // visibility setting then gets skipped.
            IPropertyDescription prop = PropertiesNodeExtensions.CreateProperty(physicalObject.PropertiesRoot, OwnerOptionIdentifierPropertyName, optionIdentifier);
            if (mgr == null)
            {
                return;
            }

            // Grants visibility of the tag to the WorkVisual tool and denies visibility for
            // everything else.
            mgr.SetAccessRightsForTool(prop, KnownTools.WorkVisual, AccessRights.AccessRights.GrantVisible, AccessRights.AccessRights.DenyVisible);
        }
    }
}
