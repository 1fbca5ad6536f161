/*
 * Tree node for a single path. Its children are three fixed pre nodes (the base frame or a
 * placeholder, the tool or a placeholder, then the start statements), one MotionNodeNode per
 * motion node, and a post node for the end statements. Drops are limited to motion nodes that
 * already belong to this path. A drop at the front of the motion list also runs
 * CreateProfileNodeCommand for every parameter profile of the path on the first moved node. List
 * changes here never change the selection.
 */
using System;
using System.Windows.Forms;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreUI.StructureProvider;
using BelneVel.AtomsServices.Commands;
using BelneVel.CoreUtil.Logging;
using BelneVel.Atoms.Actions;
using BelneVel.Atoms.Path;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.TreeViews.Nodes.ProductView
{
    class CellPathNode : DomainObjectsListNode
    {
        #region constructors

        public CellPathNode(IDomainObject domainObject, NodeObject parentNode, IDomainObjectList domainObjectsList)
            : base(domainObject, parentNode, domainObjectsList)
        {

        }
        #endregion
       
        #region properties

        /// <summary>
        /// Turns off the expand-and-select step that the base node performs after list changes.
        /// </summary>
        protected override bool FollowListSelection
        {
            get { return false; }
        }

        private IPath Path
        {
            get { return Object as IPath; }
        }
        #endregion

        #region methods
        /// <summary>
        /// Accepts a drop only if every dropped object resolves to a domain object whose parent is
        /// this path; unlike the base node, it does not also ask the base Add rules.
        /// </summary>
        public override bool CanAdd(IDataObject dataObject, int index)
        {
            var od = this.Provider.ObjectStore.ClipboardManager.GetDropData(dataObject);
            foreach (ObjectDescriptor objectDescriptor in od)
            {
                var domainObject = this.Provider.ObjectStore.ClipboardManager.GetObject(objectDescriptor) as IDomainObject;
                if (domainObject == null || domainObject.Parent != this.Path)
                {
                    return false;
                }
            }

            return true;
        }
      
        #endregion

        public override void Move(IDataObject dataObject, int index)
        {
            if (!this.CanMove(dataObject, index))
            {
                return;
            }

            var od = this.Provider.ObjectStore.ClipboardManager.GetDropData(dataObject);

            // With three pre nodes, a drop at child 3 becomes list position 0 and a drop at child
            // 5 becomes 2. Child position 0 is kept as is, so a drop above the pre nodes also
            // counts as the front.
            if (index > 0)
            {
                index = index - this.ListNodesOffset;
            }

            IMotionNode moved = null;
            int insertIndex = index;
            foreach (ObjectDescriptor objectDescriptor in od)
            {
                var motionNode = this.Provider.ObjectStore.ClipboardManager.GetObject(objectDescriptor) as IMotionNode;
                if (motionNode != null)
                {
                    this.Provider.ObjectStore.DomainObjectManager.Move(motionNode, this.DomainObjectsList, insertIndex);
                    // Points dropped at the first position keep their order.
                    if (index == 0)
                    {
                        insertIndex++;
                    }
                    if (moved == null)
                    {
                        moved = motionNode;
                    }
                }
            }

            // Profile nodes are created only for the first moved node, and only when the drop was
            // at the front of the list.
            if (index == 0 && moved != null)
            {
                foreach (IParameterProfile parameterProfile in this.Path.ParameterProfiles)
                {
                    try
                    {
                        new CreateProfileNodeCommand(this.Provider.ObjectStore)
                        {
                            MotionNode = moved,
                            ParameterProfile = parameterProfile
                        }.Execute();
                    }
                    catch (Exception exception)
                    {
                        // A failing profile is logged and skipped, so the remaining profiles are
                        // still processed.
                        DebugLogger.WriteError(exception);
                    }
                }
            }
        }

        protected override void AddPredefinedPostNodes()
        {
            // The end statements node comes after all motion nodes.
            this.InnerList.Add(new StatementsListNode(this.Path, this,
                this.Path.EndStatements, Resources.EndActions, Resources.EndActionsToolTip));
        }

        protected override void AddPredefinedPreNodes()
        {
            // Missing base or tool references are shown as named placeholder nodes, so the
            // pre-node count stays three either way.
            if (this.Path.FrameReference != null)
            {
                this.InnerList.Add(new PathBaseNode(this.Path.FrameReference, this));
            }
            else
            {
                this.InnerList.Add(new DisplayNameNode(this.Provider, "undefinedBase", "TreeGeometricFrame.Icon"));
            }

            if (this.Path.TcpReference != null)
            {
                this.InnerList.Add(new PathToolNode(this.Path.TcpReference, this));
            }
            else
            {
                this.InnerList.Add(new DisplayNameNode(this.Provider, "undefinedTCP", "TreeGeometricTCP.Icon"));
            }

            this.InnerList.Add(new StatementsListNode(this.Path, this,
                this.Path.StartStatements, Resources.StartActions, Resources.StartActionsToolTip));
        }

        /// <summary>
        /// Motion nodes get a node listing their action nodes; other objects fall back to the base
        /// node.
        /// </summary>
        protected override NodeObject GetListItemNode(IDomainObject originalObject)
        {
            var motionNode = originalObject as IMotionNode;
            if (motionNode == null)
            {
                return base.GetListItemNode(originalObject);
            }

            return new MotionNodeNode(motionNode, this, motionNode.ActionNodes);
        }

        /// <summary>
        /// Only motion nodes of this same path may be moved here, which limits drag and drop to
        /// reordering within the path.
        /// </summary>
        protected override bool MoveAllowed(IDomainObject domainObject, int index)
        {
            var motionNode = domainObject as IMotionNode;
            if (motionNode == null)
            {
                return false;
            }

            return motionNode.Path == Path;
        }

        /// <summary>
        /// Shows the path's base frame reference as "frame : physical object" with the frame's
        /// default image; it cannot be renamed.
        /// </summary>
        private class PathBaseNode : LandaliaTreeBaseNode
        {
            #region constructors

            public PathBaseNode(IDomainObject frameReference, NodeObject parentNode)
                : base(frameReference, parentNode)
            {

            }

            #endregion

            #region properties
            public override bool AllowRename
            {
                get
                {
                    return false;
                }
            }

            public override string DisplayName
            {
                get
                {
                    return string.Format("{0} : {1}", FrameReference.GeometricFrame.DefaultName(),
                        FrameReference.PhysicalObject.DefaultName());
                }
            }

            public override object Image
            {
                get
                {
                    return DefaultImageAttribute.GetValue(FrameReference.GeometricFrame);
                }
            }

            public override string ImageName
            {
                get
                {
                    return DefaultImageAttribute.GetName(FrameReference.GeometricFrame);
                }
            }

            IFrameReference FrameReference
            {
                get
                {
                    return this.Object as IFrameReference;
                }
            }
            #endregion
        }

        /// <summary>
        /// Shows the path's tool reference as "TCP : physical object" and lists the device
        /// interfaces of that physical object when it is an active device.
        /// </summary>
        private class PathToolNode : LandaliaTreeBaseNode
        {
            #region fields

            private readonly BelneVel.Atoms.Device.IActiveDevice activeDevice;
            #endregion

            #region constructors

            public PathToolNode(ITcpReference tcpReference, NodeObject parentNode)
                : base(tcpReference, parentNode)
            {
                // Cast once at construction; it is null when the physical object is not an active
                // device, which leaves the node without children.
                this.activeDevice = tcpReference.PhysicalObject as BelneVel.Atoms.Device.IActiveDevice;
            }

            #endregion

            #region properties
            public override bool AllowRename
            {
                get
                {
                    return false;
                }
            }

            public override string DisplayName
            {
                get
                {
                    return string.Format("{0} : {1}", DefaultNameAttribute.GetValue(this.Object.Tcp),
                        DefaultNameAttribute.GetValue(this.Object.PhysicalObject));
                }
            }

            public override object Image
            {
                get
                {
                    return DefaultImageAttribute.GetValue(this.Object.Tcp);
                }
            }

            public override string ImageName
            {
                get
                {
                    return DefaultImageAttribute.GetName(this.Object.Tcp);
                }
            }

            /// <summary>
            /// Hides the base Object with the tool reference type that the display members read.
            /// </summary>
            private ITcpReference Object
            {
                get
                {
                    return base.Object as ITcpReference;
                }
            }
            #endregion

            #region methods

            protected override void UpdateInnerList()
            {
                this.InnerList.Clear();
                if (this.activeDevice == null)
                {
                    return;
                }

                foreach (var deviceInterface in this.activeDevice.DeviceInterfaces)
                {
                    // Each interface gets its parameter list, with its default name as display
                    // name and tooltip; a non-empty name makes each child an independent parent
                    // with a folder icon and no rename.
                    this.InnerList.Add(new DomainObjectsListNode(deviceInterface, this, deviceInterface.Parameters, deviceInterface.DefaultName(), deviceInterface.DefaultName()));
                }
            }
            #endregion
        }
    }
}
