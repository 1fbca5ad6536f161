namespace BelneVel.TreeViews.Nodes.HardwareView
{
    using System.Linq;
    using System.Windows.Forms;
    using Syritia.ObjectStore.DomainObjects;
    using Syritia.ObjectStore.Model;
    using Syritia.ObjectStoreUI.StructureProvider;
    using BelneVel.Atoms.Device;
    using Services;
    using BelneVel.AtomsServices.ExtensionMethods;

    /// <summary>
    /// <c>ControllerOptionNode</c> represents Options as tree nodes.
    /// This class is an enhanced copy of "OptionNode.cs".
    /// </summary>
    internal class ControllerOptionNode : DomainObjectsListNode
    {
        /// <summary>
        /// <c>RequiredOptionNode</c> represents referenced options as nodes.
        /// </summary>
        internal class RequiredOptionNode : LandaliaTreeBaseNode
        {
            /// <summary>
            /// Reference to controller option
            /// </summary>
            private readonly IOptionDescription referencedOption;

            /// <summary>
            /// Initializes a new instance of the <see cref="RequiredOptionNode"/> class.
            /// </summary>
            /// <param name="parentNode">
            /// reference to parent node
            /// </param>
            /// <param name="referencedOption">
            /// reference to controller option
            /// </param>
            public RequiredOptionNode(LandaliaTreeBaseNode parentNode, IOptionDescription referencedOption)
                : base(referencedOption, parentNode)
            {
                this.referencedOption = referencedOption;

                // '_AllowDelete' must be set to 'false' because a required option
                // must not be deleted/removed by the option configuration handling.
                this.AllowDelete = false;
            }

            /// <summary>
            /// Flag, that describes whether this node is enabled or not.
            /// </summary>
            public override bool Enabled
            {
                get
                {
                    // If <this> option description is a <ProConOS> option and the
                    // owning controller option list already contains a full
                    // <ProConOS> option the current option entry will be disabled.
                    if (ProConOSOptionNode.IsProConOSCatalogOption(this.referencedOption)
                        || ProConOSOptionNode.IsProConOSProjectOption(this.referencedOption))
                    {
                        // The required option node sits under an option node whose parent is this
                        // controller's options group; the controller is only found if that chain
                        // holds, otherwise the check is skipped.
                        var controller = this.ParentNode?.Parent as DeviceController;

                        // When the controller already has a full ProConOS option, a required
                        // catalog or project ProConOS option is shown disabled because the full
                        // option already covers it.
                        if (controller != null && controller.Options.Any(ProConOSOptionNode.IsProConOSFullOption))
                        {
                            return false;
                        }
                    }

                    // Outside that case the base decides, so other rules for enabling still apply.
                    return base.Enabled;
                }
            }

            /// <summary>
            /// Flag, that describes whether this node is allowed to rename.
            /// </summary>
            public override bool AllowRename
            {
                get
                {
                    return false;
                }
            }

            #region "IDomainObject member"

            /// <summary>
            /// Gets the display name.
            /// </summary>
            public override string DisplayName
            {
                get
                {
                    // Required options use the same name and version text as the option nodes, so
                    // one option reads the same wherever it appears.
                    return GetOptionDescriptionDisplayName(this.referencedOption);
                }

                // The name comes from the option description, so the setter ignores any value
                // given.
                set
                {
                }
            }

            /// <summary>
            /// Implementation of the CanCopyInterface
            /// </summary>
            public override bool CanCopy()
            {
                return false;
            }
            #endregion
        }

        #region Attribute

        /// <summary>
        /// The option description of the node.
        /// </summary>
        private readonly IOptionDescription optionDescription;
        #endregion

        #region Konstruktoren / Destruktoren
        /// <summary>
        /// Initializes a new instance of the <see cref="ControllerOptionNode"/> class.
        /// </summary>
        /// <param name="optionDescription">
        /// Option for this Node.
        /// </param>
        /// <param name="parentNode">
        /// The parent Node.
        /// </param>
        public ControllerOptionNode(
          IOptionDescription optionDescription, NodeObject parentNode)
            : base(optionDescription, parentNode, optionDescription.RequiredOptions)
        {
            // The children of this node are the option's required options, passed to the base
            // list; the description itself is kept for name and image.
            this.optionDescription = optionDescription;
        }
        #endregion

        #region public
        #region "IDomainObject member"

        /// <summary>
        /// Gets the display name.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return GetOptionDescriptionDisplayName(this.optionDescription);
            }

            set
            {
            }
        }

        /// <summary>
        /// Flag, that describes whether this node is allowed to rename.
        /// </summary>
        public override bool AllowRename
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the image.
        /// </summary>
        public override object Image
        {
            get
            {
                // The image comes from the default image attribute of the option description.
                return Syritia.ObjectStore.DefaultImageAttribute.GetValue(this.Object);
            }
        }

        /// <summary>
        /// Gets the image's name.
        /// </summary>
        public override string ImageName
        {
            get
            {
                return Syritia.ObjectStore.DefaultImageAttribute.GetName(this.Object);
            }
        }

        /// <summary>
        /// Gets the associated controller option.
        /// </summary>
        public IOptionDescription Object
        {
            get
            {
                return this.optionDescription;
            }
        }
        #endregion

        /// <summary>
        /// Implementation of the AddInterface, adds an object to this node
        /// </summary>
        /// <param name="dataObject">
        /// The object that is added
        /// </param>
        /// <param name="index">
        /// The index of the object
        /// </param>
        public override void Add(IDataObject dataObject, int index)
        {
            // Adds go to the parent, while CanAdd always refuses, so an add only arrives here if a
            // caller skips the check.
            this.ParentNode.Add(dataObject, index);
        }

        /// <summary>
        /// Implementation of the MoveInterface
        /// </summary>
        /// <param name="dataObject">
        /// The object that is added to this node
        /// </param>
        /// <param name="index">
        /// The index position at which the object is to be added
        /// </param>
        public override void Move(IDataObject dataObject, int index)
        {
        }

        /// <summary>
        /// Implementation of the AddInterface
        /// </summary>
        /// <param name="dataObject">
        /// The object to check
        /// </param>
        /// <param name="index">
        /// The index of the object to check
        /// </param>
        /// <returns>
        /// True if the object can be added to this node, false if it cannot
        /// </returns>
        public override bool CanAdd(IDataObject dataObject, int index)
        {
            // Nothing can be dropped onto a single option; its children come only from its
            // required options.
            return false;
        }

        /// <summary>
        /// Implementation of the CanCopy interface
        /// </summary>
        /// <returns>
        /// true if the node can be copied, false otherwise
        /// </returns>
        public override bool CanCopy()
        {
            return false;
        }

        /// <summary>
        /// Implementation of the CanCut interface
        /// </summary>
        /// <returns>
        /// true if the node can be cut to the clipboard, false otherwise
        /// </returns>
        public override bool CanCut()
        {
            return false;
        }

        /// <summary>
        /// Implementation of the LinkInterface
        /// </summary>
        /// <param name="dataObject">
        /// The object to check
        /// </param>
        /// <param name="index">
        /// The index of the object to check
        /// </param>
        /// <returns>
        /// true if the node can be linked from the clipboard, false otherwise
        /// </returns>
        public override bool CanLink(IDataObject dataObject, int index)
        {
            return false;
        }

        /// <summary>
        /// Implementation of the MoveInterface
        /// </summary>
        /// <param name="dataObject">
        /// The data object that is added to this node
        /// </param>
        /// <param name="index">
        /// The index position at which the data object is to be added
        /// </param>
        /// <returns>
        /// True o it moves, false otherwise
        /// </returns>
        public override bool CanMove(IDataObject dataObject, int index)
        {
            // Required options keep their order, so no move is allowed inside an option.
            return false;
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
                // A post-processing request is passed up to the parent, so the nearest base node
                // handles it and shared parents are processed only once.
                node.DoPostProcessing();
            }
        }

        /// <summary>
        /// Returns for a given required option a representing tree node.
        /// </summary>
        /// <param name="originalObject">
        /// The domain object to represent.
        /// </param>
        /// <returns>
        /// A node object or <c>null</c> if object cannot be handled by this tree node.
        /// </returns>
        protected override NodeObject GetListItemNode(IDomainObject originalObject)
        {
            var referencedOption = originalObject as IOptionDescription;
            if (referencedOption != null)
            {
                // Any other object in the required options list returns null and is left out of
                // the tree.
                return new RequiredOptionNode(this, referencedOption);
            }

            // unknown/unhandled referenced option
            return null;
        }
        #endregion

        #region private
        /// <summary>
        /// Gets display string of specified option description for
        /// tree view item.
        /// </summary>
        /// <param name="option">
        /// Option description to get name from.
        /// </param>
        /// <returns>
        /// Name of option description including minimal version.
        /// </returns>
        private static string GetOptionDescriptionDisplayName(IOptionDescription option)
        {
            string name = option.GetNameForUser();
            var minVersion = option.MinVersion;

            if (minVersion != null)
            {
                var version = minVersion.Build != -1
                  ? string.Format("V{0}", minVersion.ToString(3))
                  : string.Format("V{0}", minVersion);

                // For example, an option named Base with minimum version 2.1.5 is shown as Base
                // (V2.1.5); with no minimum version, only the name is shown.
                name = string.Format("{0} ({1})", name, version);
            }

            return name;
        }
        #endregion
    }
}
