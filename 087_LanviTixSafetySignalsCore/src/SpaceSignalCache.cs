/*
 * Keeps one cache per robot and, inside it, one space signal per space number. Callers asking for
 * the same robot and space therefore share one signal object, its Override flag and its
 * SignalChanged listeners. A cache resets all its signals when a simulation starts and tears
 * itself down when the layout closes.
 */
using System;
using System.Collections.Generic;
using Caliburn.Micro;
using TelveVo.Create3D;

namespace LanviTix.SafetySignalsCore {
    public class SpaceSignalCache {
        /// <summary>
        /// Shared by all robots; For fills it on demand and Cleanup empties it completely.
        /// </summary>
        private static readonly Dictionary<IRobot, SpaceSignalCache> Instances = new Dictionary<IRobot, SpaceSignalCache>();
        private readonly IApplication application;
        private readonly Dictionary<int, ISafetySignal> knownSpaceSignals = new Dictionary<int, ISafetySignal>(16);
        private readonly IRobot receiver;

        private SpaceSignalCache(IRobot receiver) {
            application = IoC.Get<IApplication>();
            application.LayoutClosed += Application_LayoutClosed;
            application.Simulation.SimulationStarted += Application_SimulationStarted;
            this.receiver = receiver;
        }

        public static SpaceSignalCache For(IRobot robot) {
            if (Instances.ContainsKey(robot)) {
                return Instances[robot];
            }
            var instance = new SpaceSignalCache(robot);
            Instances.Add(robot, instance);
            return instance;
        }

        /// <summary>
        /// The first request for a space number creates its signal in the Initial state; later
        /// requests return that same object.
        /// </summary>
        public ISafetySignal TakeSignal(int spaceNumber) {
            if (knownSpaceSignals.ContainsKey(spaceNumber)) {
                return knownSpaceSignals[spaceNumber];
            }

            var spaceSignal = new SpaceSignal(receiver, spaceNumber);
            knownSpaceSignals.Add(spaceNumber, spaceSignal);
            return spaceSignal;
        }

        /// <summary>
        /// Unsubscribes from application events and forgets the cached signals; because the static
        /// map is emptied too, a later For call builds a fresh cache.
        /// </summary>
        internal void Cleanup() {
            application.LayoutClosed -= Application_LayoutClosed;
            application.Simulation.SimulationStarted -= Application_SimulationStarted;
            knownSpaceSignals.Clear();
            Instances.Clear();
        }

        private void Application_LayoutClosed(object sender, LayoutClosedEventArgs e) {
            Cleanup();
        }

        private void Application_SimulationStarted(object sender, EventArgs e) {
            foreach (var pair in knownSpaceSignals) {
                pair.Value.ResetValue();
            }
        }
    }
}
