/*
 * Acts as a robot exchange handler that never blocks an exchange and takes no action while it
 * runs. After a successful exchange, it resolves the controllers of both exchanged components and
 * raises RobotExchanged with their domain object paths. The services it needs are fetched from the
 * Caliburn.Micro IoC container at cleanup time rather than passed to a constructor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Syritia.ObjectStore.DomainObjects;
using Caliburn.Micro;
using LanviTix.AtomsUtils;
using LanviTix.ProgrammingCore.Exchange;
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using TelveVo.Create3D;

namespace LanviTix.SafetyConfiguration.InfrastructureServices
{
    [Export(typeof(IRobotExchangeHandler))]
    [Export(typeof(ISafetyConfigRobotExchangeHandler))]
    internal class SafetyConfigRobotExchangeHandler : ISafetyConfigRobotExchangeHandler, IRobotExchangeHandler
    {
        public event EventHandler<RobotExchangedEventArgs> RobotExchanged;

        public int Priority => -100;

        /// <summary>
        /// Always allows the exchange and gives no reason.
        /// </summary>
        public bool CanExchange(IRobot robotA, IRobot robotB, out string reason)
        {
            reason = null;

            return true;
        }

        public void Initialize(IRobotExchangeInitializationContext initializationContext)
        {
        }

        public void Exchange(IRobotExchangeContext context)
        {
        }

        public void Cleanup(IRobotExchangeCleanupContext cleanupContext)
        {
            // A failed exchange raises no event.
            if (!cleanupContext.Success)
            {
                return;
            }

            IAtomsResolver atomsResolver = IoC.Get<IAtomsResolver>();
            ISyritiaFrameworkDataAccess syritiaFrameworkDataAccess = IoC.Get<ISyritiaFrameworkDataAccess>();

            // Each exchanged component is resolved to its kinematic machine domain object to reach
            // its controller.
            IDeviceController exchangedControllerA = atomsResolver.GetDomainObject<IKinematicMachine>(cleanupContext.ComponentA).Controller;
            IDeviceController exchangedControllerB = atomsResolver.GetDomainObject<IKinematicMachine>(cleanupContext.ComponentB).Controller;

            string pathA = syritiaFrameworkDataAccess.GetDomainObjectPath(exchangedControllerA);
            string pathB = syritiaFrameworkDataAccess.GetDomainObjectPath(exchangedControllerB);

            // The event carries exactly two paths, the path for component A first and then the
            // path for component B.
            RobotExchanged?.Invoke(this, new RobotExchangedEventArgs(new List<string>{pathA, pathB}));
        }
    }
}
