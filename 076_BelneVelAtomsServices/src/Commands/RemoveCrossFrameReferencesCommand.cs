namespace BelneVel.AtomsServices.Commands
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;

    using BelneVel.Atoms.Kinematic;
    using BelneVel.Atoms.KinematicMachine;
    using BelneVel.Atoms.PhysicalObject;

    /// <summary>
    /// Command for removing all references to a <see cref="IGeometricTcp"/> or a <see cref="IGeometricFrame"/> which are contained by a <see cref="ICell">Cell</see>.
    /// </summary>
    public class RemoveCrossFrameReferencesCommand : CommandBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveCrossFrameReferencesCommand"/> class.
        /// </summary>
        /// <param name="objectStore">The object store.</param>
        public RemoveCrossFrameReferencesCommand(IObjectStore objectStore)
            : base(objectStore)
        {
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
                return "BelneVel.RemoveCrossFrameReferencesCommand";
            }
        }

        /// <summary>
        /// Gets or sets the kinematic machine.
        /// </summary>
        /// <value>
        /// The kinematic machine.
        /// </value>
        public IKinematicMachine KinematicMachine { get; set; }

        /// <summary>
        /// Executes this command.
        /// </summary>
        /// <exception cref="System.InvalidOperationException"></exception>
        protected override void DoExecute()
        {
            // KinematicMachine must be set, otherwise an InvalidOperationException without a
            // message is thrown.
            if (this.KinematicMachine == null)
            {
                throw new InvalidOperationException();
            }

            // Each node is handled in two passes: first the references anywhere that point at the
            // node's own TCPs, then the references held by the node's states whose PhysicalObject
            // is this machine.
            foreach (IKinematicNode node in this.KinematicMachine.KinematicNodes)
            {
                foreach (IGeometricTcp tcp in node.ToolsTcp)
                {
                    // Only customers of type ITcpReference are requested, and the null check
                    // guards the cast as well.
                    foreach (IDomainObject customer in tcp.GetCustomers(typeof(ITcpReference)))
                    {
                        ITcpReference tcpRef = customer as ITcpReference;
                        if (tcpRef != null)
                        {
                            // setting this to null does not remove it from its customers
                            tcpRef.Tcp = null;
                            
                            // this triggers the removal from the customers since now it is orphaned/has no value set
                            tcpRef.GeometricState.TcpReferences.Remove(tcpRef);
                        }
                    }
                }

                // References are collected first and removed afterwards, since removing from
                // TcpReferences inside the loop over it would change the collection being
                // enumerated.
                List<ITcpReference> toRemove = new List<ITcpReference>();
                foreach (IGeometricState geometricState in node.GeometricStates)
                {
                    foreach (ITcpReference tcpStateReference in geometricState.TcpReferences)
                    {
                        // References whose Tcp is already null are skipped.
                        if ((tcpStateReference.Tcp != null) && (tcpStateReference.PhysicalObject == this.KinematicMachine))
                        {
                            // setting this to null does not remove it from its customers
                            tcpStateReference.Tcp = null;
                            
                            toRemove.Add(tcpStateReference);
                        }
                    }
                }

                foreach (var tr in toRemove)
                {
                    // this triggers the removal from the customers since now it is orphaned/has no value set
                    tr.GeometricState.TcpReferences.Remove(tr);
                }
            }
        }
    }
}
