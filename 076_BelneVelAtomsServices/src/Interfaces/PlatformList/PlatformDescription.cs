/*
 * Value type pairing a controller type with an optional version string, which defaults to null;
 * the debugger shows both fields side by side.
 */
using System;
using System.Diagnostics;
using BelneVel.Contracts.DeviceInfo;

namespace BelneVel.AtomsServices.Interfaces.PlatformList
{
    [DebuggerDisplay("{ControllerType} {ControllerVersion}")]
    public struct PlatformDescription
    {
        public ControllerType ControllerType; 
        public String ControllerVersion;

        public PlatformDescription(ControllerType controllerType, String controllerVersion = null)
        {
            ControllerType = controllerType;
            ControllerVersion = controllerVersion;
        }
    }
}
