/*
 * Captures a controller's relationships inside its cell into data objects and later applies them
 * again. Build records team and network, motion-master and attached-to relations, time master,
 * semaphore membership, connections, safety master and slaves, and safety drive numbers into
 * ControllerOverallData. Most cell members are stored as paths relative to the cell, resolved
 * through the object store's DomainObjectManager. Restore resolves those paths again and skips any
 * entry whose target no longer resolves or is already set. BuildToolAndBaseData and
 * RestoreToolAndBaseData do the same for frame and TCP references into passive objects, using a
 * PhysicalObjectExchanger to map original objects to current ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.ExtensionMethods;

namespace BelneVel.CellConfiguration.UpdateLogic
{
    public partial class ControllerOverallDataHandler
    {
        /// <summary>
        /// Key on a drive's properties root. GetSafetyUsedDriveNumbers reads it and
        /// RestoreSafetyUsedDriveNumbers writes it, so both sides use the same entry.
        /// </summary>
        private const string SafetyUdnPropertyPath = "Safety/UsedDriveNumber";
        /// <summary>
        /// Used only to get the command that connects a base frame to an external offset driver in
        /// RestoreExternalOffsetData.
        /// </summary>
        private readonly ICommandProvider commandProvider;
        /// <summary>
        /// Supplies the DomainObjectManager behind GetPath and GetDomainObject, the path conversion
        /// every build and restore step relies on.
        /// </summary>
        private readonly IObjectStore objectStore;

        public ControllerOverallDataHandler(IObjectStore objectStore, ICommandProvider commandProvider)
        {
            this.objectStore = objectStore;
            this.commandProvider = commandProvider;
        }

        /// <summary>
        /// Team, network and safety controllers are kept as object references, while cell members
        /// are kept as cell-relative paths. The controller's Parent must be an ICell, or the cast
        /// below throws.
        /// </summary>
        public ControllerOverallData Build(IDeviceController controller)
        {
            var controllerOverallData = new ControllerOverallData
            {
                Team = controller.Team,
                Network = controller.Network
            };
            if (controller.Team != null)
            {
                // IndexOf yields -1 if the controller is not in its team's controller list.
                controllerOverallData.TeamIndex = controller.Team.Controllers.IndexOf(controller);
            }

            var cell = (ICell)controller.Parent;
            var motionMasterRelations = new List<MotionMasterRelation>();
            // Two cases. If this controller drives the machine, all of its motion masters are
            // recorded whatever their controller. Otherwise only masters on this controller are
            // recorded, and a machine with none is left out. Example: a machine on another
            // controller with masters A (here) and B (elsewhere) yields one relation listing only
            // A.
            foreach (var kinematicMachine in cell.PhysicalObjects.OfType<IKinematicMachine>())
            {
                if (Equals(kinematicMachine.Controller, controller))
                {
                    motionMasterRelations.Add(new MotionMasterRelation(GetPath(cell, kinematicMachine),
                        kinematicMachine.MotionMasters.Select(m => GetPath(cell, m)).ToList()));
                }
                else
                {
                    var motionMasterPathes = kinematicMachine.MotionMasters
                        .Where(m => Equals(m.Controller, controller)).Select(m => GetPath(cell, m)).ToList();
                    if (motionMasterPathes.Count > 0)
                    {
                        motionMasterRelations.Add(new MotionMasterRelation(GetPath(cell, kinematicMachine),
                            motionMasterPathes));
                    }
                }
            }

            // IsTimeMaster keeps its default false when the controller has no team or the team has
            // no network.
            if (controller.Team != null)
            {
                if (controller.Team.Network != null)
                {
                    controllerOverallData.IsTimeMaster = Equals(
                        controller.Team.Network.TimeMaster, controller);
                }
            }
            controllerOverallData.MotionMasterRelations = motionMasterRelations;

            // The slave index is this controller's position in the master's list, which
            // RestoreSafetyMaster reinserts at. Without a master the index is -1.
            if (controller.SafetyMaster != null)
            {
                controllerOverallData.SafetyMaster = controller.SafetyMaster;
                controllerOverallData.SafetyMasterSlaveIndex =
                    controller.SafetyMaster.SafetySlaves.IndexOf(controller);
            }
            else
            {
                controllerOverallData.SafetyMaster = null;
                controllerOverallData.SafetyMasterSlaveIndex = -1;
            }
            // An empty slave list is stored as null, so RestoreSafetySlaves leaves the current
            // slaves untouched instead of clearing them.
            if (controller.SafetySlaves != null && controller.SafetySlaves.Count > 0)
            {
                controllerOverallData.SafetySlaves = new List<IDeviceController>(controller.SafetySlaves);
            }
            else
            {
                controllerOverallData.SafetySlaves = null;
            }

            var attachedToRelations = new List<AttachedToRelation>();
            // Covers every kinematic machine in the cell, not only this controller's. Only the
            // first geometric state's parent frame and offset are recorded, and machines without
            // states or without a parent frame are skipped.
            foreach (var kinematicMachine in cell.PhysicalObjects.OfType<IKinematicMachine>())
            {
                if (kinematicMachine.GeometricStates != null && kinematicMachine.GeometricStates.Count != 0)
                {
                    var parentFrame = kinematicMachine.GeometricStates[0].ParentFrame;
                    if (parentFrame != null)
                    {
                        attachedToRelations.Add(new AttachedToRelation(GetPath(cell, kinematicMachine),
                            GetPath(cell, parentFrame), kinematicMachine.GeometricStates[0].Offset));
                    }
                }
            }
            controllerOverallData.AttachedToRelations = attachedToRelations;
            // Only connections with both sink and source set are captured here.
            controllerOverallData.ControllerConnections = GetControllerConnections(controller, cell).ToList();

            // Without a team, SemaphoreConnections stays unset; Restore checks it for null. Each
            // entry holds the semaphore's display name, whether this controller is master, and its
            // priority index.
            if (controller.Team != null)
            {
                var semaphoreConnections = new List<SemaphoreConnection>(controller.Team.Semaphores.Count);
                foreach (var semaphore in controller.Team.Semaphores)
                {
                    var priorityList = semaphore.PriorityList;
                    if (priorityList.Contains(controller))
                    {
                        semaphoreConnections.Add(new SemaphoreConnection(semaphore.DisplayName, Equals(semaphore.Master, controller),
                            priorityList.IndexOf(controller)));
                    }
                }
                controllerOverallData.SemaphoreConnections = semaphoreConnections;
            }

            // ToList runs the lazy iterator now, so the values are read at build time.
            controllerOverallData.SafetyUsedDriveNumbers = GetSafetyUsedDriveNumbers(controller, cell).ToList();

            return controllerOverallData;
        }

        /// <summary>
        /// Network and team are restored first so controller.Team is in place before the time
        /// master and semaphores are applied. The relation steps only add: existing motion masters
        /// stay, and parent frames are set only where none exists.
        /// </summary>
        public void Restore(ControllerOverallData data, IDeviceController controller)
        {
            UpdateRobotsNetwork(data.Network, data.Team, controller);
            UpdateRoboTeam(data.Team, controller, data.TeamIndex);

            ICell cell = (ICell)controller.Parent;
            // MotionMasterRelations and AttachedToRelations are iterated without a null check, so
            // the data is expected to carry both lists as Build sets them.
            foreach (MotionMasterRelation motionMasterRelation in data.MotionMasterRelations)
            {
                IKinematicMachine motionSlave = GetDomainObject<IKinematicMachine>(cell, motionMasterRelation.MotionSlavePath);
                if (motionSlave != null)
                {
                    IDomainObjectList<IKinematicMachine> motionMasters = motionSlave.MotionMasters;
                    foreach (string motionMasterPath in motionMasterRelation.MotionMasterPathes)
                    {
                        IKinematicMachine motionMaster = GetDomainObject<IKinematicMachine>(cell, motionMasterPath);
                        // The Contains check keeps a master from being added twice when it was
                        // linked again in the meantime.
                        if (motionMaster != null && !motionMasters.Contains(motionMaster))
                        {
                            motionMasters.Add(motionMaster);
                        }
                    }
                }
            }
            foreach (AttachedToRelation attachedToRelation in data.AttachedToRelations)
            {
                IKinematicMachine slave = GetDomainObject<IKinematicMachine>(cell, attachedToRelation.SlavePath);
                IFrameReference parentFrame = GetDomainObject<IFrameReference>(cell, attachedToRelation.ParentFramePath);
                if (slave != null && parentFrame != null && slave.GeometricStates != null && slave.GeometricStates.Count != 0)
                {
                    IGeometricState geometricState = slave.GeometricStates[0];
                    // An attachment made since the build is kept; the stored frame and offset are
                    // used only when the state has no parent.
                    if (geometricState.ParentFrame == null)
                    {
                        geometricState.ParentFrame = parentFrame;
                        geometricState.Offset = attachedToRelation.Offset;
                    }
                }
            }

            // Team and network are dereferenced without checks. Build sets IsTimeMaster to true
            // only when both existed, and they were restored at the top.
            if (data.IsTimeMaster)
            {
                controller.Team.Network.TimeMaster = controller;
            }

            if (data.SemaphoreConnections != null)
            {
                foreach (var semaphoreConnection in data.SemaphoreConnections)
                {
                    RestoreSemaphoreConnection(semaphoreConnection, controller);
                }
            }

            if (data.ControllerConnections != null)
            {
                foreach (ControllerConnection controllerConnection in data.ControllerConnections)
                {
                    RestoreControllerConnection(controllerConnection, cell);
                }
            }

            // Safety master, then slaves, then drive-number properties. Each step tolerates its
            // null input by returning early.
            RestoreSafetyMaster(controller, data.SafetyMaster, data.SafetyMasterSlaveIndex);
            RestoreSafetySlaves(controller, data.SafetySlaves);
            RestoreSafetyUsedDriveNumbers(data.SafetyUsedDriveNumbers, cell);
        }

        /// <summary>
        /// Collects, for each kinematic machine among the controller's active devices, every frame
        /// and TCP reference on its nodes' geometric states that points outside the machine. The
        /// target's nearest physical-object ancestor must be a passive object. Entries keep the
        /// machine, reference and related object as objects, not paths, so RestoreToolAndBaseData
        /// can map them through a PhysicalObjectExchanger.
        /// </summary>
        public ToolAndBaseOverallData BuildToolAndBaseData(IDeviceController controller)
        {
            var robotToolOrBaseObjects = new List<PhysicalObjectRelatedToolOrBase<IFrameReference>>();
            var robotExternalToolObject = new List<PhysicalObjectRelatedToolOrBase<ITcpReference>>();
            foreach (var kinematicMachine in controller.ActiveDevices.OfType<IKinematicMachine>())
            {
                foreach (var node in kinematicMachine.KinematicNodes)
                {
                    foreach (var state in node.GeometricStates)
                    {
                        foreach (var reference in state.FrameReferences)
                        {
                            // A frame inside the same machine is an internal reference and is not
                            // collected.
                            if (reference.GeometricFrame != null && !IsChildOf(reference.GeometricFrame, kinematicMachine))
                            {
                                var referencedPhysicalObject = GetParent<IPhysicalObject>(reference.GeometricFrame);
                                // Frames owned by other devices or kinematic nodes are skipped.
                                // Only passive objects such as workpieces and external tools are
                                // kept. If the frame has no physical-object ancestor, GetParent
                                // returns null, and such a frame is skipped as well.
                                if (referencedPhysicalObject != null &&
                                    !(referencedPhysicalObject is IActiveDevice) &&
                                    !(referencedPhysicalObject is IKinematicNode))
                                {
                                    robotToolOrBaseObjects.Add(new PhysicalObjectRelatedToolOrBase<IFrameReference>(kinematicMachine,
                                        reference, referencedPhysicalObject));
                                }
                            }
                        }
                        foreach (var reference in state.TcpReferences)
                        {
                            // TCP references pass the same filters as frame references: outside
                            // the machine, with a passive physical-object ancestor.
                            if (reference.Tcp != null && !IsChildOf(reference.Tcp, kinematicMachine))
                            {
                                var referencedPhysicalObject = GetParent<IPhysicalObject>(reference.Tcp);
                                if (referencedPhysicalObject != null &&
                                    !(referencedPhysicalObject is IActiveDevice) &&
                                    !(referencedPhysicalObject is IKinematicNode))
                                {
                                    robotExternalToolObject.Add(
                                        new PhysicalObjectRelatedToolOrBase<ITcpReference>(kinematicMachine, reference,
                                            referencedPhysicalObject));
                                }
                            }
                        }
                    }
                }
            }

            return new ToolAndBaseOverallData(robotToolOrBaseObjects, robotExternalToolObject);
        }

        /// <summary>
        /// Considers only connections that Build stored as
        /// ExternalOffsetDriverControllerConnection, and expects ControllerConnections to be
        /// non-null. When the source resolves to a frame reference and the sink to an external
        /// offset driver, the connect command runs with the stored offset; otherwise the entry is
        /// skipped.
        /// </summary>
        public void RestoreExternalOffsetData(ControllerOverallData controllerData, ICell cell)
        {
            foreach (ExternalOffsetDriverControllerConnection controllerConnection in controllerData.ControllerConnections.OfType<ExternalOffsetDriverControllerConnection>())
            {
                INamedDomainObject connectionSink = GetDomainObject<INamedDomainObject>(cell, controllerConnection.SinkPath);
                IFrameReference connectionSource = GetDomainObject<INamedDomainObject>(cell, controllerConnection.SourcePath) as IFrameReference;
                if (connectionSource != null)
                {
                    IExternalOffsetDriver extOffsetDriver = connectionSink as IExternalOffsetDriver;
                    if (extOffsetDriver != null)
                    {
                        commandProvider.GetCommand<IConnectBaseToExternalOffsetDriverCommand>().Execute(
                            connectionSource, extOffsetDriver, controllerConnection.Offset);
                    }
                }
            }
        }

        /// <summary>
        /// Removes all connections which are half defined.
        /// They are stored with defined connection path.
        /// When loading the cell, the controller is restored and the connection with defined connection path is used to restore the connection.
        /// </summary>
        /// <param name="controller"></param>
        public void RemoveOrphanedConnections(IDeviceController controller)
        {
            // Only connections with both ends null are removed; connections with one end set are
            // kept. ToList takes a snapshot first, because removing from the live collection while
            // enumerating it would break the enumeration.
            foreach (var connection in controller.Connections.Where(c => c.Source == null && c.Sink == null).ToList())
            {
                controller.Connections.Remove(connection);
            }
        }

        /// <summary>
        /// Null data means nothing to restore. Workpieces (frame references) are handled before
        /// external tools (TCP references), and a null list of either kind is skipped.
        /// </summary>
        public void RestoreToolAndBaseData(ToolAndBaseOverallData overallData, IDeviceController controller,
            PhysicalObjectExchanger physicalObjectExchanger)
        {
            if (overallData == null)
            {
                return;
            }
            if (overallData.Workpieces != null)
            {
                foreach (var workpiece in overallData.Workpieces)
                {
                    RestoreWorkpiece(workpiece, physicalObjectExchanger);
                }
            }

            if (overallData.ExternalTools != null)
            {
                foreach (var externalTool in overallData.ExternalTools)
                {
                    RestoreExternalTool(externalTool, physicalObjectExchanger);
                }
            }
        }

        /// <summary>
        /// Lazy iterator. For every drive of every node of the controller's kinematic machines, it
        /// yields the drive's cell-relative path and the safety property value. Drives without that
        /// property are skipped.
        /// </summary>
        private IEnumerable<SafetyUsedDriveNumber> GetSafetyUsedDriveNumbers(IDeviceController controller,
            ICell cell)
        {
            foreach (IKinematicMachine kinematicMachine in controller.GetKinematicMachines())
            {
                foreach (IKinematicNode kinematicNode in kinematicMachine.KinematicNodes)
                {
                    foreach (IDrive drive in kinematicNode.GetDrives())
                    {
                        IPropertyDescription property = drive.PropertiesRoot.GetProperty(SafetyUdnPropertyPath);
                        if (property != null)
                        {
                            yield return
                                new SafetyUsedDriveNumber(GetPath(cell, drive), property.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Capacity is preset to the full connection count, though half-connected ones are filtered
        /// out. External offset driver connections become the subclass that also stores the offset,
        /// which RestoreExternalOffsetData selects with OfType.
        /// </summary>
        private List<ControllerConnection> GetControllerConnections(IDeviceController controller, ICell cell)
        {
            var controllerConnections = new List<ControllerConnection>(controller.Connections.Count);
            foreach (IDomainObjectConnection connection in controller.Connections.Where(c => c.Sink != null && c.Source != null))
            {
                string connectionId = connection.ConnectionId;
                string connectionPath = GetPath(cell, connection);
                string sinkPath = GetPath(cell, connection.Sink);
                string sourcePath = GetPath(cell, connection.Source);
                ControllerConnection controllerConnection;
                var extOffsetDriverConnection = connection as IExternalOffsetDriverConnection;
                if (extOffsetDriverConnection != null)
                {
                    controllerConnection = new ExternalOffsetDriverControllerConnection(connectionId, connectionPath,
                        sinkPath, sourcePath, extOffsetDriverConnection.Offset);
                }
                else
                {
                    controllerConnection = new ControllerConnection(connectionId, connectionPath, sinkPath, sourcePath);
                }
                controllerConnections.Add(controllerConnection);
            }
            return controllerConnections;
        }

        /// <summary>
        /// Walks ancestors from the parent upward, so an object is never its own child. Example: a
        /// frame under a node under machine M returns true for M and false for any other machine.
        /// </summary>
        private bool IsChildOf(IDomainObject domainObject, IDomainObject possibleParent)
        {
            for (IDomainObject parent = domainObject.Parent; parent != null; parent = parent.Parent)
            {
                if (possibleParent.Equals(parent))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the nearest ancestor of type T, excluding the object itself, or default(T) (null
        /// for these interface types) when there is none.
        /// </summary>
        private T GetParent<T>(IDomainObject domainObject) where T : IDomainObject
        {
            for (IDomainObject parent = domainObject.Parent; parent != null; parent = parent.Parent)
            {
                if (parent is T)
                {
                    return (T) parent;
                }
            }
            return default(T);
        }

        /// <summary>
        /// Path of domainObject relative to the first argument. Besides the cell, callers pass a
        /// kinematic or physical object as the base, which makes paths relative to that object.
        /// </summary>
        private string GetPath(IDomainObject cell, IDomainObject domainObject)
        {
            return this.objectStore.DomainObjectManager.GetPath(cell, domainObject);
        }

        /// <summary>
        /// The as-cast turns a path that resolves to an object of another type into null, which
        /// callers treat as not found.
        /// </summary>
        private T GetDomainObject<T>(IDomainObject cell, string path) where T : class, IDomainObject
        {
            return this.objectStore.DomainObjectManager.GetDomainObject(cell, path) as T;
        }

        /// <summary>
        /// Finds the live connection by its stored path and fills only its missing ends.
        /// </summary>
        private void RestoreControllerConnection(ControllerConnection controllerConnection, ICell cell)
        {
            var connection = GetDomainObject<IInterfaceConnection>(cell, controllerConnection.ConnectionPath);
            if (connection == null)
            {
                //NOTE: The connection could not be restored. If it is ControllerToExternalOffsetDriver connection, this can happen when
                // the robot is reseted. Reseting a robot does not remove the external offset driver.
                //In this case a connection will be created when external offset driver data handler is executed.
                return;
            }
            // A fully connected connection is left as is.
            if (connection.Sink != null && connection.Source != null)
            {
                return;
            }
            // A differing id means the stored path now leads to a different connection, so nothing
            // is written.
            if (connection.ConnectionId != controllerConnection.ConnectionId)
            {
                return;
            }
            INamedDomainObject sink = GetDomainObject<INamedDomainObject>(cell, controllerConnection.SinkPath);
            INamedDomainObject source = GetDomainObject<INamedDomainObject>(cell, controllerConnection.SourcePath);
            if (sink == null || source == null)
            {
                return;
            }
            if (connection.Sink == null)
            {
                connection.Sink = sink;
            }
            if (connection.Source == null)
            {
                connection.Source = source;
            }
        }

        /// <summary>
        /// The semaphore is matched by display name, and the first match wins. The master flag is
        /// only ever set here, never cleared.
        /// </summary>
        private void RestoreSemaphoreConnection(SemaphoreConnection semaphoreConnection, IDeviceController controller)
        {
            if (controller.Team == null)
            {
                // NOTE: Control controllers can be without teams
                return;
            }

            ISemaphore semaphore = controller.Team.Semaphores.FirstOrDefault(s => s.DisplayName == semaphoreConnection.SemaphoreName);
            if (semaphore == null)
            {
                // It is possible that that semaphore is removed from team controller
                return;
            }
            if (semaphoreConnection.IsMaster)
            {
                semaphore.Master = controller;
            }
            var priorityList = semaphore.PriorityList;
            // Reinserts at the stored priority only if the controller is absent. Example: priority
            // 2 into [A, B, C] gives [A, B, controller, C].
            if (!priorityList.Contains(controller))
            {
                priorityList.Insert(semaphoreConnection.Priority, controller);
            }
        }

        /// <summary>
        /// Maps the original machine to its current counterpart and resolves the reference by its
        /// path relative to the machine. It stops if the reference is gone or already points at a
        /// frame. The related object is fetched or re-added, its attachment is restored, and the
        /// frame found at the matching path inside it is assigned.
        /// </summary>
        private void RestoreWorkpiece(PhysicalObjectRelatedToolOrBase<IFrameReference> workpiece,
            PhysicalObjectExchanger physicalObjectExchanger)
        {
            IPhysicalObject currentKinematic = physicalObjectExchanger.GetCurrentObject(workpiece.OriginalKinematic);
            string kinematicToReferencePath = GetPath(workpiece.OriginalKinematic, workpiece.OriginalReference);
            IFrameReference currentReference = GetDomainObject<IFrameReference>(currentKinematic, kinematicToReferencePath);
            if (currentReference == null || currentReference.GeometricFrame != null)
            {
                //NOTE: frame of robot is not removed which has been removed from the workpiece
                return;
            }
            IPhysicalObject currentRelatedObject = physicalObjectExchanger.GetCurrentObject(workpiece.OriginalRelatedPhysicalObject);
            if (currentRelatedObject == null)
            {
                // A missing related object is added from the original before the frame path is
                // resolved in it.
                currentRelatedObject = physicalObjectExchanger.AddPhysicalObject(workpiece.OriginalRelatedPhysicalObject);
            }
            RestoreOriginalAttachedTo(currentRelatedObject, workpiece.OriginalRelatedPhysicalObject, physicalObjectExchanger);
            IGeometricFrame currentFrame = GetDomainObject<IGeometricFrame>(currentRelatedObject,
                GetPath(workpiece.OriginalRelatedPhysicalObject, workpiece.OriginalReference.GeometricFrame));
            if (currentFrame != null)
            {
                currentReference.GeometricFrame = currentFrame;
            }
        }

        /// <summary>
        /// Mirrors RestoreWorkpiece for TCP references. A missing related object is added through
        /// RestorePhysicalObject, and no attachment is restored here.
        /// </summary>
        private void RestoreExternalTool(PhysicalObjectRelatedToolOrBase<ITcpReference> externalTool,
            PhysicalObjectExchanger physicalObjectExchanger)
        {
            IPhysicalObject currentKinematic = physicalObjectExchanger.GetCurrentObject(externalTool.OriginalKinematic);
            string kinematicToReferencePath = GetPath(externalTool.OriginalKinematic, externalTool.OriginalReference);
            ITcpReference currentReference = GetDomainObject<ITcpReference>(currentKinematic, kinematicToReferencePath);
            if (currentReference == null || currentReference.Tcp != null)
            {
                //NOTE: tcp of robot is not removed which has been removed from the workpiece
                return;
            }
            IPhysicalObject currentRelatedObject = physicalObjectExchanger.GetCurrentObject(externalTool.OriginalRelatedPhysicalObject);
            if (currentRelatedObject == null)
            {
                currentRelatedObject =
                    RestorePhysicalObject(externalTool.OriginalRelatedPhysicalObject, physicalObjectExchanger);
            }
            // The TCP is located in the current object by the original TCP's path relative to the
            // original related object.
            IGeometricTcp currentFrame = GetDomainObject<IGeometricTcp>(currentRelatedObject,
                GetPath(externalTool.OriginalRelatedPhysicalObject, externalTool.OriginalReference.Tcp));
            if (currentFrame != null)
            {
                currentReference.Tcp = currentFrame;
            }
        }

        private IPhysicalObject RestorePhysicalObject(IPhysicalObject originalPhysicalObject,
            PhysicalObjectExchanger physicalObjectExchanger)
        {
            return physicalObjectExchanger.AddPhysicalObject(originalPhysicalObject);
        }

        /// <summary>
        /// Copies the original object's first-state attachment onto the current object. It finds
        /// the kinematic machine owning the original parent frame, maps it to its current
        /// counterpart, and resolves the frame by the same machine-relative path. The current
        /// object's first geometric state is then given that frame and the original offset.
        /// </summary>
        private void RestoreOriginalAttachedTo(IPhysicalObject currentPhysicalObject,
            IPhysicalObject originalPhysicalObject, PhysicalObjectExchanger physicalObjectExchanger)
        {
            // Nothing to copy when the original had no geometric state or no parent frame.
            if (originalPhysicalObject.GeometricStates == null || originalPhysicalObject.GeometricStates.Count == 0
                || originalPhysicalObject.GeometricStates[0].ParentFrame == null)
            {
                return;
            }
            Frame offset = originalPhysicalObject.GeometricStates[0].Offset;
            IFrameReference originalOffsetBaseFrame = originalPhysicalObject.GeometricStates[0].ParentFrame;
            IKinematicMachine offsetBaseFrameKinematic = GetParent<IKinematicMachine>(originalOffsetBaseFrame);
            IPhysicalObject currentOffsetBaseFrameKinematic = physicalObjectExchanger.GetCurrentObject(offsetBaseFrameKinematic);
            // If the owning machine or the frame cannot be found in the current cell, the current
            // object keeps its present attachment.
            if (currentOffsetBaseFrameKinematic != null)
            {
                IFrameReference currentOffsetBaseFrame = GetDomainObject<IFrameReference>(currentOffsetBaseFrameKinematic,
                    GetPath(offsetBaseFrameKinematic, originalOffsetBaseFrame));
                if (currentOffsetBaseFrame != null)
                {
                    currentPhysicalObject.GeometricStates[0].ParentFrame = currentOffsetBaseFrame;
                    currentPhysicalObject.GeometricStates[0].Offset = offset;
                }
            }
        }

        #region SafeOperation

        /// <summary>
        /// Removing and then inserting leaves the controller exactly once at the saved index, even
        /// if the list changed. Example: the master's list is [S0, S1, C] and the saved index is 1.
        /// Remove gives [S0, S1], and Insert gives [S0, C, S1].
        /// </summary>
        private void RestoreSafetyMaster(IDeviceController currentController, IDeviceController safetyMaster,
            int safetyMasterSlaveIndex)
        {
            if (safetyMaster == null)
            {
                return;
            }
            // In the meantime a new safety slave can be added.
            safetyMaster.SafetySlaves.Remove(currentController);
            safetyMaster.SafetySlaves.Insert(safetyMasterSlaveIndex, currentController);
        }

        /// <summary>
        /// Replaces the current slaves with the saved ones. Each saved slave is first removed from
        /// its current master's slave list, so no slave stays listed under a second master.
        /// </summary>
        private void RestoreSafetySlaves(IDeviceController currentController, IList<IDeviceController> safetySlaves)
        {
            if (safetySlaves == null)
            {
                return;
            }
            IDomainObjectList<IDeviceController> safetySlaveList = currentController.SafetySlaves;
            safetySlaveList.Clear(); // NOTE: safety slave can be added meanwhile
            foreach (IDeviceController safetySlave in safetySlaves)
            {
                if (safetySlave.SafetyMaster != null)
                {
                    safetySlave.SafetyMaster.SafetySlaves.Remove(safetySlave);
                }
                safetySlaveList.Add(safetySlave);
            }
        }

        /// <summary>
        /// Writes each stored value back to the drive at its cell-relative path. Drives that no
        /// longer resolve are skipped.
        /// </summary>
        private void RestoreSafetyUsedDriveNumbers(IList<SafetyUsedDriveNumber> safetyUsedDriveNumbers, ICell cell)
        {
            if (safetyUsedDriveNumbers == null)
            {
                return;
            }
            foreach (SafetyUsedDriveNumber safetyUsedDriveNumber in safetyUsedDriveNumbers)
            {
                IDrive drive = GetDomainObject<IDrive>(cell, safetyUsedDriveNumber.Path);
                if (drive != null)
                {
                    drive.PropertiesRoot.SetValue(SafetyUdnPropertyPath, safetyUsedDriveNumber.Value);
                }
            }
        }
        #endregion 
    }
}
