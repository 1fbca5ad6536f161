/*
 * Provides static helpers shared by the tool and base view models. They gather external offset
 * drivers from kinematic machines, find the device controller above an object, build display
 * strings describing where an object sits in the kinematic chain, choose icons, compare version
 * strings and test drag-and-drop targets. Icon lookups for references go through a static cache
 * keyed by resource name or interface type name; entries are added on first use and never cleared.
 * The path builders share GetNodeName, so its axis renaming applies to every description they
 * produce.
 */
using System.Collections.Generic;
using Syritia.Components;
using Syritia.ObjectStore;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Controls.DragDrop;
using BelneVel.ToolBaseManagement.Properties;
using BelneVel.ToolBaseManagement.ToolBaseManagementService;

namespace BelneVel.ToolBaseManagement.ViewModel
{
    public static class ViewModelHelper
    {
        /// <summary>
        ///     Image name for a ref pin TCP as resource key in Syritia resource xaml file.
        /// </summary>
        private const string RefPinIcon = "RefPinTCP";

        /// <summary>
        ///     Image name for a ref pin reference as resource key in Syritia resource xaml file.
        /// </summary>
        private const string RefPinReferenceIconName = "RefPinReference";

        /// <summary>
        ///     Image name for a undefined tool or base as resource key in Syritia resource xaml file.
        /// </summary>
        private const string UndefinedIconName = "ToolBaseUndefined";

        /// <summary>
        /// Created lazily through IconCache and used by GetImage for references. Entries are added
        /// but never removed.
        /// </summary>
        private static IDictionary<string, object> iconCache;

        public static IDictionary<string, object> IconCache => iconCache ?? (iconCache = new Dictionary<string, object>());

        /// <summary>
        /// A null controller yields an empty list rather than null. Drivers are flattened machine
        /// by machine, then node by node, in enumeration order. No duplicates are removed, so a
        /// driver listed under two nodes appears twice.
        /// </summary>
        public static IList<IExternalOffsetDriver> GetAllExternalOffsetDrivers(IDeviceController deviceController)
        {
            var offsetDrivers = new List<IExternalOffsetDriver>();

            if (deviceController == null)
            {
                return offsetDrivers;
            }

            foreach (var machine in deviceController.GetKinematicMachines())
            {
                foreach (var node in machine.KinematicNodes)
                {
                    foreach (var driver in node.ExternalOffsetDrivers)
                    {
                        offsetDrivers.Add(driver);
                    }
                }
            }
            return offsetDrivers;
        }

        /// <summary>
        /// Uses the same flattening as the controller overload, limited to one machine's nodes. A
        /// null machine likewise returns an empty list.
        /// </summary>
        public static IList<IExternalOffsetDriver> GetAllExternalOffsetDrivers(IKinematicMachine kinematicMachine)
        {
            var offsetDrivers = new List<IExternalOffsetDriver>();

            if (kinematicMachine == null)
            {
                return offsetDrivers;
            }

            foreach (var node in kinematicMachine.KinematicNodes)
            {
                foreach (var driver in node.ExternalOffsetDrivers)
                {
                    offsetDrivers.Add(driver);
                }
            }

            return offsetDrivers;
        }

        /// <summary>
        /// A machine answers with its own controller. Any other object uses the first kinematic
        /// between the world and itself, returning null when there is none.
        /// </summary>
        public static IDeviceController GetDeviceController(IPhysicalObject physicalObject)
        {
            if (physicalObject == null)
            {
                return null;
            }

            var machine = physicalObject as IKinematicMachine;
            if (machine != null)
            {
                return machine.Controller;
            }

            machine = physicalObject.GetFirstKinematicBetweenWorldAnd();
            return machine?.Controller;
        }

        /// <summary>
        /// With a holding machine, the ToolParanthesesMachine format receives the object's name and
        /// then the machine's name. Without one, only the object's name is returned.
        /// </summary>
        public static string GetHoldingMachineHeader(IPhysicalObject physicalObject)
        {
            if (physicalObject == null)
            {
                return string.Empty;
            }

            var kinematicMachine = physicalObject.GetFirstKinematicBetweenWorldAnd();
            if (kinematicMachine != null)
            {
                return string.Format(Resources.ToolParanthesesMachine, physicalObject.DisplayName, kinematicMachine.DisplayName);
            }
            return physicalObject.DisplayName;
        }

