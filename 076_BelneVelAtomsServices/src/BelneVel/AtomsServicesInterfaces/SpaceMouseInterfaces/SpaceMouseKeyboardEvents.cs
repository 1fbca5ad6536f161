/*
 * Event data for a device's key presses and sensor input: one class carries the pressed key, the
 * other a Frame of input values, each fixed at construction.
 */
using System;
using BelneVel.Atoms.Kinematic;

namespace BelneVel.AtomsServicesInterfaces.SpaceMouseInterfaces
{
    public class KeyboardEventArgs : EventArgs
    {
        public KeyboardEventArgs(SpaceMouseKeys pressedKey)
        {
            PressedKey = pressedKey;
        }

        public SpaceMouseKeys PressedKey { get; private set; }
    }

    public class SensorInputEventArgs : EventArgs
    {
        public SensorInputEventArgs(Frame inputValues)
        {
            Values = inputValues;
        }

        public Frame Values { get; private set; }
    }
}
