namespace BelneVel.AtomsServices.Commands
{
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;

    using BelneVel.Atoms;
    using BelneVel.Atoms.Device;
    using BelneVel.Atoms.Kinematic;
    using BelneVel.Atoms.PhysicalObject;

    /// <summary>
    /// Creates an active device.
    /// </summary>
    public class CreateActiveDeviceCommand : CommandBase, ICreateActiveDeviceCommand
    {
        /// <summary>
        /// The visual representation.
        /// </summary>
        private string visualRepresentation;

        /// <summary>
        /// The first base offset.
        /// </summary>
        private Frame firstBaseOffset = Frame.Zero;

        /// <summary>
        /// The first TCP offset.
        /// </summary>
        private Frame tcpOffset = Frame.Zero;

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateActiveDeviceCommand"/> class.
        /// </summary>
        /// <param name="objectStore">The object store of the new command.</param>
        public CreateActiveDeviceCommand(IObjectStore objectStore)
            : base(objectStore)
        {
        }

        /// <summary>
        /// Gets or Sets the active device.
        /// </summary>
        public IActiveDevice ActiveDevice { get; set; }

        /// <summary>
        /// Gets the command name. The command name may consist of ASCII characters, numbers and
        /// underscores and has to start with a letter or underscore.
        /// </summary>
        public override string CommandName
        {
            get { return "CreateActiveDeviceCommand"; }
        }

        /// <summary>
        /// Gets or sets the first base offset.
        /// </summary>
        public Frame FirstBaseOffset
        {
            get
            {
                return this.firstBaseOffset;
            }

            set
            {
                this.firstBaseOffset = value;
            }
        }

        /// <summary>
        /// Gets or sets the first TCP offset.
        /// </summary>
        public Frame FirstTcpOffset
        {
            get
            {
                return this.tcpOffset;
            }

            set
            {
                this.tcpOffset = value;
            }
        }

        /// <summary>
        /// Gets or sets the visual representation.
        /// </summary>
        public string VisualRepresentation
        {
            get
            {
                return this.visualRepresentation;
            }

            set
            {
                this.visualRepresentation = value;
            }
        }

        /// <summary>
        /// Executes this command.
        /// </summary>
        protected override void DoExecute()
        {
            // The device is created before its base frame so the frame can be added to it; the
            // cast yields null if the store returns another type, and later lines would then
            // throw.
            this.ActiveDevice = this.ObjectStore.DomainObjectManager.CreateDomainObject(typeof(IActiveDevice)) as IActiveDevice;

            // The base frame takes the configured first base offset, which stays Frame.Zero unless
            // FirstBaseOffset was set.
            IGeometricFrame geometricFrame = this.ObjectStore.DomainObjectManager.CreateDomainObject(typeof(IGeometricFrame)) as IGeometricFrame;
            geometricFrame.Offset = this.firstBaseOffset;
            geometricFrame.DisplayName = "Base";

            // The device origin is always reset to Frame.Zero; only the base frame carries the
            // offset.
            this.ActiveDevice.Origin = Frame.Zero;

            this.ActiveDevice.VisualRepresentation = this.visualRepresentation;

            // The frame returned by Add is the one referenced below, not the local object that was
            // passed in.
            IGeometricFrame addedGeometricFrame = this.ActiveDevice.GeometricFrames.Add(geometricFrame);

            // Adding geometric state and frame references.
            this.ActiveDevice.GeometricStates.AddNew().FrameReferences.AddNew().GeometricFrame = addedGeometricFrame;

            // Adding TCP references
            ITcpReference tcpReference = this.ActiveDevice.GeometricStates[0].TcpReferences.AddNew();
            // The TCP is created after the single geometric state exists, because its reference is
            // taken from GeometricStates[0].
            IGeometricTcp geometricTcp = this.ObjectStore.DomainObjectManager.CreateDomainObject(typeof(IGeometricTcp)) as IGeometricTcp;
            geometricTcp.Offset = this.FirstTcpOffset;
            tcpReference.Tcp = geometricTcp;
        }
    }
}
