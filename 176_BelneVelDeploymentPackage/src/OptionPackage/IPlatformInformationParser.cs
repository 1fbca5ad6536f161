/*
 * Reads the controller type and firmware version of the platform.
 */
using System;
using BelneVel.Contracts.DeviceInfo;

namespace BelneVel.DeploymentPackage.OptionPackage
{
    public interface IPlatformInformationParser
    {
        ControllerType GetControllerType();
        Version GetFirmwareVersion();
    }
}
