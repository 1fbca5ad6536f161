/*
 * Event data holding a kinematic machine and a device controller; the constructor sets both, and
 * both stay writable afterwards.
 */
using System;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.CellConfiguration.View {
    public class KinematicMachineDroppedEventArgs : EventArgs {
        public KinematicMachineDroppedEventArgs(IKinematicMachine machine, IDeviceController controller) {
            Machine = machine;
            Controller = controller;
        }

        public IDeviceController Controller {
            get;
            set;
        }

        public IKinematicMachine Machine {
            get;
            set;
        }
    }
}
