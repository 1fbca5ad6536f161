/*
 * Imports axis couplings from a machine data model into the kinematic machine's coupling
 * connections. It creates connections that are missing and updates the ratio of ones that already
 * exist. ImportCouplings opens one transaction, walks the machine's nodes and hands each
 * KRC-interpolated axis to ImportCouplingsForAxis. That method reads the axis's couplings,
 * resolves their axis indices to nodes, and then either passes creation to the coupling creator or
 * edits the matching connection in place. RemoveAllCouplingConnections deletes every coupling
 * connection of the machine on its own, without opening a transaction.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.Atomizers
{
    public class AxisCouplingsImporter : ICouplingsImporter
    {
        private readonly IAxisCouplingCreator axisCouplingCreator;
        private readonly ITransactionService transactionService;
        private readonly IKinematicMachine machine;
        private readonly IKinematicMachineServices kinematicMachineServices;

        public AxisCouplingsImporter(
            IAxisCouplingCreator axisCouplingCreator,
            ITransactionService transactionService,
            IKinematicMachine machine,
            IKinematicMachineServices kinematicMachineServices
            )
        {
            this.axisCouplingCreator = axisCouplingCreator;
            this.transactionService = transactionService;
            this.machine = machine;
            this.kinematicMachineServices = kinematicMachineServices;
        }

        private void ImportCouplingsForAxis(IKinematicNode kinematicNode, IMachineDatModel machineDatModel, IList<AccessRightEntry> accessRightEntries)
        {
            var machineDatParts = machineDatModel.GetParametersForAxis(kinematicNode);
            foreach (var axisCoupling in machineDatParts.AxisCouplings)
            {
                // The data model counts axes from 1 while GetKinematicNode takes zero-based
                // indices, so AxisIndex1 = 3 becomes 2 here; this adjusted object is also what the
                // creator receives.
                var fixAxisCoupling = new MadaConfiguration.KrcTypes.AxisCoupling
                {
                    AxisIndex1 = axisCoupling.AxisIndex1 - 1,
                    AxisIndex2 = axisCoupling.AxisIndex2 - 1,
                    CouplingFactor = axisCoupling.CouplingFactor
                };
                IKinematicNode sourceNode = this.kinematicMachineServices.GetKinematicNode(fixAxisCoupling.AxisIndex1);
                IKinematicNode sinkNode = this.kinematicMachineServices.GetKinematicNode(fixAxisCoupling.AxisIndex2);

                // A connection matches only by its ordered source and sink, so a coupling from
                // axis 2 to axis 1 does not match an existing connection from axis 1 to axis 2.
                var axisCouplingConnection = this.kinematicMachineServices.KinematicMachine.Connections.OfType<IAxisCouplingConnection>().FirstOrDefault(c => Equals(c.Source, sourceNode) && Equals(c.Sink, sinkNode));
                if (axisCouplingConnection == null)
                {

                    this.axisCouplingCreator.CreateCoupling(fixAxisCoupling, accessRightEntries);
                }
                else
                {
                    // When numerator and denominator already equal the imported factor, the
                    // connection is left untouched, so re-importing unchanged data writes nothing.
                    if (axisCouplingConnection.Denominator == fixAxisCoupling.CouplingFactor.D
                        && axisCouplingConnection.Numerator == fixAxisCoupling.CouplingFactor.N)
                    {
                        continue;
                    }

                    // The existing connection keeps its identity and only its ratio is
                    // overwritten.
                    axisCouplingConnection.Denominator = fixAxisCoupling.CouplingFactor.D;
                    axisCouplingConnection.Numerator = fixAxisCoupling.CouplingFactor.N;
                }

            }
        }

        public void RemoveAllCouplingConnections()
        {
            // A negative index from GetKrcMachineIndex ends the call without removing anything.
            if (this.kinematicMachineServices.GetKrcMachineIndex(0, false) < 0)
            {
                return;
            }
            foreach (var c in this.machine.Connections.Where(c => c is IAxisCouplingConnection))
            {
                c.Remove();
            }
        }

        public void ImportCouplings(IMachineDatModel machineDatModel, IList<AccessRightEntry> accessRightEntries)
        {
            // All creations and updates for every axis run in this one transaction; Commit is
            // reached only when no axis import throws.
            using (var createCoursesTransaction =
                this.transactionService.GetTransaction(string.Format("Create AxisCouplings for Machine {0}", this.machine.DisplayName), true))
            {
                foreach (var kinematicNode in this.machine.KinematicNodes)
                {
                    // Nodes that are not KRC-interpolated axes are skipped, so their couplings are
                    // neither created nor updated.
                    if (kinematicNode.IsKrcInterpolatedAxis())
                    {
                        this.ImportCouplingsForAxis(kinematicNode, machineDatModel, accessRightEntries);
                    }
                }

                createCoursesTransaction.Commit();
            }
        }

    }
}