        /// <summary>
        /// The checks run in a fixed order. A TCP reference whose TCP is a ref pin or measurement
        /// pin gets the ref pin reference icon. Next, an undefined reference gets the undefined
        /// icon. Everything else gets the DefaultImageAttribute image for its interface type. The
        /// first two checks need a resource service; without one, the method goes straight to the
        /// interface type image.
        /// </summary>
        public static object GetImage(IFrameTcpBaseReference reference, ICommonResourceService2 resourceService)
        {
            var tcpReference = reference as ITcpReference;

            if (resourceService != null && tcpReference?.Tcp != null)
            {
                if (tcpReference.Tcp.IsRefPin() || tcpReference.Tcp.IsMeasurementPin())
                {
                    object imageRef;
                    if (!IconCache.TryGetValue(RefPinReferenceIconName, out imageRef))
                    {
                        imageRef = resourceService.GetIcon(RefPinReferenceIconName);
                        IconCache.Add(RefPinReferenceIconName, imageRef);
                    }
                    return imageRef;
                }
            }

            if (resourceService != null && ToolBaseHelper.IsUndefinedObject(reference))
            {
                object imageRef;
                if (!IconCache.TryGetValue(UndefinedIconName, out imageRef))
                {
                    imageRef = resourceService.GetIcon(UndefinedIconName);
                    IconCache.Add(UndefinedIconName, imageRef);
                }
                return imageRef;
            }

            // Because the cache is keyed by InterfaceType.FullName, every reference of the same
            // interface type shares the first image computed for that type, whatever the
            // individual reference is.
            string key = reference.InterfaceType.FullName;
            object resultValue;
            if (!IconCache.TryGetValue(key, out resultValue))
            {
                resultValue = DefaultImageAttribute.GetValue(reference);
                IconCache.Add(key, resultValue);
            }
            return resultValue;
        }

        /// <summary>
        /// Unlike the reference overload, this one does not use IconCache. The pin icon is fetched
        /// from the resource service on every call.
        /// </summary>
        public static object GetImage(IGeometricTcp tcp, ICommonResourceService2 resourceService)
        {
            if (resourceService != null && (tcp.IsRefPin() || tcp.IsMeasurementPin()))
            {
                return resourceService.GetIcon(RefPinIcon);
            }

            return DefaultImageAttribute.GetValue(tcp);
        }

        /// <summary>
        /// The resource service is not consulted; the image comes only from DefaultImageAttribute.
        /// </summary>
        public static object GetImage(IGeometricFrame geometricFrame, ICommonResourceService2 resourceService)
        {
            return DefaultImageAttribute.GetValue(geometricFrame);
        }

        public static object GetImage(IPhysicalObject physicalObject)
        {
            return DefaultImageAttribute.GetValue(physicalObject);
        }

        /// <summary>
        /// Objects that are not nodes yield the NoKinematicNode text. The display names "A6" and
        /// "DefaultAxisName" are replaced by the Flange and LastAxis texts, and any other node
        /// keeps its display name. The match is exact and case-sensitive.
        /// </summary>
        public static string GetNodeName(IPhysicalObject physicalObject)
        {
            var kinematicNode = physicalObject as IKinematicNode;
            if (kinematicNode == null)
            {
                return Resources.NoKinematicNode;
            }
            if (kinematicNode.DisplayName.Equals("A6"))
            {
                return Resources.Flange;
            }
            if (kinematicNode.DisplayName.Equals("DefaultAxisName"))
            {
                return Resources.LastAxis;
            }

            return kinematicNode.DisplayName;
        }

