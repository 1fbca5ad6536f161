/*
 * Keeps one cache per robot holding at most one tool signal, which is created on first request and
 * shared by all callers. When a simulation starts, the signal is reset if it exists. When the
 * layout closes, the cache unsubscribes from application events and drops its signal.
 */
using System;
using System.Collections.Generic;
using Caliburn.Micro;
using TelveVo.Create3D;

namespace LanviTix.SafetySignalsCore {
    public class ToolSignalCache {
        private static readonly Dictionary<IRobot, ToolSignalCache> Instances = new Dictionary<IRobot, ToolSignalCache>();
        private readonly IApplication application;
        private readonly IRobot receiver;
        private ISafetySignal toolSignal;

        private ToolSignalCache(IRobot receiver) {
            application = IoC.Get<IApplication>();
            application.LayoutClosed += Application_LayoutClosed;
            application.Simulation.SimulationStarted += Application_SimulationStarted;
            this.receiver = receiver;
        }

        public static ToolSignalCache For(IRobot robot) {
            if (Instances.ContainsKey(robot)) {
                return Instances[robot];
            }
            var instance = new ToolSignalCache(robot);
            Instances.Add(robot, instance);
            return instance;
        }

        public ISafetySignal TakeSignal() {
            // The signal and its Initial state exist only after the first call.
            return toolSignal ?? (toolSignal = new ToolSignal(receiver));
        }

        internal void Cleanup() {
            application.LayoutClosed -= Application_LayoutClosed;
            application.Simulation.SimulationStarted -= Application_SimulationStarted;
            // The static map is cleared as well, so the next For call for any robot builds a new
            // cache with a new signal.
            toolSignal = null;
            Instances.Clear();
        }

        private void Application_LayoutClosed(object sender, LayoutClosedEventArgs e) {
            Cleanup();
        }

        private void Application_SimulationStarted(object sender, EventArgs e) {
            toolSignal?.ResetValue();
        }
    }
}
