/*
 * Maps a controller's firmware version to a safety configuration revision number taken from
 * SafetyConfigConstants; for one version line the controller subtype also counts. The device
 * overload checks its argument, parses FirmwareVersion with Version.TryParse, reads the subtype
 * through DeviceControllerTypeParser and hands both to the version overload. That overload walks
 * an if/else chain on Major, Minor and Build, where the first matching branch wins, and a version
 * that matches no branch yields 0.
 */
using System;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.DeviceControllerServices;
using BelneVel.SafetyConfig.Common;

namespace BelneVel.SafetyConfig.SafeGridParameters
{
    /// <summary />
    public static class DeviceDescriptionRevision
    {
        /// <summary />
        public static uint GetSafetyConfigRevision(IDeviceController deviceController)
        {
            if (deviceController == null)
            {
                throw new ArgumentNullException("deviceController");
            }

            // A missing or unparsable FirmwareVersion string stops here with ArgumentException and
            // never reaches the mapping.
            if (Version.TryParse(deviceController.FirmwareVersion, out var firmwareVersion) == false)
            {
                throw new ArgumentException("No valid firmwareVersion on parameter deviceController");
            }

            var controllerType = DeviceControllerTypeParser.GetControllerSubtype(deviceController);

            return GetSafetyConfigRevision(firmwareVersion, controllerType);
        }

        /// <summary>DeviceDescription-Version für Konfigurator</summary>
        public static uint GetSafetyConfigRevision(Version firmwareVersion, ControllerSubtype controllerType)
        {
            if (firmwareVersion == null)
            {
                throw new ArgumentNullException("firmwareVersion");
            }

            // Stays 0 when no branch below matches, e.g. any Major other than 8 or 9, so callers
            // get 0 rather than an exception for unknown firmware.
            var safetyVersion = 0u;

            // for RSI 383
            if ((firmwareVersion.Major == 8) && (firmwareVersion.Minor == 1))
            {
                safetyVersion = SafetyConfigConstants.DevUserRev33;
            }
            // For RSI 4.4 (SR002) and RSI5.0 (SR001)
            else if (firmwareVersion.Major == 8 && firmwareVersion.Minor == 2)
            {
                // Within 8.2 the subtype takes precedence over the build number: a KonceptECanVR
                // controller gets Rev70 whatever its build.
                if (controllerType == ControllerSubtype.KonceptECanVR)
                {
                    safetyVersion = SafetyConfigConstants.DevUserRev70;
                }
                else
                {
                    // Build thresholds are tested from the highest down; e.g. 8.2.10 fails >= 14
                    // and matches >= 8, giving Rev63. For a two-part string such as "8.2",
                    // Version.Build is -1, so it falls through to Rev60.
                    if (firmwareVersion.Build >= 14)
                    {
                        safetyVersion = SafetyConfigConstants.DevUserRev64;
                    }
                    else if (firmwareVersion.Build >= 8)
                    {
                        safetyVersion = SafetyConfigConstants.DevUserRev63;
                    }
                    else if (firmwareVersion.Build >= 4)
                    {
                        safetyVersion = SafetyConfigConstants.DevUserRev62;
                    }
                    else
                    {
                        safetyVersion = SafetyConfigConstants.DevUserRev60;
                    }
                }
            }
            //SR030 ff // WA000 / RSI 7.0 mit PZ5 VR
            else if (firmwareVersion.Major == 8 && firmwareVersion.Minor == 3)
            {
                // Only a Build of exactly 0 gives Rev90; every other build gives Rev91, including
                // -1 when the string has only two parts.
                safetyVersion = (firmwareVersion.Build == 0) ? SafetyConfigConstants.DevUserRev90 : SafetyConfigConstants.DevUserRev91;
            }
            //WA000 / RSI 7.0 mit PZ5 KR
            else if (firmwareVersion.Major == 8 && firmwareVersion.Minor == 4)
            {
                safetyVersion = SafetyConfigConstants.DevUserRevA0;
            }
            // RA001
            else if ((firmwareVersion.Major == 8) && (firmwareVersion.Minor == 5) && (firmwareVersion.Build <= 2))
            {
                safetyVersion = SafetyConfigConstants.DevUserRevA0;
            }
            // SG000 / RSI 7.0 mit PZ5 VR
            else if ((firmwareVersion.Major == 8) && (firmwareVersion.Minor >= 5) && (firmwareVersion.Minor <= 6))
            {
                // Reached only by 8.5 with a Build above 2, since the branch before takes 8.5 up
                // to build 2, and by any 8.6.
                safetyVersion = SafetyConfigConstants.DevUserRevB0;
            }
            // SG001 Release 
            else if ((firmwareVersion.Major == 8) && (firmwareVersion.Minor >= 7) && (firmwareVersion.Build < 5))
            {
                // Any Minor of 7 or more qualifies, so e.g. 8.12.3 also lands here because its
                // build is below 5.
                safetyVersion = SafetyConfigConstants.DevUserRevB1;
            }
            // RC000 Release 
            else if ((firmwareVersion.Major == 8) && (firmwareVersion.Minor >= 7) && (firmwareVersion.Build >= 5))
            {
                safetyVersion = SafetyConfigConstants.DevUserRevB2;
            }
            else if ((firmwareVersion.Major == 9))
            {
                safetyVersion = SafetyConfigConstants.DevUserRevB1;
            }

            return safetyVersion;
        }
    }
}
