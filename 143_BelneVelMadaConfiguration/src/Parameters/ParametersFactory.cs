/*
 * Builds the parameter object for a domain object by pairing its runtime kind with the requested
 * interface type T. GetParameters first picks one branch by testing the domain object against a
 * fixed sequence of interfaces, then compares T for exact equality with the parameter interfaces
 * that branch supports. A match creates a fresh parameters object over a properties accessor
 * obtained from the accessor factory, sharing the factory's access rights manager and the caller's
 * environment context. Anything else ends in the exception from ExceptionHelper. No results are
 * cached, so each call yields a new object.
 */
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration.Exceptions;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.MadaConfiguration.Parameters;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.Contracts;
using BelneVel.AtomsServices.Interfaces;


namespace BelneVel.MadaConfiguration.Parameters
{
    /// <summary>
    /// this class gets used to create 
    /// parameter object for all result types
    /// </summary>
    public class ParametersFactory : IParametersFactory
    {
        /// <summary>
        /// Both dependencies are handed unchanged to every parameters object created.
        /// </summary>
        private readonly IPropertiesAccessorFactory propertiesAccessorFactory;
        private readonly IAccessRightsManager accessRightsManager;

        public ParametersFactory(IPropertiesAccessorFactory propertiesAccessorFactory,
                                 IAccessRightsManager accessRightsManager)
        {
            this.propertiesAccessorFactory = propertiesAccessorFactory;
            this.accessRightsManager = accessRightsManager;
        }

