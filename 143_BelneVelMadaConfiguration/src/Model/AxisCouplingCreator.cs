/*
 * Creates axis-coupling connections between two kinematic nodes of a machine and turns such
 * connections back into AxisCoupling values. CreateCoupling opens a transaction, looks up both
 * axis indices as nodes through the machine services, and builds a connection named after the two
 * nodes. It then copies the coupling fraction onto the connection, sets tool access rights and
 * adds it to the machine's connections before committing. GetAxisCouplingFromConnection reverses
 * this, turning the connection's Source and Sink into indices and its numerator and denominator
 * into a Fra.
 */
using System;
using System.Collections.Generic;
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.MadaConfiguration.Connections;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.KrcTypes;

namespace BelneVel.MadaConfiguration.Model
{
    public class AxisCouplingCreator : IAxisCouplingCreator, IConnectionCreator<IAxisCouplingConnection>
    {
        /// <summary>
        /// Name passed to the transaction service by CreateCoupling.
        /// </summary>
        private const string TransactionString = "CreateAxisCoupling";

        /// <summary>
        /// Supplies the node lookup by axis index and the machine whose Connections list receives
        /// each new coupling.
        /// </summary>
        private readonly IKinematicMachineServices machineServices;
        private readonly IObjectStoreConnector objectStoreConnector;
        private readonly ITransactionService transactionService;
        private readonly IAccessRightsManager accessRightsManager;

        /// <summary>
        /// Constructor
        /// </summary>
        public AxisCouplingCreator(ITransactionService transactionService,
            IKinematicMachineServices machineServices, IObjectStoreConnector objectStoreConnector,
            IAccessRightsManager accessRightsManager)
        {
            this.transactionService = transactionService;
            this.machineServices = machineServices;
            this.objectStoreConnector = objectStoreConnector;
            this.accessRightsManager = accessRightsManager;
        }

        /// <summary>
        /// Only creates and fills the connection in the object store; it is not added to any
        /// machine here. For example, nodes whose SimpleName is "A1" and "E1" give "A1ToE1", and a
        /// null node appears as "&lt;Null&gt;". ConnectionId stays null when no id is given.
        /// </summary>
        public IAxisCouplingConnection CreateConnection(INamedDomainObject source, INamedDomainObject sink,
            string id = null)
        {

            var name = $@"{(source == null ? "<Null>" : source.SimpleName())}To{(sink == null ? "<Null>" : sink.SimpleName())}";
            var newConnection = objectStoreConnector.Create<IAxisCouplingConnection>(name);
            newConnection.Source = source;
            newConnection.Sink = sink;
            newConnection.ConnectionId = id;

            return newConnection;
        }

        /// <summary>
        /// The fraction's numerator and denominator are stored as two separate properties. Access
        /// rights are set before the connection is added to the machine's Connections.
        /// </summary>
        private void CreateCouplingConnection(
            IKinematicNode source,
            IKinematicNode sink,
            Fra couplingFactor,
            IList<AccessRightEntry> accessRightEntries)
        {
            IAxisCouplingConnection connection = CreateConnection(source, sink);
            connection.Numerator = couplingFactor.N;
            connection.Denominator = couplingFactor.D;
            accessRightsManager.SetAccessRightsForTools(connection, accessRightEntries);

            objectStoreConnector.Add(machineServices.KinematicMachine.Connections, connection);
        }

        public void CreateCoupling(IKinematicNode node1, IKinematicNode node2, Fra couplingFactor)
        {
            throw new NotImplementedException();
        }

        public void CreateCoupling(AxisCoupling axisCoupling, IList<AccessRightEntry> accessRightEntries)
        {

            // Commit is reached only after both node lookups and the connection creation have
            // finished without throwing.
            using (ILandaliaTransaction transaction = transactionService.GetTransaction(TransactionString, true))
            {
                // AxisIndex1 becomes the connection's Source and AxisIndex2 its Sink, which
                // GetAxisCouplingFromConnection relies on to map them back.
                IKinematicNode source = machineServices.GetKinematicNode(axisCoupling.AxisIndex1);
                IKinematicNode sink = machineServices.GetKinematicNode(axisCoupling.AxisIndex2);
                CreateCouplingConnection(source, sink, axisCoupling.CouplingFactor, accessRightEntries);

                transaction.Commit();
            }
        }

        /// <summary>
        /// AxisIndex1 is read from the connection's Source and AxisIndex2 from its Sink, matching
        /// how CreateCoupling stored them. baseIndex, default 1, is passed through to GetIndex.
        /// </summary>
        public AxisCoupling GetAxisCouplingFromConnection(IDeviceController controller, [NotNull] IAxisCouplingConnection couplingConnection, int baseIndex = 1)
        {
            if (couplingConnection == null)
            {
                throw new ArgumentNullException(nameof(couplingConnection));
            }

            IKinematicNode sink = couplingConnection.Source as IKinematicNode;
            IKinematicNode source = couplingConnection.Sink as IKinematicNode;
            // The flag comes from the machine of the connection's Sink node: true when that
            // machine is not a robot. It is used for both indices.
            bool isMasterCoupling = !source.KinematicMachine.IsRobot;
            return new AxisCoupling
            {
                AxisIndex1 = sink.GetIndex(IndexScope.All, baseIndex, isMasterCoupling),
                AxisIndex2 = source.GetIndex(IndexScope.All, baseIndex, isMasterCoupling),
                CouplingFactor = new Fra
                {
                    D = couplingConnection.Denominator,
                    N = couplingConnection.Numerator,
                }
            };
        }
    }
}
