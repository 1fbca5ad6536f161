/*
 * Folder node under a kinematic machine that lists its base frames and external tools as children.
 * It also accepts dropped frame references and tool points and registers them as bases or tools.
 * Every operation first needs the machine's controller: without one, drops are refused and the
 * list stays empty. The injected tool-base management service decides what is allowed, creates the
 * entries and supplies the references that UpdateInnerList turns into sorted RobotToolBaseNode
 * children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStoreUI.StructureProvider;

using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.WorkVisualCommonUI;
using BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper;

namespace BelneVel.TreeViews.Nodes.GeometricView
{
    /// <summary>
    /// FolderNode that contains all Base Tools and Base Geometric Frames of a Kinematic Machine
    /// </summary>
    internal class RobotBasesNode : FolderNode
    {
        /// <summary>
        /// Key looked up in the provider's overlay image list; an absent key makes IndexOfKey
        /// return -1.
        /// </summary>
        public const string OverlayImageName = "00199886-3C79-48F6-A6B5-F55F0649680D";

        private readonly IKinematicMachine kinematicMachine;
        private readonly IToolBaseManagement toolBaseManagement;

        public RobotBasesNode(IKinematicMachine kinematicMachine, NodeObject parentNode, IToolBaseManagement toolBaseManagement)
            : base(kinematicMachine, parentNode, Resources.Bases)
        {
            this.kinematicMachine = kinematicMachine;
            this.toolBaseManagement = toolBaseManagement;
        }

        public override string DisplayName
        {
            set
            {
                // The rename is applied only after validation accepts the value, so a rejected
                // name leaves the old one in place; the length argument is 24 for auxiliary
                // kinematics and 20 otherwise.
                if (KrlStringValidation.ValidateAndShowMessageBox(typeof(IKinematicMachine), value, WizardMessageBoxButtons.OK, kinematicMachine.KinematikType == KinematicTypeEnum.AuxiliaryKinematics ? 24 : 20, kinematicMachine.KinematikType))
                {
                    base.DisplayName = value;
                }
            }
        }

        public override void Move(IDataObject dataObject, int index)
        {
            IDeviceController controller = kinematicMachine.Controller;
            if (controller == null)
            {
                return;
            }

            // Frames are handled before tools, and each is filtered by its own allowance check, so
            // unallowed items in a mixed drop are skipped silently instead of refusing the whole
            // drop.
            var frameRefs = Provider.GetClipboardData<IFrameReference>(dataObject);
            foreach (IFrameReference frameRef in frameRefs.Where(f => toolBaseManagement.IsFrameAllowedAsBase(f.GeometricFrame, controller)))
            {
                toolBaseManagement.CreateBase(kinematicMachine, frameRef.GeometricFrame);
            }

            var tools = Provider.GetClipboardData<IGeometricTcp>(dataObject);
            foreach (IGeometricTcp tool in tools.Where(t => toolBaseManagement.IsTcpAllowedAsBase(t, controller)))
            {
                toolBaseManagement.CreateTool(kinematicMachine, tool);
            }

            // Refreshes the node after creation so the new bases and tools can show up.
            RefreshNode();
        }

        /// <summary>
        /// Mirrors the filters in Move: returns true as soon as one tool or one frame in the drop
        /// passes its check. Tools are tested first, but either kind alone is enough.
        /// </summary>
        public override bool CanMove(IDataObject dataObject, int index)
        {
            IDeviceController controller = kinematicMachine.Controller;
            if (controller == null)
            {
                return false;
            }

            var tools = Provider.GetClipboardData<IGeometricTcp>(dataObject);
            if (tools.Any(tcp => toolBaseManagement.IsTcpAllowedAsBase(tcp, controller)))
            {
                return true;
            }

            var frameRefs = Provider.GetClipboardData<IFrameReference>(dataObject);
            return frameRefs.Any(frameReference =>
                toolBaseManagement.IsFrameAllowedAsBase(frameReference.GeometricFrame, controller));
        }

        public override int GetOverlayImageIndex()
        {
            return Provider.OverlayImageList.Images.IndexOfKey(OverlayImageName);
        }

        protected override void UpdateInnerList()
        {
            // Clearing first means a missing controller leaves the folder empty instead of showing
            // stale entries.
            InnerList.Clear();

            IDeviceController deviceController = kinematicMachine.Controller;
            if (deviceController == null)
            {
                return;
            }

            List<RobotToolBaseNode> toolBases = new List<RobotToolBaseNode>();
            var frameReferences = toolBaseManagement.GetAllNonWorkpieceReferences(deviceController);
            foreach (var frameRef in frameReferences)
            {
                // Frame references and external tool references both become RobotToolBaseNode,
                // each paired with its frame or tool point.
                toolBases.Add(new RobotToolBaseNode(frameRef, frameRef.GeometricFrame, this, toolBaseManagement));
            }

            var tcpReferences = toolBaseManagement.GetAllExternalTcpReferences(kinematicMachine.Controller);
            foreach (var tcpRef in tcpReferences)
            {
                toolBases.Add(new RobotToolBaseNode(tcpRef, tcpRef.Tcp, this, toolBaseManagement));
            }

            // Sort uses RobotToolBaseNode's own comparison, so the final order comes from that
            // comparison and not from the frames-then-tools order of collection.
            toolBases.Sort();

            foreach (RobotToolBaseNode toolBase in toolBases)
            {
                InnerList.Add(toolBase);
            }
        }
    }
}
