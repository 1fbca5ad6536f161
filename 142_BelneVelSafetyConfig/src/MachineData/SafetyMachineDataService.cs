/*
 * Wraps an IMadaServicesFactory to answer questions about a controller's kinematics. Each method
 * asks the factory for that controller's services, and GetMainKinematic takes the first robot
 * those services report.
 */
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration.Interfaces;
using System;
using System.Linq;

namespace BelneVel.SafetyConfig.MachineData
{
    public class SafetyMachineDataService : ISafetyMachineDataService, IDisposable
    {
        #region Constructor

        public SafetyMachineDataService(IMadaServicesFactory madaServicesFactory)
        {
            if (madaServicesFactory == null)
            {
                throw new ArgumentNullException("madaServicesFactory");
            }

            MadaServicesFactory = madaServicesFactory;
        }

        #endregion Constructor

        public IMadaServicesFactory MadaServicesFactory { get; }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #region Public Methods

        public IMadaServices GetMadaServices(IDeviceController controller)
        {
            return MadaServicesFactory.GetMadaServices(controller);
        }

        /// <inheritdoc />
        public IKinematicMachine GetMainKinematic(IDeviceController controller)
        {
            return MadaServicesFactory.GetMadaServices(controller).GetRobotsFromDeviceController(controller).FirstOrDefault();
        }

        /// <summary>
        /// Returns false when the controller has no robot, because GetMainKinematic then yields
        /// null. The factory is asked for services twice: once here and once inside
        /// GetMainKinematic.
        /// </summary>
        public bool HasLandaliaRobot(IDeviceController deviceController)
        {
            var madaServices = MadaServicesFactory.GetMadaServices(deviceController);
            var kinematicMachine = GetMainKinematic(deviceController);
            if (kinematicMachine == null)
            {
                return false;
            }

            return madaServices.GetKinematicMachineServices(kinematicMachine).IsLandaliaRobot();
        }

        #endregion Public Methods

        /// <summary>
        /// Has nothing to release; a derived class can override it to free its own resources, and
        /// Dispose calls it with disposing set to true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
