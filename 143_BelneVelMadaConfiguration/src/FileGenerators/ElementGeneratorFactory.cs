/*
 * Picks an element generator for a physical object by asking the kinematic machine services how
 * the machine is classified. Robots get a RobotGenerator built from all four injected dependencies
 * plus the machine. Rob-root or base kinematics get an ExtKinGenerator, which needs only the mada
 * services and the machine.
 */
using System;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration.FileGenerators.MachineDat;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.FileGenerators
{
    public class ElementGeneratorFactory : IElementGeneratorFactory
    {
        private readonly IMadaServices madaServices;
        private readonly IParametersFactory parametersFactory;
        private readonly IEnvironmentContext environmentContext;
        private readonly IPropertyAccess propertyAccess;

        public ElementGeneratorFactory(IMadaServices madaServices, IParametersFactory parametersFactory, IEnvironmentContext environmentContext, IPropertyAccess propertyAccess)
        {
            this.madaServices = madaServices;
            this.parametersFactory = parametersFactory;
            this.environmentContext = environmentContext;
            this.propertyAccess = propertyAccess;
        }

        /// <summary>
        /// Returns null for a kinematic machine that is neither a robot nor a rob-root or base
        /// kinematic. Because of the as cast, it also returns null when the created generator does
        /// not implement IElementGenerator&lt;T&gt; for the requested T.
        /// </summary>
        public IElementGenerator<T> GetGenerator<T>(T element)
            where T : BelneVel.Atoms.PhysicalObject.IPhysicalObject
        {
            var kinematicMachine = element as IKinematicMachine;
            if (kinematicMachine != null)
            {
                var kinematicMachineServices = madaServices.GetKinematicMachineServices(kinematicMachine);
                if (kinematicMachineServices.IsRobot())
                {
                    return new RobotGenerator(madaServices, parametersFactory, environmentContext, propertyAccess, kinematicMachine) as IElementGenerator<T>;
                }
                if (kinematicMachineServices.IsRobRootKinematic() || kinematicMachineServices.IsBaseKinematic)
                {
                    return new ExtKinGenerator(madaServices, kinematicMachine) as IElementGenerator<T>;
                }
                return null;
            }
            // Any element that is not an IKinematicMachine throws here instead of returning null.
            throw new NotSupportedException("Only IKinematicMachines supported at the moment");
        }
    }
}
