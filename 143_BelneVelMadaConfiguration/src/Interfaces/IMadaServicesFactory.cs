/*
 * Declares the entry point that hands out per-controller services: the service set, environment
 * context, connection manager, axis coupling creator factory and linear unit configuration
 * provider, plus cell services. It extends IParametersFactory, so the same object also builds
 * parameter views. GetAutoConfigurationProvider needs an IMadaServices, so GetMadaServices is
 * called before it.
 */
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.MadaConfiguration.Parameters;
using System;

namespace BelneVel.MadaConfiguration.Interfaces
{
    public interface IMadaServicesFactory : IParametersFactory
    {
        [Obsolete("Will be removed in WorkVisual 4.0. Use ICellServices.CellActiveDevicesChanged instead. Get CellServics by the GetCellServices() method.")]
        event EventHandler<ControllerChildsChangedEventArgs<IActiveDevice>> ControllerDevicesChanged;

        AtomsServices.Interfaces.CellServices.ICellServices GetCellServices();
        Connections.IMadaConnectionManager GetConnectionManager(IDeviceController controller);
        Connections.IMadaAutoConfiguration GetAutoConfigurationProvider(IMadaServices madaServices);
        IMadaServices GetMadaServices(IEnvironmentContext environmentContext);
        IMadaServices GetMadaServices(IDeviceController controller);
        IEnvironmentContext GetEnvironmentContext(IDeviceController controller);
        IAxisCouplingCreatorFactory GetAxisCouplingCreatorFactory(IDeviceController controller);
        ILinearUnitConfigurationService GetLinearUnitConfigurationProvider([NotNull] Atoms.KinematicMachine.IKinematicMachine kinematicMachine);
    }
}
