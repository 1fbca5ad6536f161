/*
 * Carries the identifier of the device controller whose safety editor closed.
 */
using System;

namespace BelneVel.SafetyConfig.WorkVisualImpl
{
    public class EditorClosedEventArgs : EventArgs
    {
        public EditorClosedEventArgs(string deviceControllerIdentifier)
        {
            // Null and empty are both rejected, so subscribers can rely on a non-empty identifier.
            if (string.IsNullOrEmpty(deviceControllerIdentifier))
            {
                throw new ArgumentNullException(nameof(deviceControllerIdentifier));
            }

            DeviceControllerIdentifier = deviceControllerIdentifier;
        }    

        public string DeviceControllerIdentifier { get; }
    }
}
