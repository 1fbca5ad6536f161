/*
 * Decides whether a preferred source may connect a device. It works from a condition string made
 * of semicolon-separated type-count terms and an optional NoPortConflicts flag. The constructor
 * parses the string once, and ConditionsFulfilled then needs every term to be present in the
 * current type counts and, when the flag is set, no port conflict.
 */
namespace BelneVel.Dtms.EtherCat.DeviceModel
{
  using System;
  using System.Text.RegularExpressions;
  using System.Collections.Generic;
  using System.Linq;
  using BelneVel.Dtms.Common.Xml;

  internal class ConnectionConditionHandler
  {
    private const string NoPortConflicts = "NoPortConflicts";

    private readonly IEnumerable<string> deviceTypeCountsConditions;
    private readonly bool portConflictsAllowed;

    internal ConnectionConditionHandler(string condition)
    {
      this.deviceTypeCountsConditions = ParseCountConditions(condition);
      this.portConflictsAllowed = condition == null || !condition.Contains(NoPortConflicts);
    }

    internal bool ConditionsFulfilled(List<string> deviceTypeCounts, EtherCatDevice connectedDevice, EtherCatDevice deviceToConnect, FDTEtherCATParameterSchema.PreviousPort previousPort)
    {
      // Terms must match the counted entries exactly, so "A=2" holds only when exactly two devices
      // of type A exist, not at least two. When there are no terms, All returns true.
      return this.deviceTypeCountsConditions.All(deviceTypeCounts.Contains) && !PortConflictExists(connectedDevice, deviceToConnect, previousPort);
    }

    private IEnumerable<string> ParseCountConditions(string condition)
    {
        if (condition == null)
        {
            return new List<string>();
        }

        var parts = condition.Replace(NoPortConflicts, string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        return parts.Select(part => Regex.Replace(part, @"\s+", "")).Where(part => part.Length > 0);
    }

      private bool PortConflictExists(EtherCatDevice connectedDevice, EtherCatDevice deviceToConnect, FDTEtherCATParameterSchema.PreviousPort previousPort)
    {
      bool isThisAlreadyTheConnectedDevice = connectedDevice != null && connectedDevice == deviceToConnect;
      bool isDeviceNotConnectedAndCanBeRoutedToSource = previousPort == null && connectedDevice == null;
      // A conflict is reported only when the flag is set. It exists when another device occupies
      // the port, or when the port is free but the device is already connected somewhere else.
      return !this.portConflictsAllowed && !isThisAlreadyTheConnectedDevice && !isDeviceNotConnectedAndCanBeRoutedToSource;
    }
  }
}
