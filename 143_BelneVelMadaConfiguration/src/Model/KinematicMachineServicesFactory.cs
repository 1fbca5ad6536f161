/*
 * Chooses which machine services implementation wraps a given machine, based on the environment
 * the caller runs in. The environment context and parameters factory passed to the constructor are
 * handed on to every services object it creates.
 */
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.Atoms.KinematicMachine;
using System;

namespace BelneVel.MadaConfiguration.Model
{
    public class KinematicMachineServicesFactory : IKinematicMachineServicesFactory
    {
        private readonly IEnvironmentContext environmentContext;
        private readonly IParametersFactory parametersFactory;

        public KinematicMachineServicesFactory(IEnvironmentContext environmentContext, IParametersFactory parametersFactory)
        {
            this.environmentContext = environmentContext;
            this.parametersFactory = parametersFactory;
        }

        public IKinematicMachineServices GetKinematicMachineServices(IMadaServices madaServices, IKinematicMachine machine, EnvironmentInfo environmentInfo)
        {
            IKinematicMachineServices kinematicMachineServices = null;
            // The five listed environments share one branch. Each call builds a fresh
            // KinematicRelationsResolver from the same madaServices and machine, then passes it to
            // KinematicMachineServices.
            switch (environmentInfo)
            {
                case EnvironmentInfo.WorkVisual:
                case EnvironmentInfo.CatalogEditor:
                case EnvironmentInfo.WoVBackToModel:
                case EnvironmentInfo.InitialProjectSetup:
                case EnvironmentInfo.KrcBackToModel:
                    var kinematicRelationsResolver = new KinematicRelationsResolver(madaServices, machine);
                    kinematicMachineServices = new KinematicMachineServices(machine, madaServices, parametersFactory, environmentContext, kinematicRelationsResolver);
                    break;
            }

            if (environmentInfo == EnvironmentInfo.MadaTree)
            {
                // MadaTree gets MadaTreeMachineServices, which takes neither madaServices nor a
                // resolver.
                kinematicMachineServices = new MadaTreeMachineServices(machine, parametersFactory, environmentContext);
            }

            // Any environment value not handled above leaves the variable null and ends in
            // NotSupportedException.
            if (kinematicMachineServices == null)
            {
                throw new NotSupportedException("Only MadaTree and WorkVisual supported");
            }

            return kinematicMachineServices;
        }
    }
}
