/*
 * Builds a coupling importer per kinematic machine, wiring an AxisCouplingCreator and an
 * AxisCouplingsImporter to the same transaction service and to the machine's kinematic services
 * from the mada services. The transaction service and access rights manager are resolved from the
 * service provider only when first needed, then cached on the factory.
 */
using System;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Model;

namespace BelneVel.MadaConfiguration.Atomizers
{
    using BelneVel.CoreUtil;

    public class CouplingsImporterFactory : IAxisCouplingImporterFactory
    {
        private readonly IObjectStoreConnector objectStoreConnector;

        private readonly IMadaServices madaServices;

        private readonly IServiceProvider serviceProvider;

        private ITransactionService transactionService;
        private IAccessRightsManager accessRightsManager;

        public CouplingsImporterFactory(
            IServiceProvider serviceProvider,
            IObjectStoreConnector objectStoreConnector,
            IMadaServices madaServices)
        {
            this.serviceProvider = serviceProvider;
            this.objectStoreConnector = objectStoreConnector;
            this.madaServices = madaServices;
        }

        private ITransactionService TransactionService
        {
            // A null result is not kept, because ?? sees null again on the next read and queries
            // the provider once more.
            get { return this.transactionService ?? (this.transactionService = this.serviceProvider.GetServiceSafe<ITransactionService>()); }
        }

        private IAccessRightsManager AccessRightsManager
        {
            get { return this.accessRightsManager ?? (this.accessRightsManager = this.serviceProvider.GetService<IAccessRightsManager>()); }
        }

        public ICouplingsImporter GetImporter(IKinematicMachine machine)
        {
            // Each call creates fresh creator and importer objects; only the two lazily resolved
            // services are shared between importers from the same factory.
            var kinematicMachineServices = this.madaServices.GetKinematicMachineServices(machine);
            return new AxisCouplingsImporter(
                new AxisCouplingCreator(this.TransactionService, kinematicMachineServices, this.objectStoreConnector, this.AccessRightsManager),
                this.TransactionService,
                machine,
                kinematicMachineServices);
        }
    }
}
