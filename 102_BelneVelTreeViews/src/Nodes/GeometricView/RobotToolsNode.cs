/*
 * Fills the "Tools" folder of a kinematic machine in the geometric tree with one RobotToolBaseNode
 * per tool reference and per workpiece reference of the machine's controller, sorted by index.
 * Dropped TCPs are turned into tools through the tool and base management. Every operation reads
 * the machine's controller first, and when there is none the folder stays empty and drops are
 * refused.
 */
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStoreUI.StructureProvider;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BelneVel.TreeViews.Nodes.GeometricView
{
    /// <summary>
    /// The node for Robot tools.
    /// </summary>
    internal class RobotToolsNode : FolderNode
    {
        /// <summary>The image name of the overlay image.</summary>
        public const string OverlayImageName = "398ECBDC-0047-4BEA-948C-4C30D699B34F";

        /// <summary>The kinematic machine.</summary>
        private readonly IKinematicMachine kinematicMachine;

        /// <summary>Instance of the ToolBaseManagement.</summary>
        private readonly IToolBaseManagement toolBaseManagement;

        /// <summary>
        /// Initializes a new instance of the <see cref="RobotToolsNode"/> class.
        /// </summary>
        /// <param name="kinematicMachine">The parent.</param>
        /// <param name="parentNode">The parent node.</param>
        /// <param name="toolBaseManagement">The instance of the ToolBaseManagement to use.</param>
        internal RobotToolsNode(IKinematicMachine kinematicMachine, NodeObject parentNode, IToolBaseManagement toolBaseManagement)
            : base(kinematicMachine, parentNode, Resources.Tools)
        {
            this.kinematicMachine = kinematicMachine;
            this.toolBaseManagement = toolBaseManagement;
        }

        /// <inheritdoc />
        public override bool CanMove(IDataObject dataObject, int index)
        {
            var controller = this.kinematicMachine.Controller;
            // A drop is accepted when at least one dropped TCP is allowed as a tool, so a mixed
            // selection passes here and Move skips the rejected TCPs.
            return controller != null &&
                this.Provider.GetClipboardData<IGeometricTcp>(dataObject)
                    .Any(tcp => this.toolBaseManagement.IsTcpAllowedAsTool(tcp, controller));
        }

        /// <inheritdoc />
        public override int GetOverlayImageIndex()
        {
            // ImageList.Images.IndexOfKey gives -1 when the overlay key is not in the list.
            return this.Provider.OverlayImageList.Images.IndexOfKey(RobotToolsNode.OverlayImageName);
        }

        /// <inheritdoc />
        public override void Move(IDataObject dataObject, int index)
        {
            // Move checks the controller again because it can be called without CanMove.
            if (this.kinematicMachine.Controller == null)
            {
                return;
            }

            foreach (var tcp in this.Provider.GetClipboardData<IGeometricTcp>(dataObject)
                .Where(t => this.toolBaseManagement.IsTcpAllowedAsTool(t, this.kinematicMachine.Controller)))
            {
                // The created tool is not checked here, and the folder is refreshed once
                // afterwards, even if no tool was created.
                this.toolBaseManagement.CreateTool(this.kinematicMachine, tcp, -1);
            }

            this.RefreshNode();
        }

        /// <inheritdoc />
        protected override void UpdateInnerList()
        {
            this.InnerList.Clear();
            if (this.kinematicMachine.Controller == null)
            {
                return;
            }

            // Tool and base nodes are gathered into one list so that a single sort orders them
            // together by reference index.
            var nodes = new List<RobotToolBaseNode>();

            var toolReferences = this.toolBaseManagement.GetAllNonExternalTcpReferences(this.kinematicMachine.Controller);
            foreach (var toolReference in toolReferences)
            {
                // A tool reference's node observes its TCP, while a base reference's node observes
                // its geometric frame.
                nodes.Add(new RobotToolBaseNode(toolReference, toolReference.Tcp, this, this.toolBaseManagement));
            }

            var baseReferences = this.toolBaseManagement.GetAllWorkpieceReferences(this.kinematicMachine.Controller);
            foreach (var baseReference in baseReferences)
            {
                nodes.Add(new RobotToolBaseNode(baseReference, baseReference.GeometricFrame, this, this.toolBaseManagement));
            }

            // RobotToolBaseNode.CompareTo ranks index 0 as int.MaxValue, so indices 3, 0, 1 come
            // out as 1, 3, 0. List.Sort is not stable, so nodes with equal indices have no fixed
            // order.
            nodes.Sort();
            foreach (var node in nodes)
            {
                this.InnerList.Add(node);
            }
        }
    }
}
