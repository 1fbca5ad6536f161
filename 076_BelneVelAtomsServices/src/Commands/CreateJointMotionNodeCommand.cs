namespace BelneVel.AtomsServices.Commands
{
    using System;
    using System.Collections.Generic;

    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;

    using BelneVel.Atoms;
    using BelneVel.Atoms.Kinematic;
    using BelneVel.Atoms.KinematicMachine;
    using BelneVel.Atoms.Path;
    using BelneVel.AtomsServices.ExtensionMethods.DotNet;

    /// <summary>
    /// This class is used to create a new joint motion node.
    /// </summary>
    public class CreateJointMotionNodeCommand : CommandBase
    {
        /// <summary>
        /// The display name.
        /// </summary>
        private string displayName;

        /// <summary>
        /// The parent machine.
        /// </summary>
        private IKinematicMachine parentMachine;

        /// <summary>
        /// The path.
        /// </summary>
        private IPath path;

        /// <summary>
        /// The motion nodes.
        /// </summary>
        private List<IMotionNode> motionNodes = new List<IMotionNode>();

        /// <summary>
        /// The index.
        /// </summary>
        private int index = -1;

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateJointMotionNodeCommand"/> class.
        /// </summary>
        /// <param name="objectStore">The object store of the new command.</param>
        public CreateJointMotionNodeCommand(IObjectStore objectStore)
            : base(objectStore)
        {
            // Positions is created here because its setter is private; callers fill the list.
            this.Positions = new List<Dictionary<IKinematicNode, double>>();
        }

        /// <summary>
        /// Gets the command name. The command name may consist of ASCII characters, numbers and
        /// underscores and has to start with a letter or underscore.
        /// </summary>
        public override string CommandName
        {
            get { return "CreateJointMotionNodeCommand"; }
        }

        /// <summary>
        /// Executes this command.
        /// </summary>
        protected override void DoExecute()
        {
            this.CheckPreferences();
            // The list is replaced on every run, so MotionNodes only holds the nodes of the last
            // execution.
            this.motionNodes = new List<IMotionNode>();
            IMotionNode motionNode;
            IDomainObjectList<IMotionNode> motionNodeList = this.path.MotionNodes;

            foreach (Dictionary<IKinematicNode, double> dic in this.Positions)
            {
                motionNode = (IMotionNode)this.ObjectStore.DomainObjectManager.CreateDomainObject(typeof(IMotionNode));
                motionNode.DisplayName = this.DisplayName;

                foreach (var keyValuePair in dic)
                {
                    // One axis position object is made per kinematic node in the dictionary; an
                    // empty dictionary gives a node with no axis positions.
                    IKinematicNodePosition kinematicNodePosition =
                        (IKinematicNodePosition)this.ObjectStore.DomainObjectManager.CreateDomainObject(typeof(IKinematicNodePosition));

                    kinematicNodePosition.KinematicNode = keyValuePair.Key;
                    kinematicNodePosition.Value = keyValuePair.Value;
                    motionNode.AxesPositions.Add(kinematicNodePosition);
                }

                // At this moment only absolute movements are allowed.
                motionNode.Relative = false;
                // Joint nodes always use point-to-point interpolation.
                motionNode.InterpolationType = InterpolationType.Ptp;

                motionNodeList.Insert(this.Index, motionNode);
                // The clamped index plus one is stored, so the next node goes after this one; a
                // negative start appends at the end.
                this.index = this.Index + 1;
                this.motionNodes.Add(motionNode);
            }

            // Profile nodes are only created when the path holds a single node, which is then
            // path.MotionNodes[0].
            if (motionNodeList.Count < 2)
            {
                foreach (var parameterProfile in this.path.ParameterProfiles)
                {
                    var createProfileNodeCommand = new CreateProfileNodeCommand(this.ObjectStore)
                                                       {
                                                           MotionNode = this.path.MotionNodes[0], 
                                                           ParameterProfile = parameterProfile
                                                       };
                    createProfileNodeCommand.Execute();
                }
            }
        }

        /// <summary>
        /// Checks the preferences.
        /// </summary>
        /// <exception cref="ArgumentException">
        /// The path must not be null.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// The parent machine must not be null.
        /// </exception>
        private void CheckPreferences()
        {
            if (this.path == null)
            {
                throw new ArgumentException("The path must not be null.");
            }

            // ParentMachine is only checked for null; no node refers to it.
            if (this.parentMachine == null)
            {
                throw new ArgumentException("The parent machine must not be null.");
            }
        }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        public string DisplayName
        {
            get
            {
                if (this.displayName != null)
                {
                    return this.displayName;
                }

                if (this.path != null)
                {
                    var motionNodeList = this.path.MotionNodes;
                    var nameList = new List<string>(motionNodeList.Count);
                    foreach (var motionNode in motionNodeList)
                    {
                        nameList.Add(motionNode.DisplayName);
                    }

                    return nameList.GetUniqueName(Resources.TxtMotionNodeStandard);
                }

                // Unlike the cartesian command, this fallback has no space between the standard
                // text and the index.
                return string.Format("{0}{1}", Resources.TxtMotionNodeStandard, this.Index);
            }

            set
            {
                this.displayName = value;
            }
        }

        /// <summary>
        /// Gets the positions.
        /// </summary>
        public List<Dictionary<IKinematicNode, double>> Positions { get; private set; }

        /// <summary>
        /// Gets or sets the parent machine.
        /// </summary>
        public IKinematicMachine ParentMachine
        {
            get
            {
                return this.parentMachine;
            }

            set
            {
                this.parentMachine = value;
            }
        }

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
        /// Gets or sets the index.
        /// </summary>
        public int Index
        {
            get
            {
                if (this.path == null)
                {
                    return this.index;
                }

                // Unlike the cartesian command, the getter does not store the clamp, and a
                // negative index means append: -1 with 3 nodes gives 3.
                if (this.index > this.path.MotionNodes.Count)
                {
                    return this.path.MotionNodes.Count;
                }

                if (this.index < 0)
                {
                    return this.path.MotionNodes.Count;
                }

                return this.index;
            }

            set
            {
                this.index = value;
            }
        }
    }
}
