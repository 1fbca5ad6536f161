namespace BelneVel.AtomsServices.Commands
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;

    using BelneVel.Atoms;
    using BelneVel.Atoms.Kinematic;
    using BelneVel.Atoms.KinematicMachine;
    using BelneVel.Atoms.Path;
    using BelneVel.Atoms.PhysicalObject;
    using BelneVel.AtomsServices.ExtensionMethods.DotNet;
    using BelneVel.AtomsServices.PhysicalObjectServices;

    /// <summary>
    /// This class is used to create a new cartesian motion node.
    /// </summary>
    public class CreateCartesianMotionNodeCommand : CommandBase
    {
        /// <summary>
        /// The display name.
        /// </summary>
        private string displayName;

        /// <summary>
        /// The parent reference.
        /// </summary>
        private IFrameReference parentReference;

        /// <summary>
        /// The path.
        /// </summary>
        private IPath path;

        /// <summary>
        /// The positions.
        /// </summary>
        private readonly List<Frame> positions = new List<Frame>();

        /// <summary>
        /// The index.
        /// </summary>
        private int index = -1;

        /// <summary>
        /// The interpolation type.
        /// </summary>
        private InterpolationType interpolationType = InterpolationType.Spline;

        /// <summary>
        /// The motion nodes.
        /// </summary>
        private List<IMotionNode> motionNodes = new List<IMotionNode>();

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateCartesianMotionNodeCommand"/> class.
        /// </summary>
        /// <param name="objectStore">The object store of the new command.</param>
        public CreateCartesianMotionNodeCommand(IObjectStore objectStore)
            : base(objectStore)
        {
        }

        /// <summary>
        /// Gets the command name. The command name may consist of ASCII characters, numbers and
        /// underscores and has to start with a letter or underscore.
        /// </summary>
        public override string CommandName
        {
            get { return "CreateCartesianMotionNodeCommand"; }
        }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        public string DisplayName
        {
            get
            {
                // Only null counts as unset here; an empty string is returned as it is.
                return this.displayName
                    ?? (this.path == null
                            ? $"{Resources.TxtMotionNodeStandard} {this.Index}"
                            : this.path.MotionNodes.Select(f => f.DisplayName).ToList()
                            .GetUniqueName(Resources.TxtMotionNodeStandard));
            }

            set
            {
                this.displayName = value;
            }
        }

        /// <summary>
        /// Gets or sets the index.
        /// </summary>
        public int Index
        {
            get
            {
                // Without a path the raw index, initially -1, is returned unchanged.
                if (this.path != null)
                {
                    // The getter clamps and stores the index into 0..MotionNodes.Count; for
                    // example 7 with 3 nodes becomes 3, and -1 becomes 0, so the default inserts
                    // at the front.
                    if (this.index > this.path.MotionNodes.Count)
                    {
                        this.index = this.path.MotionNodes.Count;
                    }
                    else if (this.index < 0)
                    {
                        this.index = 0;
                    }
                }

                return this.index;
            }

            set
            {
                this.index = value;
            }
        }

        /// <summary>
        /// Gets or sets the motion descriptor.
        /// </summary>
        public IMotionDescriptor MotionDescriptor { get; set; }

        /// <summary>
        /// Gets the motion nodes.
        /// </summary>
        public List<IMotionNode> MotionNodes
        {
            get
            {
                return this.motionNodes;
            }
        }

        /// <summary>
        /// Gets or sets the parent reference.
        /// </summary>
        public IFrameReference ParentReference
        {
            get
            {
                return this.parentReference;
            }

            set
            {
                this.parentReference = value;
            }
        }

        /// <summary>
        /// Gets or sets the path.
        /// </summary>
        public IPath Path
        {
            get
            {
                return this.path;
            }

            set
            {
                this.path = value;
            }
        }

        /// <summary>
        /// Gets the positions.
        /// </summary>
        public List<Frame> Positions
        {
            get
            {
                return this.positions;
            }
        }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        public InterpolationType Type
        {
            get
            {
                return this.interpolationType;
            }

            set
            {
                this.interpolationType = value;
            }
        }

        /// <summary>
        /// Executes this command.
        /// </summary>
        protected override void DoExecute()
        {
            // Path and positions are validated first, so no node is created when either is
            // missing.
            this.CheckPreferences();
            var physicalObjectServices = new PhysicalObjectServices(this.ObjectStore);
            // The list is replaced on every run, so MotionNodes only holds the nodes of the last
            // execution.
            this.motionNodes = new List<IMotionNode>();
            IMotionNode motionNode;
            IDomainObjectList<IMotionNode> motionNodeList = this.path.MotionNodes;

            foreach (var t in this.positions)
            {
                motionNode = (IMotionNode)this.ObjectStore.DomainObjectManager.CreateDomainObject(typeof(IMotionNode));
                
                // DisplayName is read per node, so unless it is set, each node gets a fresh unique
                // name from the nodes already inserted.
                motionNode.DisplayName = this.DisplayName;
                motionNode.CartesianPosition = t;
                motionNode.IsCartesian = true;
                motionNode.Relative = false;
                motionNode.InterpolationType = this.Type;
                motionNode.MotionDescriptor = this.MotionDescriptor;

                // Each node is inserted at the clamped index, which is then advanced, keeping the
                // given positions in order.
                motionNodeList.Insert(this.Index, motionNode);

                // Profile nodes are only created for a node placed at the front, so only the first
                // node of the path gets them.
                if (this.Index == 0)
                {
                    foreach (var parameterProfile in this.path.ParameterProfiles)
                    {
                        var createProfileNodeCommand = new CreateProfileNodeCommand(this.ObjectStore) { MotionNode = motionNode, ParameterProfile = parameterProfile };
                        createProfileNodeCommand.Execute();
                    }
                }

                this.Index++;
                this.motionNodes.Add(motionNode);
            }
        }

        /// <summary>
        /// Checks the preferences.
        /// </summary>
        /// <exception cref="ArgumentException">
        /// The path must not be null.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// The number of positions must not be less than null.
        /// </exception>
        private void CheckPreferences()
        {
            if (this.path == null)
            {
                throw new ArgumentException("The path must not be null.");
            }

            // At least one position is required.
            if (this.positions.Count <= 0)
            {
                throw new ArgumentException("The number of positions must not be less than null.");
            }
        }
    }
}
