/*
 * Maps objects read from an intermediate model back onto tcps, frames, tool and frame references
 * and machine transformation identifiers that already exist around a device controller's cell. The
 * constructor builds lookup tables once, keyed by object identifier, mech type and cooperation
 * index, and takes snapshots of the reference lists; later lookups read only these snapshots plus
 * the object store. The public finders try an exact identifier first, then names scoped to the
 * candidate's resolved parent machine, then global names. Hits by identifier or global name must
 * also pass a check that they belong to that same machine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.MadaConfiguration.Helpers;
using BelneVel.ToolBaseManagement.FileHandling.IntermediateModel;

namespace BelneVel.ToolBaseManagement.BackToModel
{
    /// <summary>
    /// Lookups return null or false rather than throwing when nothing or more than one candidate
    /// matches; the cached tables do not see changes made to the cell after construction.
    /// </summary>
    public class ObjectFinder
    {
        private readonly ICell cell;
        private readonly IObjectStore objectStore;
        /// <summary>
        /// Holds frames of plain physical objects plus frames on kinematic nodes of machines, keyed
        /// by object identifier.
        /// </summary>
        private readonly IDictionary<string, IGeometricFrame> hashedFrames;
        private readonly IDictionary<string, IGeometricTcp> hashedTcps;
        /// <summary>
        /// Each machine identifier maps to every transformation identifier of that machine, so a
        /// multi-transformation machine has several entries.
        /// </summary>
        private readonly IDictionary<string, MachineTransformationIdentifier[]> hashedMachines;
        /// <summary>
        /// Outer key is the cooperation index between the local controller and a team controller;
        /// the inner map picks a transformation by mech type.
        /// </summary>
        private readonly IDictionary<int, IDictionary<MechType, MachineTransformationIdentifier>> hashedMechTypes;
        private readonly IList<ITcpReference> existingToolReferences;
        private readonly IList<ITcpReference> existingExtToolReferences;
        private readonly IList<IFrameReference> existingFrameReferences;

        /// <summary>
        /// The cast of the controller's parent to ICell throws if the parent is not a cell. It must
        /// run first because the table builders below read the cell field.
        /// </summary>
        public ObjectFinder(IDeviceController localController, IObjectStore objectStore, IToolBaseManagement toolBaseManagement, ICooperationManager cooperationManager, IMachineTypeResolver machineTypeResolver)
        {
            this.cell = (ICell)localController.Parent;
            this.objectStore = objectStore;
            this.hashedTcps = GetHashedTcps(cell);
            this.hashedFrames = GetHashedFrames(cell);
            this.hashedMachines = GetHashedMachines(cell);
            this.hashedMechTypes = GetHashedMechTypes(localController, cooperationManager, machineTypeResolver);
            this.existingToolReferences = toolBaseManagement.GetAllNonExternalTcpReferences(localController);
            this.existingExtToolReferences = toolBaseManagement.GetAllExternalTcpReferences(localController);
            this.existingFrameReferences = toolBaseManagement.GetAllFrameReferences(localController);
        }

        /// <summary>
        /// Returns the match only if exactly one element satisfies the predicate; a second match
        /// returns default at once. Example: for display names [A, B, A], searching A gives default
        /// and searching B gives the B item.
        /// </summary>
        private static T UniqueOrDefault<T>(IEnumerable<T> source, Func<T, bool> predicate)
        {
            T result = default(T);
            bool found = false;

            foreach (T item in source)
            {
                if (predicate(item))
                {
                    if (found)
                    {
                        return default(T);
                    }

                    result = item;
                    found = true;
                }
            }

            return result;
        }

        /// <summary>
        /// The comparison is ordinal and case-sensitive; objects with a null display name are
        /// skipped, so a null name never matches.
        /// </summary>
        private static T FindByName<T>(IEnumerable<T> source, string name) where T : INamedDomainObject
        {
            return UniqueOrDefault(source, (m) => m.DisplayName != null && m.DisplayName.Equals(name));
        }

        private static IDictionary<string, IGeometricFrame> GetHashedFrames(ICell cell)
        {
            // ToDictionary throws on duplicate identifiers among the plain objects' frames.
            var frames = cell.PhysicalObjects
                .SelectMany(po => po.GeometricFrames)
                .ToDictionary(frame => frame.GetObjectIdentifer());

            var machines = cell.PhysicalObjects.OfType<IKinematicMachine>();

            foreach (var machine in machines)
            {
                var nodeFrames = machine.KinematicNodes
                    .SelectMany(n => n.GeometricFrames);

                foreach (var frame in nodeFrames)
                {
                    // The indexer, unlike Add, overwrites, so a node frame replaces any earlier
                    // entry with the same identifier.
                    frames[frame.GetObjectIdentifer()] = frame;
                }
            }

            return frames;
        }

        /// <summary>
        /// Throws if two machines in the cell share an object identifier.
        /// </summary>
        private static IDictionary<string, MachineTransformationIdentifier[]> GetHashedMachines(ICell cell)
        {
            return cell.PhysicalObjects
                .OfType<IKinematicMachine>()
                .ToDictionary(
                    m => m.GetObjectIdentifer(),
                    m => MachineTransformationIdentifier.All(m)
                );
        }

        private static IDictionary<string, IGeometricTcp> GetHashedTcps(ICell cell)
        {
            IDictionary<string, IGeometricTcp> hashedTcps = new Dictionary<string, IGeometricTcp>();

            foreach (var physicalObject in cell.PhysicalObjects)
            {
                // For a machine, only the tcps of its kinematic nodes are indexed, not the
                // machine's own ToolsTcp list.
                if (physicalObject is IKinematicMachine machine)
                {
                    var nodeTcps = machine.KinematicNodes
                        .SelectMany(node => node.ToolsTcp);

                    foreach (var tcp in nodeTcps)
                    {
                        // Add throws on a duplicate tcp identifier, which would abort
                        // construction.
                        hashedTcps.Add(tcp.GetObjectIdentifer(), tcp);
                    }
                }
                else
                {
                    foreach (var tcp in physicalObject.ToolsTcp)
                    {
                        hashedTcps.Add(tcp.GetObjectIdentifer(), tcp);
                    }
                }
            }

            return hashedTcps;
        }

        private static IDictionary<int, IDictionary<MechType, MachineTransformationIdentifier>> GetHashedMechTypes(IDeviceController localController, ICooperationManager cooperationManager, IMachineTypeResolver machineTypeResolver)
        {
            var result = new Dictionary<int, IDictionary<MechType, MachineTransformationIdentifier>>();

            // With a team, each controller gets the cooperation index the cooperation manager
            // computes against the local controller; when two controllers share an index, only the
            // first one is kept.
            if (localController.Team != null)
            {
                foreach (var controller in localController.Team.Controllers)
                {
                    var coop = cooperationManager.GetCooperationIndex(localController, controller);

                    if (!result.ContainsKey(coop))
                    {
                        result.Add(coop, GetHashedMechTypesForController(controller, machineTypeResolver));
                    }
                }
            }
            else
            {
                // Without a team, the local controller's machines are stored under cooperation
                // index 1.
                result.Add(1, GetHashedMechTypesForController(localController, machineTypeResolver));
            }

            return result;
        }

        private static IDictionary<MechType, MachineTransformationIdentifier> GetHashedMechTypesForController(IDeviceController controller, IMachineTypeResolver machineTypeResolver)
        {
            // The 6 is only an initial capacity; the map can grow.
            var result = new Dictionary<MechType, MachineTransformationIdentifier>(6);

            foreach (var machine in controller.ActiveDevices.OfType<IKinematicMachine>())
            {
                // A multi-transformation machine is registered once per end node, each with its
                // own mech type. When two machines resolve to the same mech type, the last one
                // overwrites the earlier one.
                if (machine.IsMultiTrafoKinematic())
                {
                    foreach (var endNode in machine.GetEndNodes())
                    {
                        var mechType = machineTypeResolver.GetMechType(endNode);
                        result[mechType] = MachineTransformationIdentifier.For(endNode);
                    }
                }
                else
                {
                    var mechType = machineTypeResolver.GetMechType(machine);
                    result[mechType] = MachineTransformationIdentifier.For(machine);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns false for a null or empty identifier; otherwise the cache is checked before the
        /// object store.
        /// </summary>
        public bool TryGetTcpByIdentifier(string identifier, out IGeometricTcp tcp)
        {
            if (!string.IsNullOrEmpty(identifier))
            {
                if (hashedTcps.TryGetValue(identifier, out tcp))
                {
                    return true;
                }

                // On a cache miss the identifier is treated as an object-store path to a tcp
                // reference, and that reference's tcp is returned.
                var tcpRef = this.GetDomainObjectForPath<ITcpReference>(identifier);

                if (tcpRef?.Tcp != null)
                {
                    tcp = tcpRef.Tcp;
                    return true;
                }
            }

            tcp = null;
            return false;
        }

        public bool TryGetFrameByIdentifier(string identifier, out IGeometricFrame frame)
        {
            if (!string.IsNullOrEmpty(identifier))
            {
                if (hashedFrames.TryGetValue(identifier, out frame))
                {
                    return true;
                }

                // Same fallback as for tcps: the identifier is resolved as a path to a frame
                // reference.
                var frameRef = this.GetDomainObjectForPath<IFrameReference>(identifier);

                if (frameRef?.GeometricFrame != null)
                {
                    frame = frameRef.GeometricFrame;
                    return true;
                }
            }

            frame = null;
            return false;
        }

        /// <summary>
        /// The flag selects which snapshot is searched, so an external tool is never found among
        /// non-external references and vice versa.
        /// </summary>
        public bool TryGetToolReferenceByName(string name, bool searchExternalTool, out ITcpReference tcpReference)
        {
            if (!searchExternalTool)
            {
                tcpReference = FindByName(existingToolReferences, name);
            }
            else
            {
                tcpReference = FindByName(existingExtToolReferences, name);
            }

            return tcpReference != null;
        }

        public bool TryGetFrameReferenceByName(string name, out IFrameReference frameReference)
        {
            frameReference = FindByName(existingFrameReferences, name);
            return frameReference != null;
        }

        /// <summary>
        /// Resolution order: machine identifier (returned at once only when it yields a single
        /// transformation), then mech type within the cooperation index, then transformation name,
        /// then the first transformation of the identifier hit, then the machine display name.
        /// Example: an identifier matching a machine with three transformations keeps the first one
        /// as a fallback until mech type and transformation name have both failed.
        /// </summary>
        public MachineTransformationIdentifier FindTransformationIdentifierFor(Machine machine)
        {
            if (machine == null)
            {
                return null;
            }

            MachineTransformationIdentifier identifier = null;

            if (this.TryGetTransformationIdentifiersByMachineIdentifier(machine.Identifier, out var machineTransformationIdentifiers))
            {
                // A single transformation is unambiguous, so later criteria are skipped.
                if (machineTransformationIdentifiers.Length == 1)
                {
                    return machineTransformationIdentifiers[0];
                }

                // Null when the array is empty, which lets the later steps run.
                identifier = machineTransformationIdentifiers.FirstOrDefault();
            }

            // KoopKrcIndex is used as the cooperation-index key of the mech type table.
            if (TryGetTransformationIdentifierByMechType(machine.KoopKrcIndex, machine.MechType, out var transformationIdentifier))
            {
                return transformationIdentifier;
            }

            if (this.TryGetTransformationIdentifierByTransformationName(machine.Name, out transformationIdentifier))
            {
                return transformationIdentifier;
            }

            // Reached only after mech type and transformation name both failed.
            if (identifier != null)
            {
                return identifier;
            }

            // last attempt, try to lookup machine names
            if (this.TryGetTransformationIdentifiersByMachineName(machine.Name, out machineTransformationIdentifiers))
            {
                // Reached only when the machine identifier gave no usable entry.
                return machineTransformationIdentifiers.FirstOrDefault();
            }

            return null;
        }

        public IGeometricTcp FindExistingTcpFor(FrameObject toolCandidate)
        {
            // try to lookup tcp by its identifier
            if (this.TryGetTcpByIdentifier(toolCandidate.ObjectIdentifier, out var tcp))
            {
                // An identifier hit on the wrong machine returns null without falling back to name
                // lookups.
                if (!this.IsCorrectFrame(tcp, toolCandidate))
                {
                    return null;
                }

                return tcp;
            }

            // get the machine to use environment tools
            var machineIdentifier = this.FindTransformationIdentifierFor(toolCandidate.ParentMachine);

            // first try machine tools
            if (machineIdentifier != null &&
                this.TryGetMachineToolReferenceByName(toolCandidate.Name, machineIdentifier, out var machineToolReference))
            {
                // This reference was taken from the resolved machine's own nodes, so no machine
                // check is repeated.
                return machineToolReference.Tcp;
            }

            // then try to search in tools
            if (toolCandidate is Tool tool &&
                this.TryGetToolReferenceByName(toolCandidate.Name, tool.IsExternalTool, out var toolReference))
            {
                // A global name match on a different machine or end node is rejected.
                if (!this.IsCorrectFrame(toolReference.Tcp, tool))
                {
                    return null;
                }

                return toolReference.Tcp;
            }

            return null;
        }

        public IGeometricFrame FindExistingFrameFor(FrameObject theBase)
        {
            // try to lookup frame by its identifier
            if (this.TryGetFrameByIdentifier(theBase.ObjectIdentifier, out var frame))
            {
                // As for tcps, a frame found by identifier on the wrong machine ends the search
                // with null.
                if (!this.IsCorrectFrame(frame, theBase))
                {
                    return null;
                }

                return frame;
            }

            var machineIdentifier = this.FindTransformationIdentifierFor(theBase.ParentMachine);

            // try to lookup machine frame
            if (machineIdentifier != null &&
                this.TryGetMachineFrameReferenceByName(theBase.Name, machineIdentifier, out var machineFrameReference))
            {
                // Frames found through the resolved machine's references need no further machine
                // check.
                return machineFrameReference.GeometricFrame;
            }

            // try to lookup frame by name
            if (this.TryGetFrameReferenceByName(theBase.Name, out var frameReference))
            {
                // A globally unique frame name is still checked against the candidate's parent
                // machine.
                if (!this.IsCorrectFrame(frameReference.GeometricFrame, theBase))
                {
                    return null;
                }

                return frameReference.GeometricFrame;
            }

            return null;
        }

        /// <summary>
        /// Returns false when no transformation was resolved. The name must be unique across all
        /// searched nodes, or the lookup fails.
        /// </summary>
        private bool TryGetMachineFrameReferenceByName(string name, MachineTransformationIdentifier transformationIdentifier, out IFrameReference frameReference)
        {
            if (transformationIdentifier == null)
            {
                frameReference = null;
                return false;
            }

            IEnumerable<IFrameReference> geometricFrameRefs;

            if (transformationIdentifier.IsMultiTransformationMachine)
            {
                // For a multi-transformation machine only its end node is searched. Otherwise
                // every kinematic node of the machine is searched.
                IList<IKinematicNode> nodes = new List<IKinematicNode> { transformationIdentifier.EndNode };

                geometricFrameRefs = nodes
                    .Where(n => n.GeometricStates.Any())
                    .SelectMany(n => n.GeometricStates[0].FrameReferences);
            }
            else
            {
                geometricFrameRefs = transformationIdentifier.Machine.KinematicNodes
                    .Where(n => n.GeometricStates.Any())
                    .SelectMany(n => n.GeometricStates[0].FrameReferences);
            }

            frameReference = FindByName(geometricFrameRefs, name);
            return frameReference != null;
        }

        /// <summary>
        /// Works like the frame variant, but collects tcp references from the same nodes and the
        /// same first geometric state.
        /// </summary>
        private bool TryGetMachineToolReferenceByName(string name, MachineTransformationIdentifier transformationIdentifier, out ITcpReference tcpReference)
        {
            if (transformationIdentifier == null)
            {
                tcpReference = null;
                return false;
            }

            IEnumerable<ITcpReference> tcpRefs;

            if (transformationIdentifier.IsMultiTransformationMachine)
            {
                IList<IKinematicNode> nodes = new List<IKinematicNode> { transformationIdentifier.EndNode };

                tcpRefs = nodes
                    .Where(n => n.GeometricStates.Any())
                    .SelectMany(n => n.GeometricStates[0].TcpReferences);
            }
            else
            {
                tcpRefs = transformationIdentifier.Machine.KinematicNodes
                    .Where(n => n.GeometricStates.Any())
                    .SelectMany(n => n.GeometricStates[0].TcpReferences);
            }

            tcpReference = FindByName(tcpRefs, name);
            return tcpReference != null;
        }

        private bool TryGetTransformationIdentifierByMechType(int coopIndex, MechType mechType, out MachineTransformationIdentifier transformationIdentifier)
        {
            // False when no controller was registered under this cooperation index.
            if (!this.hashedMechTypes.TryGetValue(coopIndex, out var mechTypes))
            {
                transformationIdentifier = null;
                return false;
            }

            // False when that cooperation index has no machine of this mech type.
            return mechTypes.TryGetValue(mechType, out transformationIdentifier);
        }

        private bool TryGetTransformationIdentifiersByMachineIdentifier(string identifier, out MachineTransformationIdentifier[] transformationIdentifiers)
        {
            if (!string.IsNullOrEmpty(identifier))
            {
                if (this.hashedMachines.TryGetValue(identifier, out transformationIdentifiers))
                {
                    return true;
                }

                // A machine found only in the object store gets its transformation identifiers
                // recomputed on each call; they are not cached.
                var machine = this.GetDomainObjectForPath<IKinematicMachine>(identifier);
                if (machine != null)
                {
                    transformationIdentifiers = MachineTransformationIdentifier.All(machine);
                    return true;
                }
            }

            transformationIdentifiers = null;
            return false;
        }

        private bool TryGetTransformationIdentifierByTransformationName(string name, out MachineTransformationIdentifier transformationIdentifier)
        {
            // Searches transformations of all cached machines together, so a transformation name
            // that appears on two machines resolves to nothing. object.Equals also lets a null
            // name match a null TransformationName.
            transformationIdentifier = UniqueOrDefault(this.hashedMachines.Values.SelectMany(identifiers => identifiers), (i) => object.Equals(i.TransformationName, name));
            return transformationIdentifier != null;
        }

        private bool TryGetTransformationIdentifiersByMachineName(string name, out MachineTransformationIdentifier[] transformationIdentifiers)
        {
            // Each machine is matched through the display name of the machine behind its first
            // transformation identifier; two machines with the same display name resolve to
            // nothing.
            transformationIdentifiers = UniqueOrDefault(this.hashedMachines.Values, identifiers => object.Equals(identifiers.FirstOrDefault()?.Machine?.DisplayName, name));
            return transformationIdentifiers != null;
        }

        private T GetDomainObjectForPath<T>(string path) where T : class, IDomainObject
        {
            // The path is first resolved relative to the cell. If that fails or has the wrong
            // type, it is resolved as a global path.
            var dm = this.objectStore.DomainObjectManager.GetDomainObject(this.cell, path) as T;

            if (dm != null)
            {
                return dm;
            }

            dm = this.objectStore.DomainObjectManager.GetDomainObject(path) as T;
            return dm;
        }

        /// <summary>
        /// A frame not on a kinematic machine (or a null frame) passes only when the candidate's
        /// parent machine resolves to nothing. A frame on a machine passes only when that same
        /// machine is resolved. For a multi-transformation machine, the node holding the frame must
        /// also be the resolved end node.
        /// </summary>
        private bool IsCorrectFrame(IGeometricFrame geometricFrame, FrameObject theBase)
        {
            var machine = geometricFrame?.PhysicalRootObject as IKinematicMachine;
            var machineTransformation = this.FindTransformationIdentifierFor(theBase.ParentMachine);

            if (machine == null)
            {
                return machineTransformation == null;
            }

            // Machines are compared by reference equality, since the != operator is not overloaded
            // on an interface type.
            if (machineTransformation == null || machine != machineTransformation.Machine)
            {
                return false;
            }

            if (!machineTransformation.IsMultiTransformationMachine)
            {
                return true;
            }

            // For a multi-transformation machine, the frame's owning node must be that exact end
            // node, compared by reference.
            return object.ReferenceEquals(geometricFrame.PhysicalObject as IKinematicNode, machineTransformation.EndNode);
        }

        /// <summary>
        /// Applies the same machine and end-node rules as the frame overload, using the tcp's root
        /// object and owning node.
        /// </summary>
        private bool IsCorrectFrame(IGeometricTcp tcp, FrameObject tool)
        {
            var machine = tcp?.PhysicalRootObject as IKinematicMachine;
            var machineTransformation = this.FindTransformationIdentifierFor(tool.ParentMachine);

            if (machine == null)
            {
                return machineTransformation == null;
            }

            if (machineTransformation == null || machine != machineTransformation.Machine)
            {
                return false;
            }

            if (!machineTransformation.IsMultiTransformationMachine)
            {
                return true;
            }

            return object.ReferenceEquals(tcp.PhysicalObject as IKinematicNode, machineTransformation.EndNode);
        }
    }
}
