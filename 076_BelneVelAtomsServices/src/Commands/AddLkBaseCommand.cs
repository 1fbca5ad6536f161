namespace BelneVel.AtomsServices.Commands
{
    using System.Collections.Generic;
    using System.Linq;

    using Syritia.ObjectStore;
    using Syritia.ObjectStore.Model;

    using BelneVel.Atoms;
    using BelneVel.Atoms.Kinematic;
    using BelneVel.Atoms.KinematicMachine;
    using BelneVel.Atoms.PhysicalObject;
    using BelneVel.AtomsServices.ExtensionMethods;
    using BelneVel.AtomsServices.UniqueNameBuilder;

    /// <summary>
    /// Command for creating or getting a base frame (LK base) which are used between to linked machines.
    /// </summary>
    public class AddLkBaseCommand : CommandBase, IAddLkBaseCommand
    {
        /// <summary>
        /// The name of the LK base.
        /// </summary>
        public const string LkBaseName = "LK_BASE";

        /// <summary>
        /// Initializes a new instance of the <see cref="AddLkBaseCommand"/> class.
        /// </summary>
        /// <param name="objectStore">The object store.</param>
        public AddLkBaseCommand(IObjectStore objectStore) : base(objectStore)
        {
            // An empty custom name means the frame is named LK_BASE.
            this.CustomName = string.Empty;
        }

        /// <summary>
        /// Gets the name of the command.
        /// </summary>
        /// <value>
        /// The name of the command.
        /// </value>
        public override string CommandName
        {
            get
            {
                return "BelneVel.AddLkBaseCommand";
            }
        }
        
        /// <summary>
        /// Gets or sets the custom name (if set) of the LK base.
        /// </summary>
        /// <value>
        /// The custom name.
        /// </value>
        public string CustomName { get; set; }

        /// <summary>
        /// Gets or sets the frame reference, which references the <see cref="IGeometricFrame"/> added to the cell.
        /// </summary>
        /// <value>
        /// The frame reference.
        /// </value>
        public IFrameReference FrameReference { get; set; }

        /// <summary>
        /// Gets or sets the collection of frame references.
        /// This collection might not be used, if the Motionmaster is not a multitrafokinematic.
        /// </summary>
        /// <value>
        /// The collection of frame references.
        /// </value>
        public IList<IFrameReference> FrameReferences { get; private set; }

        /// <summary>
        /// Gets or sets the kinematic machine which wants to create the LK base.
        /// </summary>
        /// <value>
        /// The machine.
        /// </value>
        public IKinematicMachine MotionMaster { get; set; }

        /// <summary>
        /// Gets or sets another machine which builds a chain with the Motionmaster.
        /// </summary>
        /// <value>
        /// The other machine.
        /// </value>
        public IKinematicMachine MotionSlave { get; set; }

        /// <summary>
        /// Gets the linked base associated with the given master.
        /// </summary>
        /// <param name="master">The master.</param>
        /// <returns>The reference frame</returns>
        public IGeometricFrame GetLinkedBase(IKinematicMachine master)
        {
            // This is a lookup only and returns null when the master's default end node has no
            // frame with that default name.
            return this.GetLinkedFrame(master, this.GetLinkedBaseName(), false);
        }

        /// <summary>
        /// Gets the linked base.
        /// </summary>
        /// <param name="motionMaster">The robot machine.</param>
        /// <returns>The reference frame</returns>
        public IGeometricFrame GetOrCreateLinkedBase(IKinematicMachine motionMaster)
        {
            // Creates the frame on the master side only when it is missing. No reference on a
            // slave is made.
            return this.GetLinkedFrame(motionMaster, this.GetLinkedBaseName(), true);
        }

        /// <summary>
        /// Executes this command.
        /// </summary>
        protected override void DoExecute()
        {
            // Both machines must be set, otherwise the command does nothing and FrameReference
            // keeps its previous value.
            if (this.MotionMaster == null || this.MotionSlave == null)
            {
                return;
            }

            this.AddLkBase();
        }

        /// <summary>
        /// Adds a LK base.
        /// </summary>
        private void AddLkBase()
        {
            // A non-multi-trafo master gets one LK base. A multi-trafo master gets one per end
            // node and also fills FrameReferences.
            if (!this.MotionMaster.IsMultiTrafoKinematic())
            {
                this.AddDefaultLkBase();
                return;
            }

            this.AddMultiTrafoLkBase();
        }

        /// <summary>
        /// Adds the default LK base.
        /// </summary>
        private void AddDefaultLkBase()
        {
            var endNode = this.MotionMaster.GetDefaultEndnode();
            // Only the first geometric state of each end node is used, so both default end nodes
            // need at least one state.
            var geometricState = endNode.GeometricStates[0];
            var endNodeSlave = this.MotionSlave.GetDefaultEndnode();
            var baseGeometricState = endNodeSlave.GeometricStates[0];
            var frames = endNode.GeometricFrames;

            string baseFrameName = string.IsNullOrEmpty(this.CustomName) ?
                                           LkBaseName :
                                           this.CustomName;

            // An existing frame on the master's default end node is reused when its default name
            // matches exactly, or when it is an LK base whose display name matches.
            var linkBase = frames.FirstOrDefault(r => r.DefaultName() == baseFrameName || (r.DefaultName() == LkBaseName && r.DisplayName == baseFrameName));
            if (linkBase == null)
            {
                // New frames get LK_BASE as default name and the custom name, if any, as display
                // name.
                linkBase = this.ObjectStore.CreateDomainObject<IGeometricFrame>(LkBaseName);
                linkBase.DisplayName = baseFrameName;
                linkBase.Offset = Frame.Zero;
                linkBase = frames.Add(linkBase);
            }

            // Find a link name which is unique in the project even if it needs to be cut.
            var allMachines = ((ICell)this.MotionMaster.Parent).PhysicalObjects.OfType<IKinematicMachine>().Select(p => p.DisplayName);
            var newSlaveFrameName = ReferenceNameFinder.GetLinkedBaseName(this.MotionMaster.DisplayName, allMachines, 24);

            // The slave's state references the base under the generated name. The master's state
            // references it as "<name> Reference", e.g. "LK_BASE Reference".
            AddPhysicalObjectToCellCommand.EnsureFrameReference(baseGeometricState, linkBase, newSlaveFrameName);
            AddPhysicalObjectToCellCommand.EnsureFrameReference(geometricState, linkBase, baseFrameName + " Reference");
            // Takes the frame's first customer, so at least one frame reference must exist after
            // the two calls above.
            this.FrameReference = linkBase.GetCustomers()[0] as IFrameReference;
        }

        /// <summary>
        /// Adds a multi trafo LK base.
        /// </summary>
        private void AddMultiTrafoLkBase()
        {
            // A new list is created on each execution, so references from an earlier run are not
            // kept.
            this.FrameReferences = new List<IFrameReference>();
            int i = 0;

            foreach (IKinematicNode endNode in this.MotionMaster.GetEndNodes())
            {
                // Numbering starts at 1 and follows end node order. For example, three end nodes
                // give display names "LK_BASE 1" to "LK_BASE 3" and default names LK_BASE1 to
                // LK_BASE3.
                i++;

                var geometricState = endNode.GeometricStates[0];
                // The slave's default end node is the same on every pass, so its first state
                // receives one reference per master end node.
                var endNodeHelp = this.MotionSlave.GetDefaultEndnode();

                var baseGeometricState = endNodeHelp.GeometricStates[0];
                var frames = endNode.GeometricFrames;

                string baseFrameName = string.IsNullOrEmpty(this.CustomName) ?
                                               LkBaseName :
                                               this.CustomName;

                // Matches any frame whose default name contains the base name, ignoring case, so
                // numbered frames from an earlier run are found again; so is the numbered LK base of a custom name.
                var linkBase = frames.FirstOrDefault(r => r.DefaultName().IndexOf(baseFrameName, System.StringComparison.InvariantCultureIgnoreCase) >= 0 || (r.DefaultName() == LkBaseName + i && r.DisplayName == string.Format("{0} {1}", baseFrameName, i)));
                if (linkBase == null)
                {
                    linkBase = this.ObjectStore.CreateDomainObject<IGeometricFrame>(LkBaseName + i);
                    linkBase.DisplayName = string.Format("{0} {1}", baseFrameName, i);
                    linkBase.Offset = Frame.Zero;
                    linkBase = frames.Add(linkBase);
                }

                // Find a link name which is unique in the project even if it needs to be cut.
                var allMachines = ((ICell)this.MotionMaster.Parent).PhysicalObjects.OfType<IKinematicMachine>().Select(p => p.DisplayName);
                // The end node number is passed along so that each slave reference name differs.
                var newSlaveFrameName = ReferenceNameFinder.GetLinkedBaseName(i.ToString(), this.MotionMaster.DisplayName, allMachines, 24);

                AddPhysicalObjectToCellCommand.EnsureFrameReference(baseGeometricState, linkBase, newSlaveFrameName);
                AddPhysicalObjectToCellCommand.EnsureFrameReference(geometricState, linkBase, baseFrameName + " Reference");
                this.FrameReferences.Add(linkBase.GetCustomers()[0] as IFrameReference);

            }

            // This is null when the master has no end nodes.
            this.FrameReference = this.FrameReferences.FirstOrDefault();
        }

        /// <summary>
        /// Gets the linked base name.
        /// </summary>
        /// <returns>The name as string</returns>
        private string GetLinkedBaseName()
        {
            if (!string.IsNullOrEmpty(this.CustomName))
            {
                return this.CustomName;
            }

            return LkBaseName;
        }

        /// <summary>
        /// Gets the linked frame which is associated with the given master and linked slave.
        /// </summary>
        /// <param name="master">The master.</param>
        /// <param name="baseFrameName">New name of the base frame.</param>
        /// <param name="createIfNotFound">if set to <c>true</c> this instance creates a linked base if the defined linked frame is not found.</param>
        /// <returns>
        /// The linked frame
        /// </returns>
        private IGeometricFrame GetLinkedFrame(IKinematicMachine master, string baseFrameName, bool createIfNotFound)
        {
            var endNode = master.GetDefaultEndnode();
            var frames = endNode.GeometricFrames;
            var linkBase = frames.FirstOrDefault(r => r.DefaultName() == baseFrameName);

            if (linkBase == null && createIfNotFound)
            {
                // Creation runs in its own object store transaction, which EndUpdate commits.
                using (OsTrans trans = new OsTrans(this.ObjectStore, "CreatingLkBase"))
                {
                    linkBase = this.ObjectStore.CreateDomainObject<IGeometricFrame>(LkBaseName);
                    linkBase.DisplayName = baseFrameName;
                    linkBase.Offset = Frame.Zero;
                    linkBase = frames.Add(linkBase);

                    // Only the master's first state gets a reference here.
                    var geometricState = endNode.GeometricStates[0];
                    AddPhysicalObjectToCellCommand.EnsureFrameReference(geometricState, linkBase, baseFrameName + " Reference");

                    trans.EndUpdate();
                }
            }

            return linkBase;
        }
    }
}
