/*
 * Supplies one brake test node under each controller node in the cell diagram. The exported
 * provider answers GetChildNodes. For a controller node whose underlying object is a device
 * controller, it builds a BrakeTestNode keyed by that controller's identifier; for any other node
 * it returns an empty list. The base node fixes the hardware category and the predefined
 * controller tag. Equality by controller identifier lets two nodes built for the same controller
 * compare equal.
 */
using TelveVo.Create3D;
using LanviTix.CellDiagram.Implementation;
using System.ComponentModel.Composition;
using LanviTix.CellDiagram.Interfaces;
using LanviTix.CellDiagram.Interfaces.Nodes;
using BelneVel.Atoms.Device;
using LanviTix.BrakeTest.Interfaces;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using LanviTix.BrakeTest.Properties;
using BelneVel.CoreUtil.Windows;
using System.Windows;

namespace LanviTix.BrakeTest.CellDiagramIntegration
{
    public class BrakeTestNode : BrakeTestNodeBase, IBrakeTestDesignator
    {
        public string ControllerId { get; }

        public override string Name => Resources.BrakeTestText;

        public override uint Order => 8000;

        public override string SvgIconName => "BrakeTest/braketest";

        public BrakeTestNode(string controllerId)
        {
            ControllerId = controllerId;
        }

        /// <summary>
        /// Two nodes are equal only when the other is a BrakeTestNode with a non-empty ControllerId
        /// matching this one, so a node with a null or empty ControllerId equals no node, itself
        /// included.
        /// </summary>
        public override bool Equals(object obj)
        {
            var otherBrakeTestNode = obj as BrakeTestNode;
            return otherBrakeTestNode != null &&
                   !string.IsNullOrEmpty(otherBrakeTestNode.ControllerId) &&
                   otherBrakeTestNode.ControllerId.Equals(ControllerId);
        }
        /// <summary>
        /// Nodes with a null ControllerId all share the hash -1; otherwise the string hash agrees
        /// with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            if (ControllerId == null)
            {
                return -1;
            }
            return ControllerId.GetHashCode();
        }
    }

    public class BrakeTestNodeBase : NodeBase
    {
        public override string Category => Resources.HardwareTreeFilterCategory;

        public override IList<ITag> Tags => new List<ITag> { Tag.PredefinedControllerTag };

        protected BrakeTestNodeBase()
        {
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            VisualObject = null;
        }
    }

    [Export(typeof(IStructureProvider))]
    public class BrakeTestNodeProvider : IStructureProvider
    {
        public event EventHandler StructureChanged;

        public IEnumerable<INode> GetChildNodes(INode parentNode)
        {
            if (parentNode is IControllerNode)
            {
                var controller = parentNode.OriginalObject as IDeviceController;

                // A controller node whose OriginalObject isn't an IDeviceController falls through
                // to the empty list.
                if (controller != null)
                {
                    return new List<INode> { new BrakeTestNode(controller.Identifier) };
                }
            }

            return new List<INode>();
        }

        #region IDisposable Implementation

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
        #endregion
    }
}
