/*
 * Chooses and builds an access-right importer for a domain object by testing its runtime type
 * against machine, kinematic node, drive and motor, in that order. Each importer receives the
 * environment context, parameters factory and rights manager held by this factory. It also
 * receives a properties accessor requested for that specific object, and this factory itself as
 * its importer factory. Any object matching none of the four types is rejected with an exception
 * instead of getting a default importer.
 */
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.AccessRightImporter
{
    public interface IAccessRightImporterFactory
    {
        #region Methods

        IAccessRightImporter GetImporter(INamedDomainObject domainObject);

        #endregion
    }

    public class AccessRightImporterFactory : IAccessRightImporterFactory
    {
        #region Private Fields

        /// <summary>
        /// Set once in the constructor and passed unchanged to every importer this factory builds.
        /// </summary>
        private readonly IAccessRightsManager accessRightsManager;
        private readonly IEnvironmentContext environmentContext;
        private readonly IParametersFactory parametersFactory;
        private readonly IPropertiesAccessorFactory propertyAccessorFactory;

        #endregion

        #region Construction

        public AccessRightImporterFactory(
            IEnvironmentContext environmentContext, IParametersFactory parametersFactory,
            IAccessRightsManager accessRightsManager,
            IPropertiesAccessorFactory propertyAccessorFactory)
        {
            this.environmentContext = environmentContext;
            this.parametersFactory = parametersFactory;
            this.accessRightsManager = accessRightsManager;
            this.propertyAccessorFactory = propertyAccessorFactory;
        }

        #endregion

        public IAccessRightImporter GetImporter(INamedDomainObject domainObject)
        {
            // The type tests run in this order and the first match wins, so an object implementing
            // several of these interfaces gets the machine importer before the node, drive or
            // motor one.
            if (domainObject is IKinematicMachine machine)
            {
                return GetMachineAccessRightImporter(machine);
            }

            if (domainObject is IKinematicNode node)
            {
                return GetKinematicNodeAccessRightImporter(node);
            }

            if (domainObject is IDrive drive)
            {
                return GetDriveAccessRightImporter(drive);
            }

            if (domainObject is IMotor motor)
            {
                return GetMotorAccessRightImporter(motor);
            }

            // A null argument also ends here, because an is-pattern never matches null, so callers
            // get ArgumentOutOfRangeException rather than ArgumentNullException.
            throw new System.ArgumentOutOfRangeException();
        }


        /// <summary>
        /// Asks the accessor factory for an accessor for this drive on each call, and passes this
        /// factory as the importer factory argument; the node, machine and motor helpers below
        /// follow the same pattern.
        /// </summary>
        private IAccessRightImporter GetDriveAccessRightImporter(IDrive drive)
        {
            return new DriveAccessRightImporter(
                drive, environmentContext, parametersFactory, this, accessRightsManager,
                propertyAccessorFactory.GetPropertiesAccessor(drive));
        }

        private IAccessRightImporter GetKinematicNodeAccessRightImporter(IKinematicNode kinematicNode)
        {
            return new KinematicNodeAccessRightImporter(
                kinematicNode, environmentContext, parametersFactory, this, accessRightsManager,
                propertyAccessorFactory.GetPropertiesAccessor(kinematicNode));
        }

        private IAccessRightImporter GetMachineAccessRightImporter(IKinematicMachine machine)
        {
            return new MachineAccessRightImporter(
                machine, environmentContext, parametersFactory, this, accessRightsManager,
                propertyAccessorFactory.GetPropertiesAccessor(machine));
        }

        private IAccessRightImporter GetMotorAccessRightImporter(IMotor motor)
        {
            return new MotorAccessRightImporter(
                motor, environmentContext, parametersFactory, this, accessRightsManager,
                propertyAccessorFactory.GetPropertiesAccessor(motor));
        }
    }
}
