/*
 * Keeps one safety PLC for each controller whose safe monitoring is on, driven by the safe
 * monitoring state event. When monitoring turns on for an unknown controller id, a matching PLC
 * dummy already in the world is reused, or a new one is built from the controller; when it turns
 * off, the PLC is disposed and forgotten. GetPlc only reads the resulting map, and Dispose tears
 * it down.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using LanviTix.AtomsUtils;
using LanviTix.SafetySignalsCore;
using TelveVo.Create3D;

namespace LanviTix.SafetyPlc
{
    [Export(typeof(ISafetyPlcProvider))]
    public sealed class SafetyPlcProvider : ISafetyPlcProvider, IDisposable
    {
        private readonly IApplication application;
        private readonly IAtomsResolver atomsResolver;
        private readonly IDeviceControllerProvider controllerProvider;
        private readonly ISafeMonitoringProvider safeMonProvider;
        /// <summary>
        /// Maps controller id to PLC. It is filled and emptied only by the state handler and
        /// cleared on Dispose, and keys compare case-sensitively.
        /// </summary>
        private readonly IDictionary<string, ISafetyPlc> knownPlcComponents = new Dictionary<string, ISafetyPlc>();

        public event EventHandler PlcAdded;
        public event EventHandler PlcRemoved;

        [ImportingConstructor]
        public SafetyPlcProvider([Import] IApplication application, [Import] IAtomsResolver atomsResolver, [Import] IDeviceControllerProvider controllerProvider, [Import] ISafeMonitoringProvider safeMonProvider)
        {
            this.application = application;
            this.atomsResolver = atomsResolver;
            this.controllerProvider = controllerProvider;
            this.safeMonProvider = safeMonProvider;

            safeMonProvider.SafeMonitoringStateChanged += SafeMonitoringProvider_SafeMonitoringStateChanged;
        }

        public void Dispose()
        {
            // Unsubscribe first so that no later state change adds a PLC after the map is cleared.
            safeMonProvider.SafeMonitoringStateChanged -= SafeMonitoringProvider_SafeMonitoringStateChanged;

            foreach (ISafetyPlc plc in knownPlcComponents.Values)
            {
                plc.Dispose();
            }

            knownPlcComponents.Clear();
        }

        public ISafetyPlc GetPlc(string controllerId)
        {
            // Returns null when monitoring was never switched on for this id or has been switched
            // off; a null id throws from the dictionary.
            return knownPlcComponents.TryGetValue(controllerId, out ISafetyPlc plc) ? plc : null;
        }

        private ISafetyPlc CreateDummyComponent(IDeviceController deviceController)
        {
            // Names the PLC after the first active device that is a robot; with no robot the name
            // is null.
            string name = deviceController.ActiveDevices.FirstOrDefault(device => device is IKinematicMachine km && km.IsRobot)?.DisplayName;
            ISimComponent simDeviceController = atomsResolver.GetSimComponent(deviceController);
            return SafetyPlcDummy.CreateDummyComponent(simDeviceController, application, name);
        }

        private ISafetyPlc FindOrCreateSafePlc(string controllerId)
        {
            // Reuses a PLC dummy already in the world whose stored controller id equals this one
            // exactly, instead of adding a second component for the same controller.
            ISafetyPlc existingPlc = application.World.Components
                .Where(comp => comp.IsSafetyPlcDummy())
                .Select(SafetyPlcDummy.WrapComponent)
                .FirstOrDefault(plc => controllerId.Equals(plc.ControllerId));
            if (existingPlc is object)
                return existingPlc;

            IDeviceController controller = controllerProvider.GetController(controllerId);
            ISafetyPlc plcDummy = CreateDummyComponent(controller);
            // Stamps the id on the new dummy so the search above can find it later.
            plcDummy.ControllerId = controllerId;
            return plcDummy;
        }

        private void SafeMonitoringProvider_SafeMonitoringStateChanged(object sender, SafeMonitoringStateChangedEventArgs e)
        {
            // Off: dispose and drop the known PLC, and raise nothing for an unknown id. PlcRemoved
            // passes on the incoming args, so handlers can read the controller id from them.
            if (!e.SafeMonState)
            {
                if (knownPlcComponents.TryGetValue(e.ControllerId, out ISafetyPlc plcDummy))
                {
                    plcDummy.Dispose();
                    knownPlcComponents.Remove(e.ControllerId);
                    PlcRemoved?.Invoke(this, e);
                    return;
                }
            }
            else
            {
                // On: only an id not yet in the map gets a PLC, so a repeated on state raises no
                // second PlcAdded. PlcAdded carries empty args, so listeners must find the new PLC
                // themselves.
                if (!knownPlcComponents.TryGetValue(e.ControllerId, out ISafetyPlc safePlc))
                {
                    safePlc = FindOrCreateSafePlc(e.ControllerId);
                    knownPlcComponents[e.ControllerId] = safePlc;
                    PlcAdded?.Invoke(this, EventArgs.Empty);
                    return;
                }
            }
        }
    }
}
