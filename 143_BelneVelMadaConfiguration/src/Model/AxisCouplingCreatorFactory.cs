/*
 * Builds an AxisCouplingCreator for a given kinematic machine. It passes on the shared
 * transaction, object-store and access-rights services and gets the machine-specific services
 * through the MADA services, so each creator works on the machine it was requested for.
 */
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.Model
{
    public class AxisCouplingCreatorFactory : IAxisCouplingCreatorFactory
    {
        private readonly IMadaServices madaServices;
        private readonly IObjectStoreConnector objectStoreConnector;
        private readonly ITransactionService transactionService;
        private readonly IAccessRightsManager accessRightsManager;

        public AxisCouplingCreatorFactory(IMadaServices madaServices, ITransactionService transactionService,
            IObjectStoreConnector objectStoreConnector, IAccessRightsManager accessRightsManager)
        {
            this.madaServices = madaServices;
            this.transactionService = transactionService;
            this.objectStoreConnector = objectStoreConnector;
            this.accessRightsManager = accessRightsManager;
        }

        public IAxisCouplingCreator GetCouplingCreator(IKinematicMachine machine)
        {
            // A new creator is built on every call and nothing is cached.
            return new AxisCouplingCreator(transactionService, madaServices.GetKinematicMachineServices(machine), objectStoreConnector, accessRightsManager);
        }
    }
}