        /// <summary>
        /// Only the first interface the domain object matches is tried, because the branches are
        /// else-if: an object that is both an IKinematicMachine and an IDrive, for example, is only
        /// offered the kinematic machine parameter types. A null domain object matches no branch
        /// and goes straight to the throw.
        /// </summary>
        public T GetParameters<T>(INamedDomainObject domainObject, IEnvironmentContext environmentContext) where T : class, IParameters
        {
            if (domainObject is IDeviceController)
            {
                // The check is exact type equality, so asking for a concrete class or for an
                // interface derived from IControllerParameters does not match and falls through to
                // the exception.
                if (typeof(T) == typeof(IControllerParameters))
                {
                    // The accessor is requested only once a branch matches, so no accessor is
                    // fetched for an unsupported request.
                    return new ControllerParameters(this.propertiesAccessorFactory.GetPropertiesAccessor(domainObject), this.accessRightsManager, environmentContext) as T;
                }
                if (typeof(T) == typeof(IControllerParametersKrc))
                {
                    return new ControllerParametersKrc(this.propertiesAccessorFactory.GetPropertiesAccessor(domainObject), this.accessRightsManager, environmentContext) as T;
                }
            }
            else if (domainObject is IKinematicMachine)
            {
                // A kinematic machine supports four parameter types, including the linear unit
                // configuration proposal, which is created from the LinearUnit namespace.
                if (typeof(T) == typeof(IKinematicMachineParameters))
                {
                    return new KinematicMachineParameters(this.propertiesAccessorFactory.GetPropertiesAccessor(domainObject), this.accessRightsManager, environmentContext) as T;
                }
                if (typeof(T) == typeof(IKinematicMachineParametersKrc))
                {
                    return new KinematicMachineParametersKrc(this.propertiesAccessorFactory.GetPropertiesAccessor(domainObject), this.accessRightsManager, environmentContext) as T;
                }
                if (typeof(T) == typeof(ILinearUnitConfigurationProposal))
                {
                    return new LinearUnit.LinearUnitConfigurationProposal(this.propertiesAccessorFactory.GetPropertiesAccessor(domainObject), this.accessRightsManager, environmentContext) as T;
                }
                if (typeof(T) == typeof(IExternalKinematicMachineParameters))
                {
                    return new ExternalKinematicMachineParameters(this.propertiesAccessorFactory.GetPropertiesAccessor(domainObject), this.accessRightsManager, environmentContext) as T;
                }
            }
            else if (domainObject is IKinematicNode)
            {
                if (typeof(T) == typeof(IKinematicNodeParameters))
                {
                    // Both kinematic node variants also receive the domain object itself, cast to
                    // IKinematicNode; the cast cannot fail here since the branch test already
                    // matched.
                    return new KinematicNodeParameters(domainObject as IKinematicNode, this.propertiesAccessorFactory.GetPropertiesAccessor(domainObject), this.accessRightsManager, environmentContext) as T;
                }
                if (typeof(T) == typeof(IKinematicNodeParametersKrc))
                {
                    return new KinematicNodeParametersKrc(domainObject as IKinematicNode, this.propertiesAccessorFactory.GetPropertiesAccessor(domainObject), this.accessRightsManager, environmentContext) as T;
                }
            }
            else if (domainObject is IKinematicNodeGroup)
            {
                if (typeof(T) == typeof(IKinematicNodeGroupParameters))
                {
                    return new KinematicNodeGroupParameters(this.propertiesAccessorFactory.GetPropertiesAccessor(domainObject), this.accessRightsManager, environmentContext) as T;
                }
                if (typeof(T) == typeof(IKinematicNodeGroupParametersKrc))
                {
                    return new KinematicNodeGroupParametersKrc(this.propertiesAccessorFactory.GetPropertiesAccessor(domainObject), this.accessRightsManager, environmentContext) as T;
                }
            }
            else if (domainObject is IDrive)
            {
                if (typeof(T) == typeof(IDriveParameters))
                {
                    return new DriveParameters(this.propertiesAccessorFactory.GetPropertiesAccessor(domainObject), this.accessRightsManager, environmentContext) as T;
                }
                if (typeof(T) == typeof(IDriveParametersKrc))
                {
                    return new DriveParametersKrc(this.propertiesAccessorFactory.GetPropertiesAccessor(domainObject), this.accessRightsManager, environmentContext) as T;
                }
            }
            else if (domainObject is IServo)
            {
                if (typeof(T) == typeof(IServoParameters))
                {
                    return new ServoParameters(this.propertiesAccessorFactory.GetPropertiesAccessor(domainObject), this.accessRightsManager, environmentContext) as T;
                }
            }
            else if (domainObject is ISensor)
            {

                // ISensorParameters is served for sensors here and again for controller components
                // below, so either kind yields a SensorParameters object.
                if (typeof(T) == typeof(ISensorParameters) )
                {
                    return new SensorParameters(this.propertiesAccessorFactory.GetPropertiesAccessor(domainObject), this.accessRightsManager, environmentContext) as T;
                }
            }
            else if (domainObject is IMotor)
            {
                if (typeof(T) == typeof(IMotorParameters))
                {
                    return new MotorParameters(this.propertiesAccessorFactory.GetPropertiesAccessor(domainObject), this.accessRightsManager, environmentContext) as T;
                }
            }
            else if (domainObject is IControllerComponent)
            {
                // Controller components support three parameter types; the order of these checks
                // does not matter, since T can equal only one of them.
                if (typeof(T) == typeof(IControllerComponentParameters))
                {
                    return new ControllerComponentParameters(propertiesAccessorFactory.GetPropertiesAccessor(domainObject), accessRightsManager, environmentContext) as T;
                }
                if (typeof(T) == typeof(IBallastResistorPackParameters))
                {
                    return new BallastResistorPackParameters(propertiesAccessorFactory.GetPropertiesAccessor(domainObject), accessRightsManager, environmentContext) as T;
                }
                if (typeof(T) == typeof(ISensorParameters))
                {
                    return new SensorParameters(propertiesAccessorFactory.GetPropertiesAccessor(domainObject), accessRightsManager, environmentContext) as T;
                }
            }
            else if (domainObject is IInterfaceConnection)
            {
                // Interface connections support only the waggon driver connection parameters.
                if (typeof(T) == typeof(IWaggonDriverConnectionParameters))
                {
                    return new WaggonDriverConnectionParameters(propertiesAccessorFactory.GetPropertiesAccessor(domainObject), accessRightsManager, environmentContext) as T;
                }
            }
            // Reached for any unsupported pairing, including a supported T requested for the wrong
            // kind of domain object; the exception is built from both the object and the requested
            // type.
            throw ExceptionHelper.GetUnknownParametersTypeException(domainObject, typeof(T));
        }
    }
}
