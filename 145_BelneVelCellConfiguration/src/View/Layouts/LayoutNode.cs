/*
 * Wraps a diagram node for layout math. It keeps the node's view model and Id, reads the node's
 * size once and caches it, and carries a Position that layout code sets before moving the real
 * node. Position starts at (0, 0) and is never read from or written to the node.
 */
using System.Windows;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.CellConfiguration.ViewModel;
using Northwoods.GoXam;

namespace BelneVel.CellConfiguration.View.Layouts
{
    internal class LayoutNode
    {
        private readonly Node node;

        private readonly NodeViewModel model;

        private readonly string id;

        /// <summary>
        /// Filled on the first read of Size, so later changes to the node's size are not seen by
        /// this instance.
        /// </summary>
        private Size? size;

        public LayoutNode(Node node)
        {
            this.node = node;
            // Data must be a NodeViewModel, or construction throws.
            model = (NodeViewModel)node.Data;
            id = node.GetIdFromNode();
            size = null;
        }

        public Node Node
        {
            get
            {
                return node;
            }
        }

        public NodeViewModel Model
        {
            get
            {
                return model;
            }
        }

        public string Id
        {
            get
            {
                return id;
            }
        }

        public bool IsRobot
        {
            get
            {
                // False for any node whose domain object is not an IKinematicMachine.
                var kinematic = Kinematic;
                return kinematic != null && kinematic.IsRobot;
            }
        }

        public IKinematicMachine Kinematic
        {
            get
            {
                return Model.DomainObject as IKinematicMachine;
            }
        }

        public IKinematicMachine ParentKinematic
        {
            get
            {
                var kmVm = Kinematic;
                return kmVm == null ? null : kmVm.GetParentKinematic();
            }
        }

        public Size Size
        {
            get
            {
                if (!size.HasValue)
                {
                    size = node.GetEffectiveSize();
                }
                return size.Value;
            }
        }

        public Point Position
        {
            get;
            set;
        }
    }
}
