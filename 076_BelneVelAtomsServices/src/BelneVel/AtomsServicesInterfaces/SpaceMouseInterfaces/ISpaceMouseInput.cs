/*
 * Source of space mouse input that raises events for sensor movement and for key presses;
 * SpaceMouseKeys names two keys.
 */
using System;

namespace BelneVel.AtomsServicesInterfaces.SpaceMouseInterfaces
{
    public enum SpaceMouseKeys
    {
        One,
        Two
    }

    public interface ISpaceMouseInput
    {
        /// <summary>
        /// Sensor input changed.
        /// </summary>
        event EventHandler<SensorInputEventArgs> InputChanged;
        event EventHandler<KeyboardEventArgs> KeyPressed;
    }
}
