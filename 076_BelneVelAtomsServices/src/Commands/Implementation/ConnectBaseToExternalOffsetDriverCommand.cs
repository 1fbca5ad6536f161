using Syritia.ObjectStore;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.AtomsServices.Commands.Implementation
{
    /// <summary>
    ///   Connects a frame reference (source) to an external offset driver (sink).
    /// </summary>
    public class ConnectBaseToExternalOffsetDriverCommand : CommandBase, IConnectBaseToExternalOffsetDriverCommand
    {
        /// <summary>
        ///   Initializes a new instance of the <see cref = "ConnectBaseToExternalOffsetDriverCommand" /> class.
        /// </summary>
        /// <param name = "objectStore">The object store.</param>
        internal ConnectBaseToExternalOffsetDriverCommand(IObjectStore objectStore)
            : base(objectStore)
        {
        }

        #region IConnectBaseToExternalOffsetDriverCommand Members

        /// <summary>
        ///   Name of the command.
        /// </summary>
        public override string CommandName
        {
            get { return "ConnectBaseToExternalOffsetDriverCommand"; }
        }

        /// <summary>
        ///   Gets the frame reference used as source of the connection.
        /// </summary>
        public IFrameTcpBaseReference FrameReference { get; private set; }

        /// <summary>
        ///   Gets the external offset driver used as sink of the connection.
        /// </summary>
        public IExternalOffsetDriver ExternalOffsetDriver { get; private set; }

        /// <summary>
        ///   Gets or sets The created Connection.
        /// </summary>
        public IExternalOffsetDriverConnection CreatedConnection { get; private set; }

        /// <summary>
        ///   Executes the command with the given source and sink.
        /// </summary>
        /// <param name = "frameReference">FrameReference.</param>
        /// <param name = "externalOffsetDriver">ExternalOffsetDriver as a sink.</param>
        /// <param name = "offset">Offset value.</param>
        /// <returns>The created connection.</returns>
        public IExternalOffsetDriverConnection Execute(IFrameTcpBaseReference frameReference, 
			IExternalOffsetDriver externalOffsetDriver, double offset)
        {
            // The stored values are read by DoExecute when Execute runs.
            Offset = offset;
            FrameReference = frameReference;
            ExternalOffsetDriver = externalOffsetDriver; 
            Execute();
            // Null if the driver lacks a node, machine or controller, because DoExecute then
            // returns early.
            return CreatedConnection;
        }

        /// <summary>
        /// Gets or sets the offset.
        /// </summary>
        public double Offset { get; set; }
        #endregion

        /// <summary>
        ///   Executes this command.
        /// </summary>
        protected override void DoExecute()
        {
            // Each missing link in the chain from driver to controller ends the command silently,
            // with no connection created.
            IKinematicNode endNode = this.ExternalOffsetDriver.KinematicNode;
            if (endNode == null)
            {
                return;
            }
            IKinematicMachine machine = endNode.KinematicMachine;
            if (machine == null)
            {
                return;
            }
            IDeviceController deviceController = machine.Controller;
            if (deviceController == null)
            {
                return;
            }
            // The connection is created unowned, then owned by the controller's connection list;
            // Add's return value replaces the reference.
            this.CreatedConnection = (IExternalOffsetDriverConnection) this.ObjectStore.DomainObjectManager.CreateDomainObject(typeof (IExternalOffsetDriverConnection));
            this.CreatedConnection = (IExternalOffsetDriverConnection) deviceController.Connections.Add(this.CreatedConnection);
            // Offset, source and sink are set only after the connection is in the controller's
            // list.
            this.CreatedConnection.Offset = this.Offset;
            this.CreatedConnection.Source = this.FrameReference;
            this.CreatedConnection.Sink = this.ExternalOffsetDriver;
        }
    }
}
