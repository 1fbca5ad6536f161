namespace BelneVel.TreeViews.Nodes.HardwareView
{
    using System.Linq;
    using System.Windows.Forms;

    using Syritia.ObjectStore.DomainObjects;
    using Syritia.ObjectStoreUI.StructureProvider;

    using BelneVel.Atoms;
    using BelneVel.Atoms.Device;
    using BelneVel.TreeViews.FilterActionLabels;

    /// <summary>
    /// <c>ControllerComponentsNode</c> describes the Node of the Hardware Tree
    /// View about the components of the Controller.
    /// It is a mapping node to the ControllerComponents of
    /// IDeviceController without representing this interface directly. The
    /// contained nodes represent the device port plugins of the IDeviceController.
    /// The mapping node has no equivalent domain class.
    /// </summary>
    internal sealed class ControllerComponentsNode : DomainObjectsListNode
    {
        #region fields
        /// <summary>
        /// The Controller of the node.
        /// </summary>
        private IDeviceController controller;

        /// <summary>
        /// The string wrapper object, which represents the original device controller object.
        /// </summary>
        private StringWrapper wrapperObj;
        #endregion

        #region constructor / destructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ControllerComponentsNode"/> class.
        /// </summary>
        /// <param name="controller">
        /// The Controller of the node.
        /// </param>
        /// <param name="parentNode">
        /// The parent of the node.
        /// </param>
        public ControllerComponentsNode(IDeviceController controller, NodeObject parentNode)
            : base(controller, parentNode, controller.ControllerComponents)
        {
            // The controller is kept in a field because the wrapper built in Object needs it, and
            // Clean drops it again.
            this.controller = controller;
        }

        #endregion

        #region properties
        /// <summary>
        /// True if element is allowed to rename.
        /// </summary>
        public override bool AllowRename
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The text to display in tree.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return Resources.ControllerComponents;
            }
        }

        /// <summary>
        /// The image to display in tree.
        /// </summary>
        public override object Image
        {
            get
            {
                return Resources.TreeControllerComponents;
            }
        }

        /// <summary>
        /// The name of the image.
        /// In unit tests this should be set for detection of the images in the GUI.
        /// </summary>
        public override string ImageName
        {
            get
            {
                return "Resources.TreeControllerComponents";
            }
        }

        /// <summary>
        /// Gets the device controller.
        /// </summary>
        public override object Object
        {
            get
            {
                // The wrapper is created once on first access and reused, so every caller gets the
                // same object until Clean resets the field.
                return this.wrapperObj ?? (this.wrapperObj = new StringWrapper(this.DisplayName, this.controller));
            }
        }
        #endregion

        #region public methods
        /// <summary>
        /// Adds the data object.
        /// The ControllerComponentsNode has no IDeviceController.
        /// Thus the add command is call for the parent node.
        /// </summary>
        /// <param name="dataObject">
        /// the data object to add.
        /// </param>
        /// <param name="index">
        /// the insert position.
        /// </param>
        public override void Add(IDataObject dataObject, int index)
        {
            // This node stands for no domain object of its own, so adds go to the parent, which
            // owns the controller.
            this.ParentNode.Add(dataObject, index);
        }

        /// <summary>
        /// Checks the possibility to add the given data object to this node.
        /// The ControllerComponentsNode has no IDeviceController.
        /// Thus the add command is call for the parent node.
        /// </summary>
        /// <param name="dataObject">
        /// the data object to add.
        /// </param>
        /// <param name="index">
        /// the insert position.
        /// </param>
        /// <returns>
        /// true, if addition is possible.
        /// </returns>
        public override bool CanAdd(IDataObject dataObject, int index)
        {
            // The answer must come from the same parent that performs the add, or the check and
            // the action could disagree.
            return this.ParentNode.CanAdd(dataObject, index);
        }

        /// <summary>
        /// Checks, if this node is deletable.
        /// </summary>
        /// <returns>
        /// True, if deleting is possible.
        /// </returns>
        public override bool CanDelete()
        {
            // The group node belongs to the controller's structure and is never deleted on its
            // own.
            return false;
        }

        /// <summary>
        /// Checks the possibility, to change the position of the data object
        /// in this node.
        /// The ControllerComponentsNode has no IDeviceController.
        /// Thus the move command is call for the parent node.
        /// </summary>
        /// <param name="dataObject">
        /// the data object to add.
        /// </param>
        /// <param name="index">
        /// the insert position.
        /// </param>
        /// <returns>
        /// true, if the move is possible.
        /// </returns>
        public override bool CanMove(IDataObject dataObject, int index)
        {
            // Moves are checked by the parent for the same reason as adds.
            return this.ParentNode.CanMove(dataObject, index);
        }

        /// <summary>
        /// Moves the element inside this node.
        /// The ControllerComponentsNode has no IDeviceController.
        /// Thus the move command is call for the parent node.
        /// </summary>
        /// <param name="dataObject">
        /// the data object to move.
        /// </param>
        /// <param name="index">
        /// the new position.
        /// </param>
        public override void Move(IDataObject dataObject, int index)
        {
            this.ParentNode.Move(dataObject, index);
        }

        /// <summary>
        /// Cleans the underlying instance.
        /// </summary>
        internal override void Clean()
        {
            // The base is cleaned first, then this node's own references are dropped so the
            // controller and wrapper can be released.
            base.Clean();
            this.controller = null;
            this.wrapperObj = null;
            // The skipped flag is cleared so a reused node does not keep reporting that private
            // components were hidden.
            this.HasSkippedElements = false;
        }
        #endregion

        #region protected methods
        /// <summary>
        /// Creates the node for the ControllerComponents of the Device Controller.
        /// </summary>
        /// <param name="originalObject">
        /// The ControllerComponent of the device controller.
        /// </param>
        /// <returns>
        /// The node representation of the given ControllerComponent.
        /// </returns>
        protected override NodeObject GetListItemNode(IDomainObject originalObject)
        {
            var controllerComponent = originalObject as IControllerComponent;
            // Returning null skips the item, so both non-components and private components leave
            // no node in the tree.
            if (controllerComponent == null || !ComponentIsVisible(controllerComponent))
            {
                return null;
            }

            var node = new ControllerComponentNode(controllerComponent, this);
            return node;
        }

        /// <summary>
        /// Checks, if the move of given element to given index is allowed.
        /// </summary>
        /// <param name="domainObject">
        /// The object to move.
        /// </param>
        /// <param name="index">
        /// The new position.
        /// </param>
        /// <returns>
        /// True, if the element is allowed to be moved to given index.
        /// </returns>
        protected override bool MoveAllowed(IDomainObject domainObject, int index)
        {
            // Only controller components may move here, and only when they already belong to this
            // controller or come from a catalog folder; anything else is rejected before the
            // parent is asked.
            bool result = domainObject is IControllerComponent && (domainObject.Parent == this.controller || domainObject.Parent is Syritia.ObjectStore.Model.ICatalogFolder);
            return result;
        }
        #endregion

        #region private methods
        private static bool ComponentIsVisible(IControllerComponent controllerComponent)
        {
            // A component is shown only if none of its access rights is private; a component with
            // no access rights at all has nothing to block it and is shown.
            return controllerComponent.AccessRights.ToArray().All(r => r.Mode != AccessMode.Private);
        }
        #endregion
    }
}