        /// <summary>
        /// A node describes itself as an axis of its machine, or of the cell when it has no
        /// machine. Any other object is placed at the node that owns the parent frame of its first
        /// geometric state. It is described as lying in the cell when it has no states, has no
        /// parent frame, or that owner is not a node.
        /// </summary>
        public static string GetParentPathToMachine(IPhysicalObject physicalObject)
        {
            if (physicalObject == null)
            {
                return string.Empty;
            }

            var kinematicNode = physicalObject as IKinematicNode;
            if (kinematicNode != null)
                return string.Format(Resources.AxisOfMachine, GetNodeName(kinematicNode), kinematicNode.KinematicMachine?.DisplayName ?? Resources.InCell);

            // Only the first geometric state is inspected; later states do not affect the path.
            if (physicalObject.GeometricStates.Count > 0 && physicalObject.GeometricStates[0].ParentFrame != null)
            {
                kinematicNode = physicalObject.GeometricStates[0].ParentFrame.PhysicalObject as IKinematicNode;
            }

            if (kinematicNode == null)
            {
                return string.Format(Resources.PhysicalObjectInCell, physicalObject.DisplayName);
            }
            if (kinematicNode.KinematicMachine == null)
            {
                return string.Format(Resources.ToolAtAxisOfMachine, physicalObject.DisplayName, GetNodeName(kinematicNode), Resources.InCell);
            }
            return string.Format(Resources.ToolAtAxisOfMachine, physicalObject.DisplayName, GetNodeName(kinematicNode), kinematicNode.KinematicMachine.DisplayName);
        }

        /// <summary>
        /// Works like GetParentPathToMachine but stops at the node. A node returns its own name, an
        /// object under a node is formatted with AxisAtNode, and anything else is placed in the
        /// cell. A null object yields NoParent rather than an empty string.
        /// </summary>
        public static string GetParentPathToNode(IPhysicalObject physicalObject)
        {
            if (physicalObject == null)
            {
                return Resources.NoParent;
            }

            var kinematicNode = physicalObject as IKinematicNode;
            if (kinematicNode != null)
                return GetNodeName(physicalObject);

            if (physicalObject.GeometricStates.Count > 0 && physicalObject.GeometricStates[0].ParentFrame != null)
            {
                kinematicNode = physicalObject.GeometricStates[0].ParentFrame.PhysicalObject as IKinematicNode;
            }

            if (kinematicNode == null)
            {
                return string.Format(Resources.PhysicalObjectInCell, physicalObject.DisplayName);
            }

            return string.Format(Resources.AxisAtNode, physicalObject.DisplayName, GetNodeName(kinematicNode));
        }

        /// <summary>
        ///     Provides version compatibility check for toolbase management.
        /// </summary>
        /// <param name="required">Required version to be compatible with. Same as Api version.</param>
        /// <param name="candidate">Candidate to be tested. Same as Controller version.</param>
        /// <param name="higher">True to check if candidate is at least the required api version (open connection), false to check if candidate is the same version.</param>
        /// <returns>True if compatible, else false.</returns>
        public static bool IsCompatibleVersion(string required, string candidate, bool higher = true)
        {
            // A null or empty version on either side counts as incompatible instead of throwing.
            if (string.IsNullOrEmpty(required)) return false;
            if (string.IsNullOrEmpty(candidate)) return false;

            // System.Version throws for strings it cannot parse, such as "1" or "1.x", so
            // malformed inputs propagate as exceptions.
            var requiredVersion = new System.Version(required);
            var candidateVersion = new System.Version(candidate);

            // Example: required "1.2" with candidate "1.3" gives true when higher is set and false
            // otherwise. A missing component ranks below zero, so required "1.2.0" against
            // candidate "1.2" is false in both modes.
            return higher ? requiredVersion <= candidateVersion : requiredVersion == candidateVersion;
        }

        /// <summary>
        /// A target counts as a free slot only when it is a FreeSlotViewModel that is not also a
        /// ReferenceViewModel. Any other target, including null, returns false.
        /// </summary>
        public static bool IsFreeSlot(DragDropInfo dragDropInfo)
        {
            var targetObject = dragDropInfo.TargetObject;

            if (targetObject is FreeSlotViewModel == false)
            {
                return false;
            }

            return !(targetObject is ReferenceViewModel);
        }
    }
}
