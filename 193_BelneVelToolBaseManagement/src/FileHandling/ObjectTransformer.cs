/*
 * Builds intermediate-model Tool, Base, Machine and Controller objects from tool and frame
 * references, kinematic machines, kinematic nodes and device controllers. Tool and Base first pass
 * Validate, which requires a non-null reference with an index of at least 1. They then fill frame
 * and load data through fallbacks. For TCP references, a remote reference pin is swapped for its
 * local pin through the cooperation manager. An empty frame falls back to the TCP offset, and
 * empty load data falls back to defaults held by the TCP or its physical object. Machine models
 * take their mech type from the injected resolver and their root from the first geometric state's
 * offset.
 */
using System;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.ToolBaseManagement.Contracts;
using BelneVel.ToolBaseManagement.FileHandling.IntermediateModel;
using Syritia.ObjectStore;
using JetBrains.Annotations;
using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.ToolBaseManagement.FileHandling
{
    internal class ObjectTransformer : IObjectTransformer
    {
        /// <summary>
        /// Used only to fill MechType in the two Machine overloads, for a whole machine or for an
        /// end node.
        /// </summary>
        private readonly IMachineTypeResolver machineTypeResolver;
        private readonly IToolBaseManagement toolBaseManagement;
        /// <summary>
        /// Consulted by the TCP overloads of GetFrame and GetLoadData to replace a remote reference
        /// pin with its local counterpart.
        /// </summary>
        private readonly ICooperationManager cooperationManager;
        /// <summary>
        /// Backing field that stays null until first read or assignment; the properties below
        /// install their defaults lazily.
        /// </summary>
        private Func<IKinematicMachine, string> getIdentifier;
        private Func<IKinematicMachine, string> getName;

        public ObjectTransformer(IToolBaseManagement toolBaseManagement, IMachineTypeResolver machineTypeResolver, ICooperationManager cooperationManager)
        {
            this.toolBaseManagement = toolBaseManagement;
            this.cooperationManager = cooperationManager;
            this.machineTypeResolver = machineTypeResolver;
        }

        /// <summary>
        /// On first read this installs and caches a lambda returning the machine's absolute path.
        /// Assigning null makes the next read restore that default.
        /// </summary>
        internal Func<IKinematicMachine, string> GetIdentifier
        {
            get => this.getIdentifier ?? (this.getIdentifier = m => m.AbsolutePath());

            set => this.getIdentifier = value;
        }

        /// <summary>
        /// Lazily defaults to the machine's display name, like GetIdentifier; a custom delegate can
        /// replace it.
        /// </summary>
        internal Func<IKinematicMachine, string> GetName
        {
            get => this.getName ?? (this.getName = m => m.DisplayName);

            set => this.getName = value;
        }

        /// <summary>Creates an intermediate model of a given ITcpReference</summary>
        /// <param name="tcpReference">ITcpReference whose data will be used for the intermediate model</param>
        /// <returns>A new instance of the Tool class</returns>
        public Tool Transform([NotNull] ITcpReference tcpReference)
        {
            // Check for preconditions and throw on violation.
            this.Validate(tcpReference);

            // Frame and LoadData go through the fallback helpers, while Index and LdcData are
            // copied straight from the reference. ObjectIdentifier stays null when no TCP is
            // attached.
            return new Tool
            {
                Index = tcpReference.Index,
                Name = GetDisplayName(tcpReference),
                Frame = this.GetFrame(tcpReference),
                LoadData = this.GetLoadData(tcpReference),
                LdcData = tcpReference.Ldc,
                ObjectIdentifier = tcpReference.Tcp?.GetObjectIdentifer(),
                IsExternalTool = this.toolBaseManagement.IsExternalTool(tcpReference)
            };
        }

        /// <summary>Creates an intermediate model of a given IFrameReference</summary>
        /// <param name="frameReference">IFrameReference whose data will be used for the intermediate model</param>
        /// <returns>A new instance of the Base class</returns>
        public Base Transform(IFrameReference frameReference)
        {
            // Check for preconditions and throw on violation.
            this.Validate(frameReference);

            // IsWorkPiece comes from tool base management, which decides whether this frame later
            // counts as a tool or a base number. ObjectIdentifier is null without a geometric
            // frame.
            return new Base
            {
                Index = frameReference.Index,
                Name = GetDisplayName(frameReference),
                Frame = this.GetFrame(frameReference),
                LoadData = this.GetLoadData(frameReference),
                LdcData = frameReference.Ldc,
                IsWorkPiece = this.toolBaseManagement.IsWorkPiece(frameReference),
                ObjectIdentifier = frameReference.GeometricFrame?.GetObjectIdentifer()
            };
        }

        /// <summary>Creates an intermediate model of a given IKinematicMachine</summary>
        /// <param name="kinematicMachine">IKinematicMachine whose data will be used for the intermediate model</param>
        /// <returns>A new instance of the Machine class</returns>
        public Machine Transform([NotNull] IKinematicMachine kinematicMachine)
        {
            // An explicit check is needed because [NotNull] is only an annotation and is not
            // enforced at runtime.
            if (kinematicMachine == null)
            {
                throw new ArgumentNullException("kinematicMachine");
            }

            // Root is the offset of geometric state 0. Index is fixed at 0 and EndNode is null
            // because the whole machine, not one of its nodes, is modeled.
            return new Machine
            {
                Name = kinematicMachine.DisplayName,
                Identifier = kinematicMachine.GetObjectIdentifer(),
                KinematicMachine = kinematicMachine,
                EndNode = null,
                IsRobot = kinematicMachine.IsRobot,
                MechType = this.machineTypeResolver.GetMechType(kinematicMachine),
                Root = kinematicMachine.GeometricStates[0].Offset,
                Index = 0
            };
        }

        /// <summary>Creates an intermediate model of a given IKinematicNode</summary>
        /// <param name="kinematicNode">IKinematicNode whose data will be used for the intermediate model</param>
        /// <returns>A new instance of the Machine class</returns>
        public Machine Transform([NotNull] IKinematicNode kinematicNode)
        {
            if (kinematicNode == null)
            {
                throw new ArgumentNullException("kinematicNode");
            }

            // Identity, robot flag and root come from the node's owning machine, while the name
            // comes from the node's transformation. EndNode keeps the node, which separates this
            // model from a whole-machine one.
            return new Machine
            {
                Name = kinematicNode.GetTransformationName(),
                Identifier = kinematicNode.KinematicMachine.GetObjectIdentifer(),
                KinematicMachine = kinematicNode.KinematicMachine,
                EndNode = kinematicNode,
                IsRobot = kinematicNode.KinematicMachine.IsRobot,
                MechType = this.machineTypeResolver.GetMechType(kinematicNode),
                Root = kinematicNode.KinematicMachine.GeometricStates[0].Offset,
                Index = 0
            };
        }

        /// <summary>
        /// Unlike the other overloads, a null controller yields null instead of throwing.
        /// </summary>
        public Controller Transform(IDeviceController deviceController)
        {
            if (deviceController == null)
            {
                return null;
            }

            return new Controller
            {
                DeviceController = deviceController,
                Identifier = deviceController.AbsolutePath()
            };
        }

        private static string GetDisplayName(ITcpReference tcpReference)
        {
            return tcpReference.DisplayName;
        }

        private static string GetDisplayName(IFrameReference frameReference)
        {
            return frameReference.DisplayName;
        }

        /// <summary>
        /// Load data counts as empty only when mass is exactly 0.0 and both the center point and
        /// the inertia report IsEmpty; any nonzero part makes it non-empty.
        /// </summary>
        private static bool IsLoadDataEmpty(LoadData loadData)
        {
            return loadData.Mass == 0.0 &&
                   loadData.MassCenterPoint.IsEmpty &&
                   loadData.Inertia.IsEmpty;
        }

        private Frame GetFrame(IFrameReference frameReference)
        {
            return frameReference.Frame;
        }

        /// <summary>
        /// When a remote pin has a local pin, the frame is read from the local one; if no local pin
        /// is found, the remote reference is used as it is.
        /// </summary>
        private Frame GetFrame(ITcpReference tcpReference)
        {
            // Check whether this is a remote base.
            if (this.cooperationManager.IsRemoteReferencePin(tcpReference))
            {
                // Use local reference pin for frame properties.
                var localReferencePin = this.cooperationManager.GetLocalReferencePin(tcpReference);
                if (localReferencePin != null)
                {
                    tcpReference = localReferencePin;
                }
            }

            // An empty frame on the reference falls back to the TCP's own offset. Without a TCP,
            // the empty frame is returned.
            if (tcpReference.Frame.IsEmpty && tcpReference.Tcp != null)
            {
                return tcpReference.Tcp.Offset;
            }

            return tcpReference.Frame;
        }

        /// <summary>
        /// Applies the same remote-to-local swap as GetFrame, so frame and load data come from the
        /// same reference.
        /// </summary>
        private LoadData GetLoadData(ITcpReference tcpReference)
        {
            // Check whether this is a remote base.
            if (this.cooperationManager.IsRemoteReferencePin(tcpReference))
            {
                // Use local reference pin for frame properties.
                var localReferencePin = this.cooperationManager.GetLocalReferencePin(tcpReference);
                if (localReferencePin != null)
                {
                    tcpReference = localReferencePin;
                }
            }

            // The fallback order is the reference's own data, then the TCP default, then the TCP
            // physical object's default. If all three are empty, the reference's empty data is
            // returned. For example, empty data on both the reference and the TCP, plus a 2.5 kg
            // default on the physical object, yields the physical object's data.
            if (IsLoadDataEmpty(tcpReference.LoadData))
            {
                if (tcpReference.Tcp != null && !IsLoadDataEmpty(tcpReference.Tcp.DefaultLoadData))
                {
                    return tcpReference.Tcp.DefaultLoadData;
                }
                if (tcpReference.Tcp?.PhysicalObject != null && !IsLoadDataEmpty(tcpReference.Tcp.PhysicalObject.DefaultLoadData))
                {
                    return tcpReference.Tcp.PhysicalObject.DefaultLoadData;
                }
            }
            return tcpReference.LoadData;
        }

        private LoadData GetLoadData(IFrameReference frameReference)
        {
            // Without a geometric frame or physical object, LoadData.Empty is returned. Otherwise
            // the physical object's default is returned without checking whether that is itself
            // empty.
            if (IsLoadDataEmpty(frameReference.LoadData))
            {
                return frameReference.GeometricFrame?.PhysicalObject == null ? LoadData.Empty : frameReference.GeometricFrame.PhysicalObject.DefaultLoadData;
            }
            return frameReference.LoadData;
        }

        /// <summary>
        /// This shared precondition for the Tool and Base transforms rejects a null reference and
        /// any index of 0 or below. Such references are the ones ComputeToolAndBaseNumbers has not
        /// yet numbered.
        /// </summary>
        private void Validate([NotNull] IFrameTcpBaseReference reference)
        {
            if (reference == null)
            {
                throw new ArgumentNullException("tcpReference");
            }

            if (reference.Index <= 0)
            {
                throw new InvalidOperationException("TcpReference must have an index greater than 0");
            }
        }
    }
}
