/*
 * Builds the three extensions attached to a KRL controller for one simulated component: simulation
 * position, TCP tracing and digital signal mirroring. The method is a lazy iterator. Services are
 * resolved from the IoC container, and new instances are created, only as the sequence is
 * enumerated, and again on each enumeration.
 */
using Caliburn.Micro;
using JetBrains.Annotations;
using LanviTix.Programming.Online.KrlController.Extensions;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Execution;
using BelneVel.KrlController;
using System.Collections.Generic;
using System.Windows;
using TelveVo.Create3D;
using static TelveVo.Create3D.WpfApplication;

namespace LanviTix.Programming.Online.KrlController
{
    internal static class ControllerExtensionProvider
    {
        public static IEnumerable<IKrlControllerExtension> GetExtensions(ISimComponent component, IKrlRobotExecutor krlRobotExecutor, ISimulationControl simulationControl)
        {
            yield return new SimulationPositionExtension(component, 
                IoC.Get<IRenderService>(),
                IoC.Get<IApplication>(),
                IoC.Get<IMessageService>());
            yield return new TraceTcpExtension(component, 
                IoC.Get<IRenderService>(), 
                IoC.Get<IApplication>(),
                MainApplication.Dispatcher);
            // The signals come from the wrapped original executor, and this extension gets the WPF
            // Application.Current dispatcher rather than MainApplication's.
            yield return new SimulationSignalExtension(
                krlRobotExecutor.OriginalExecutor.DigitalInputSignals, 
                krlRobotExecutor.OriginalExecutor.DigitalOutputSignals, 
                simulationControl, 
                Application.Current.Dispatcher);
        }
    }
}
