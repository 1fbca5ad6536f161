namespace BelneVel.TreeViews.Nodes.HardwareView
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;

    using Syritia.ObjectStore.DomainObjects;
    using Syritia.ObjectStore.Model;
    using Syritia.ObjectStoreUI.StructureProvider;

    using BelneVel.Atoms;
    using BelneVel.AtomsServices.OptionHandling;
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices.ExtensionMethods;

    /// <summary>
    /// <c>ControllerOptionsNode</c> describes the Node of the Hardware Tree
    /// View about the Controllers Options.
    /// It is a mapping node to the IOptionDescriptions of IDeviceController
    /// without representing this interface directly. The contained nodes represent
    /// the controller options of the IDeviceController. The mapping node has no
    /// equivalent domain class.
    /// </summary>
    internal class ControllerOptionsNode : DomainObjectsListNode
    {
        #region attributes
        /// <summary>
        /// The filters to be applied when a node of this type gets expanded
        /// and is displayed in the tree view.
        /// </summary>
        private static readonly List<System.Type> FilterList =
          new List<System.Type>
          {
            typeof(IActiveDevice),
            typeof(IExternalTool),
            typeof(IOptionDescription),
            typeof(BelneVel.Atoms.KinematicMachine.IKinematicMachine),
            typeof(MadaConfiguration.Interfaces.IKinematicMachineReference)
          };

        /// <summary>
        /// The purpose of the hardware view display node created for this folder type.
        /// </summary>
        private StringWrapper obj;
        #endregion

        #region constructors / destructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ControllerOptionsNode"/> class.
        /// </summary>
        /// <param name="deviceController">
        /// The controller of the options to display in this node.
        /// </param>
        /// <param name="parentNode">
        /// The parent node.
        /// </param>
        public ControllerOptionsNode(IDeviceController deviceController, NodeObject parentNode)
            : base(deviceController, parentNode, deviceController.Options)
        {
            // The options group is part of the controller's structure and may not be deleted.
            this.AllowDelete = false;
        }
        #endregion

        #region public members
        /// <summary>
        /// The text to display in tree.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return Resources.ControllerOptionsNodeDisplayName;
            }
        }

        /// <summary>
        /// The image to display in tree.
        /// </summary>
        public override object Image
        {
            get
            {
                return Resources.TreeFolderIcon;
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
                return "Resources.TreeFolderIcon";
            }
        }

        /// <summary>
        /// Gets the purpose of the node.
        /// </summary>
        public override object Object
        {
            get
            {
                // This wrapper holds only the display name, not the controller, and is built once
                // and reused until Clean.
                return this.obj ?? (this.obj = new StringWrapper(this.DisplayName));
            }
        }

        /// <summary>
        /// Adds the data object.
        /// </summary>
        /// <param name="dataObject">
        /// the data object to add.
        /// </param>
        /// <param name="index">
        /// the insert position.
        /// </param>
        public override void Add(IDataObject dataObject, int index)
        {
            this.ParentNode.Add(dataObject, index);
        }

        /// <summary>
        /// Checks the possibility to add the given data object to this node.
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
            return this.ParentNode.CanAdd(dataObject, index);
        }

        /// <summary>
        /// Checks the possibility, to change the position of the data object
        /// in this node.
        /// The move command is call for the parent node.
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
            return this.ParentNode.CanMove(dataObject, index);
        }

        /// <summary>
        /// Implementation of the GetFilterInterface.
        /// </summary>
        /// <param name="parentObject">
        /// The DomainObject for which the list of filter types is to be determined.
        /// </param>
        /// <returns>
        /// The list of filter types.
        /// </returns>
        public override IList<System.Type> GetFilterList(object parentObject)
        {
            // The same static list is returned for every parent object, so callers must not change
            // it.
            return FilterList;
        }

        /// <summary>
        /// Moves the element inside this node.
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
            // The wrapper is dropped before the base cleanup; the next read of Object builds a new
            // one.
            this.obj = null;
            base.Clean();
        }

        /// <summary>
        /// Performs post processing in the node hierarchy. The post processing
        /// is necessary for the referenced option hierarchy. For example, consider
        /// the situation of the option descriptions 'A', 'B', 'C', 'D', 'E', 'F'.
        /// Additional, the following situation must be applied:
        ///   * 'C' references 'E'
        ///   * 'E' references 'A'
        ///   * 'D' references 'E'
        ///   * 'F' references 'B'
        ///   
        /// Generated tree structure, represented by a .dot-file:
        /// digraph G {
        ///   rankdir=LR
        ///   node [fontname=Courier, shape=plaintext]
        ///   edge [arrowhead=normal]
        ///   {rank = max; A B C D E F}
        ///   A -> "[+]E"
        ///   B -> "[+]F"
        ///   C -> "[+]E"
        ///   D -> "[+]E"
        ///   E -> "[+]A"
        /// }
        ///
        /// For the node 'D' in Windows Explorer it is important to know,
        /// if another option description references the current option description.
        /// This could be used in post processing to decide, if option 'D' shall
        /// be expandable, in case it references nothing.
        /// 
        /// The generated node 'E' will call the 'ParentNode.DoPostProcessing()'
        /// for the post-processing job. The node 'D' will also call the
        /// 'ParentNode.DoPostProcessing()'. But because the 'ParentNode' is the
        /// same node for both, the node will be called only once.
        /// (see method OverridablePostProcess() in class LandaliaTreeBaseNode)
        ///
        /// This will be done again, if node 'C' is created. Because 'E' was created
        /// previously, the node 'C' will generate a new node 'C -> "[+]E"'.
        ///
        /// In the cleanup phase the nodes 'A', 'B', 'C', 'D' will be cleanup.
        /// All other nodes have already been removed (caused by the 'ParentNode' detection).
        ///
        /// For the Windows Explorer the order to handle the node creation is dramatically.
        /// The 'D' node will be created first. In this node _AllowExpand is set to 'false'
        /// (because no children available). Some time later the _AllowExpand reset to 'true'
        /// (caused by post processing). This will be detected by windows explorer and
        /// the first element will be displayed (if all other options to not enable
        /// displaying the first children).
        /// </summary>
        internal override void DoPostProcessing()
        {
            // pass the processing through

            LandaliaTreeBaseNode node = this.ParentNode as LandaliaTreeBaseNode;
            if (node != null)
            {
                // Post processing is passed up to the parent so that expand state is settled once
                // at the shared ancestor.
                node.DoPostProcessing();
            }
        }

        /// <summary>
        /// Creates the node for the IOptionDescription of the <c>IDeviceController</c>.
        /// </summary>
        /// <param name="originalObject">
        /// The IOptionDescription to represent.
        /// </param>
        /// <returns>
        /// The node representation of the given IOptionDescription.
        /// </returns>
        protected override NodeObject GetListItemNode(IDomainObject originalObject)
        {
            var optionDescription = originalObject as IOptionDescription;
            if (optionDescription == null)
            {
                return null;
            }

            if (ProConOSOptionNode.IsProConOSProjectOption(optionDescription))
            {
                // <ProConOS> option
                // After the migration of the hardware configuration the project options
                // will be available. The project options have no equivalent in the
                // catalog. Thus we need to handle this specially.
                // The code determines, if the <ProConOS> option has a partner and
                // creates a combined tree node.

                var controller = base.Object as DeviceController;
                // This counts full and limited ProConOS options; if the controller or its option
                // list is null, the count is null, and a null count never passes the check below.
                long? optionCount = controller?.Options?.LongCount(x => ProConOSOptionNode.IsProConOSFullOption(x) || ProConOSOptionNode.IsProConOSLtdOption(x));
                // With fewer than two partner options, the project option is shown as one combined
                // ProConOS node.
                if (optionCount < 2)
                {
                    // Create combined node for <ProConOS> and <ProConOS-Ltd>.
                    return new ProConOSOptionNode((IDeviceController)base.Object, this, optionDescription);
                }

                // With two or more partners, the combined node is deleted and the project option
                // is removed from the model, and no node is returned for it; the same
                // happens when the count is null.
                var node = new ProConOSOptionNode((IDeviceController)base.Object, this, optionDescription);
                node.Delete();
                optionDescription.Remove();
                return null;
            }

            return new ControllerOptionNode(optionDescription, this);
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
            var option = domainObject as IOptionDescription;
            // A move counts as allowed only for an option that OptionCommandHelper would also let
            // this controller add.
            return option != null && OptionCommandHelper.CanAddOption((IDeviceController)base.Object, option);
        }
        #endregion
    }
}
