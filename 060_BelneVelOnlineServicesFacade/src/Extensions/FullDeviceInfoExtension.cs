/*
 * Compares two device descriptions property by property and reports whether they match. The single
 * extension method checks a fixed list of 22 properties in order, from Id to RoboterAxesCount, and
 * returns false at the first one that differs. Properties not in that list play no part in the
 * result. The method is asymmetric: a null receiver throws, while a null argument only yields
 * false.
 */
using System;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.OnlineServicesFacade.Extensions
{
    public static class FullDeviceInfoExtension
    {
        public static bool IsEqual(this FullDeviceInfo fullDeviceInfo, FullDeviceInfo other)
        {
            // A null receiver is treated as a caller error rather than as "not equal", so
            // x.IsEqual(y) never quietly succeeds on null.
            if (fullDeviceInfo == null)
            {
                throw new ArgumentNullException("fullDeviceInfo");
            }

            // A present receiver never equals null, so a.IsEqual(null) is false instead of an
            // exception.
            if (other == null)
            {
                return false;
            }

            // Each check uses the != operator of that property's type, and the first mismatch ends
            // the method without looking at later properties.
            if (fullDeviceInfo.Id != other.Id)
            {
                return false;
            }
            if (fullDeviceInfo.BaseAddress != other.BaseAddress)
            {
                return false;
            }
            if (fullDeviceInfo.HostName != other.HostName)
            {
                return false;
            }
            if (fullDeviceInfo.Description != other.Description)
            {
                return false;
            }
            if (fullDeviceInfo.FirmwareVersion != other.FirmwareVersion)
            {
                return false;
            }
            if (fullDeviceInfo.FirmwareVersionAppendix != other.FirmwareVersionAppendix)
            {
                return false;
            }
            if (fullDeviceInfo.Manufacturer != other.Manufacturer)
            {
                return false;
            }
            if (fullDeviceInfo.Type != other.Type)
            {
                return false;
            }
            if (fullDeviceInfo.Version != other.Version)
            {
                return false;
            }
            if (fullDeviceInfo.CellId != other.CellId)
            {
                return false;
            }
            if (fullDeviceInfo.CellName != other.CellName)
            {
                return false;
            }
            if (fullDeviceInfo.CellDescription != other.CellDescription)
            {
                return false;
            }
            if (fullDeviceInfo.CurrentProjectId != other.CurrentProjectId)
            {
                return false;
            }
            if (fullDeviceInfo.CurrentProjectName != other.CurrentProjectName)
            {
                return false;
            }
            if (fullDeviceInfo.CurrentProjectDescription != other.CurrentProjectDescription)
            {
                return false;
            }
            if (fullDeviceInfo.CurrentProjectDeviceId != other.CurrentProjectDeviceId)
            {
                return false;
            }
            if (fullDeviceInfo.CurrentProjectVersion != other.CurrentProjectVersion)
            {
                return false;
            }
            if (fullDeviceInfo.Serialnumber != other.Serialnumber)
            {
                return false;
            }
            if (fullDeviceInfo.Name != other.Name)
            {
                return false;
            }
            if (fullDeviceInfo.RoboterType != other.RoboterType)
            {
                return false;
            }
            if (fullDeviceInfo.ExternalAxesCount != other.ExternalAxesCount)
            {
                return false;
            }
            // The last property decides the result directly: the method reaches here only when all
            // 21 earlier checks matched.
            return fullDeviceInfo.RoboterAxesCount == other.RoboterAxesCount;
        }
    }
}
