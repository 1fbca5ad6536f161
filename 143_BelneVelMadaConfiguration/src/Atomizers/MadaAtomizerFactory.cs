/*
 * Picks and prepares the atomizer for a domain object. GetAtomizer tests the object against
 * kinematic machine, kinematic node, drive, motor, servo and sensor in that order and hands it to
 * the matching builder. Every builder except the drive one creates its atomizer once, keeps it in
 * a field and on later calls only retargets it to the new object. A returned atomizer is therefore
 * shared, and its target changes with the next request of the same kind. The services, transaction
 * service and model provider are resolved from the service provider on first use and then kept,
 * and each atomizer gets the factory's store connector and an access rights manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.ObjectStore.Model;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Contracts;
using BelneVel.MadaConfiguration.Exceptions;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Model;
using BelneVel.MadaConfiguration.Parameters;

namespace BelneVel.MadaConfiguration.Atomizers
{
    public class MadaAtomizerFactory : IMadaAtomizerFactory
    {
        /// <summary>
        /// Passed only to drive atomizers.
        /// </summary>
        private readonly ICatalog driveCatalog;
        /// <summary>
        /// Null when the shorter constructor is used; handed unchanged to drive and kinematic node
        /// atomizers.
        /// </summary>
        private readonly IProvideDriveDefaultValues driveDefaultValueProvider;
        private readonly IEnvironmentContext environmentContext;
        private readonly IMadaFileLoader loader;
        private readonly IParametersFactory parametersFactory;
        private readonly IServiceProvider serviceProvider;

        /// <summary>
        /// Stays null until DatModelProvider is first read, then holds the one provider shared by
        /// the machine and node atomizers.
        /// </summary>
        private FileDatModelProvider fileModelProvider;

        /// <summary>
        /// Cached atomizers, one per kind except drives; each is built on its first request and
        /// reused afterwards.
        /// </summary>
        private KinematicMachineAtomizer kinematicMachineAtomizer;

        private KinematicNodeAtomizer kinematicNodeAtomizer;

        private IMadaServices madaServices;

        /// <summary>
        /// Filled only through the MadaServicesFactory property, so it stays null until that
        /// property or MadaServices has been read.
        /// </summary>
        private IMadaServicesFactory madaServicesFactory;

        private MotorAtomizer motorAtomizer;

        private SensorAtomizer sensorAtomizer;

        private ServoAtomizer servoAtomizer;

        private ITransactionService transactionService;

        /// <summary>
        /// Only stores the dependencies; nothing is resolved from the service provider at this
        /// point.
        /// </summary>
        public MadaAtomizerFactory(IEnvironmentContext environmentContext, IMadaFileLoader loader,
            IParametersFactory parametersFactory, IObjectStoreConnector storeConnector, ICatalog driveCatalog,
            IServiceProvider serviceProvider, IProvideDriveDefaultValues driveDefaultValueProvider)
        {
            this.environmentContext = environmentContext;
            this.loader = loader;
            this.parametersFactory = parametersFactory;
            this.driveCatalog = driveCatalog;
            this.serviceProvider = serviceProvider;
            this.driveDefaultValueProvider = driveDefaultValueProvider;
            // Kept in a property so that every atomizer created later receives this same
            // connector.
            ObjectStoreConnector = storeConnector;
        }

        /// <summary>
        /// Creates the factory without drive default values (the drive atomizers then keep the loaded values).
        /// </summary>
        public MadaAtomizerFactory(IEnvironmentContext environmentContext, IMadaFileLoader loader,
            IParametersFactory parametersFactory, IObjectStoreConnector storeConnector, ICatalog driveCatalog,
            IServiceProvider serviceProvider)
            : this(environmentContext, loader, parametersFactory, storeConnector, driveCatalog, serviceProvider, null)
        {
        }

        /// <summary>
        /// The order of the checks decides the result when an object implements more than one of
        /// these interfaces: the first match wins, so an object that is both a drive and a motor
        /// would get a DriveAtomizer.
        /// </summary>
        public IMadaAtomizer GetAtomizer(INamedDomainObject domainObject)
        {
            if (domainObject is IKinematicMachine kinematicMachine)
            {
                return GetMachineAtomizer(kinematicMachine);
            }

            if (domainObject is IKinematicNode kinematicNode)
            {
                return GetNodeAtomizer(kinematicNode);
            }

            if (domainObject is IDrive drive)
            {
                return GetDriveAtomizer(drive);
            }

            if (domainObject is IMotor motor)
            {
                return GetMotorAtomizer(motor);
            }

            if (domainObject is IServo servo)
            {
                return GetServoAtomizer(servo);
            }

            if (domainObject is ISensor sensor)
            {
                return GetSensorAtomizer(sensor);
            }

            // Reached for any object that is none of the six kinds; the helper builds the
            // exception from the object.
            throw ExceptionHelper.GetNoAtomizerFoundException(domainObject);
        }


        public IObjectStoreConnector ObjectStoreConnector { get; private set; }

        /// <summary>
        /// Created on first read with the loader and MadaServices, so the first access also
        /// resolves MadaServices and its factory.
        /// </summary>
        private FileDatModelProvider DatModelProvider => fileModelProvider ??
                                                         (fileModelProvider =
                                                             new FileDatModelProvider(loader, MadaServices));

        /// <summary>
        /// Resolved once for the environment context given at construction; later reads return the
        /// same instance even if that context changes.
        /// </summary>
        private IMadaServices MadaServices => madaServices ?? (madaServices =
                                                  MadaServicesFactory.GetMadaServices(environmentContext));

        private IMadaServicesFactory MadaServicesFactory => madaServicesFactory ?? (madaServicesFactory =
                                                                serviceProvider.GetServiceSafe<
                                                                    IMadaServicesFactory>());

        /// <summary>
        /// Looked up on first read; only the kinematic machine atomizer receives it.
        /// </summary>
        private ITransactionService TransactionService => transactionService ?? (transactionService =
                                                              serviceProvider.GetServiceSafe<ITransactionService>());

        /// <summary>
        /// Builds the machine's option sources: one OptionDescriptionParameterSource per controller
        /// option, in option order.
        /// </summary>
        private static IPropertyAccess CreatePropertyAccess(IKinematicMachine machine)
        {
            // A machine without a controller yields an empty list rather than null, so
            // PropertyAccess always gets a list.
            var list = machine.Controller != null
                ? machine.Controller.Options.Select(o => new OptionDescriptionParameterSource(o)).Cast<IParameterSource>()
                    .ToList()
                : new List<IParameterSource>();

            return new PropertyAccess(list);
        }

        /// <summary>
        /// Unlike the other kinds, a new drive atomizer is created on every call, so two drives
        /// never share one instance.
        /// </summary>
        private IMadaAtomizer GetDriveAtomizer(IDrive drive)
        {
            return new DriveAtomizer(environmentContext, this, loader, parametersFactory, driveCatalog,
                       driveDefaultValueProvider)
                {
                    ObjectStoreConnector = ObjectStoreConnector,
                    AccessRightsManager = serviceProvider.GetService<IAccessRightsManager>(),
                    Drive = drive
                };
        }

        /// <summary>
        /// The property access is rebuilt from the machine passed on every call, together with the
        /// machine itself.
        /// </summary>
        private IMadaAtomizer GetMachineAtomizer(IKinematicMachine machine)
        {
            if (kinematicMachineAtomizer == null)
            {
                // The importer factory and structure creator are built only once, together with
                // the cached atomizer, and so keep the store connector and services that were
                // current at that time.
                var importerFactory = new CouplingsImporterFactory(serviceProvider, ObjectStoreConnector, MadaServices);
                var kinematicStructureCreator =
                    new KinematicStructureCreator(MadaServices, ObjectStoreConnector, serviceProvider);

                kinematicMachineAtomizer = new KinematicMachineAtomizer(environmentContext, this, loader,
                    parametersFactory, DatModelProvider, importerFactory, kinematicStructureCreator)
                {
                    ObjectStoreConnector = ObjectStoreConnector,
                    AccessRightsManager = serviceProvider.GetService<IAccessRightsManager>(),
                    TransactionService = TransactionService,
                    MadaServices = MadaServices
                };
            }

            // The cached instance is shared, so both values must be reassigned on each call or the
            // atomizer would keep working on the machine from the previous request.
            kinematicMachineAtomizer.PropertyAccess = CreatePropertyAccess(machine);
            kinematicMachineAtomizer.Machine = machine;

            return kinematicMachineAtomizer;
        }

        private IMadaAtomizer GetMotorAtomizer(IMotor motor)
        {
            if (motorAtomizer == null)
            {
                motorAtomizer = new MotorAtomizer(environmentContext, this, loader, parametersFactory)
                {
                    ObjectStoreConnector = ObjectStoreConnector,
                    AccessRightsManager = serviceProvider.GetService<IAccessRightsManager>()
                };
            }

            // Retargets the shared motor atomizer; a caller still holding the previous result now
            // works on this motor.
            motorAtomizer.Motor = motor;

            return motorAtomizer;
        }

        private IMadaAtomizer GetNodeAtomizer(IKinematicNode kinematicNode)
        {
            if (kinematicNodeAtomizer == null)
            {
                // Reading DatModelProvider here also resolves MadaServices on the first node
                // request.
                kinematicNodeAtomizer = new KinematicNodeAtomizer(environmentContext, this, loader, parametersFactory,
                    DatModelProvider, driveDefaultValueProvider, madaServicesFactory)
                {
                    ObjectStoreConnector = ObjectStoreConnector,
                    AccessRightsManager = serviceProvider.GetService<IAccessRightsManager>()
                };
            }

            // Retargets the shared node atomizer to this node.
            kinematicNodeAtomizer.KinematicNode = kinematicNode;

            return kinematicNodeAtomizer;
        }

        private IMadaAtomizer GetSensorAtomizer(ISensor sensor)
        {
            if (sensorAtomizer == null)
            {
                sensorAtomizer = new SensorAtomizer(environmentContext, this, loader, parametersFactory)
                {
                    ObjectStoreConnector = ObjectStoreConnector,
                    AccessRightsManager = serviceProvider.GetService<IAccessRightsManager>()
                };
            }

            // Retargets the shared sensor atomizer to this sensor.
            sensorAtomizer.Sensor = sensor;

            return sensorAtomizer;
        }

        private IMadaAtomizer GetServoAtomizer(IServo servo)
        {
            if (servoAtomizer == null)
            {
                servoAtomizer = new ServoAtomizer(environmentContext, this, loader, parametersFactory)
                {
                    ObjectStoreConnector = ObjectStoreConnector,
                    AccessRightsManager = serviceProvider.GetService<IAccessRightsManager>()
                };
            }

            // Retargets the shared servo atomizer to this servo.
            servoAtomizer.Servo = servo;

            return servoAtomizer;
        }
    }
}
