/*
 * Flattens a deserialized EtherNet/IP device-modification graph into a tree of difference entries
 * for display. GetDifferentElements walks three optional sections in a fixed order (the address
 * setting, the device connections, then the chassis modules) and yields one grouped entry per
 * address setting, connection or module, holding the leaf changes found beneath it. Every leaf
 * passes through GetModificationState, and its result picks the DifferenceInformation constructor:
 * old and new value for a modification, only the old value for a removal, only the new value for
 * an addition. Leaves whose state text is unknown or missing are dropped.
 */
using BelneVel.Dtms.Common.Helpers;
using BelneVel.FieldbusMerge.Utils;
using System.Collections.Generic;

namespace BelneVel.FieldbusMerge.Model.EtherNetIP
{
    /// <summary>
    /// Extractor for EtherNet/IP device modifications
    /// </summary>
    internal static class EthernetIpModificationsExtractor
    {
        /// <summary>
        /// Gets the differences contained in the EtherNet/IP device modifications.
        /// </summary>
        /// <param name="ethernetIpDeviceModifications">The device modifications.</param>
        /// <returns>The differences as instances of <see cref="IDifferenceInformation"/>.</returns>
        public static IEnumerable<IDifferenceInformation> GetDifferentElements(
            EthernetIpDeviceModifications ethernetIpDeviceModifications)
        {
            // The method is an iterator, so nothing here runs until the result is enumerated, and
            // a null argument fails only then, not at the call; each enumeration walks the graph
            // again and builds fresh entries.
            if (ethernetIpDeviceModifications.AddressSetting != null)
            {
                // Holds at most one leaf, because the address setting carries a single Param.
                List<DifferenceInformation> result =
                    new List<DifferenceInformation>();

                if (ethernetIpDeviceModifications.AddressSetting.Param != null)
                {
                    // A state that maps to Same matches no case, so the leaf is skipped; the same
                    // rule applies to every state switch below that has no Same case.
                    switch (GetModificationState(
                        ethernetIpDeviceModifications.AddressSetting.Param.State))
                    {
                        case DifferenceInformationType.Modified:
                            // Modified uses the three-string constructor and keeps both OldValue
                            // and NewValue.
                            result.Add(new DifferenceInformation(
                                ethernetIpDeviceModifications.AddressSetting.Param.Name,
                                ethernetIpDeviceModifications.AddressSetting.Param.OldValue,
                                ethernetIpDeviceModifications.AddressSetting.Param.NewValue));
                            break;
                        case DifferenceInformationType.Removed:
                            // Removed keeps only OldValue, since there is no new value to show.
                            result.Add(new DifferenceInformation(
                                ethernetIpDeviceModifications.AddressSetting.Param.Name,
                                ethernetIpDeviceModifications.AddressSetting.Param.OldValue,
                                DifferenceInformationType.Removed));
                            break;
                        case DifferenceInformationType.Added:
                            // Added keeps only NewValue, and a State of "New" lands here too: Name
                            // "X" with NewValue "5" gives an added entry showing 5.
                            result.Add(new DifferenceInformation(
                                ethernetIpDeviceModifications.AddressSetting.Param.Name,
                                ethernetIpDeviceModifications.AddressSetting.Param.NewValue,
                                DifferenceInformationType.Added));
                            break;
                    }
                }

                // The address-setting group is yielded whenever the section exists, even with an
                // empty list because Param was null or unchanged, and the group is always marked
                // Modified.
                yield return new DifferenceInformation(
                    ethernetIpDeviceModifications.AddressSetting.Name,
                    result,
                    DifferenceInformationType.Modified);
            }
            if (ethernetIpDeviceModifications.Connections != null)
            {
                // Connections.Connection is enumerated directly, so a Connections section that is
                // present must hold a non-null collection.
                foreach (DeviceConnectionsConnection connection in
                    ethernetIpDeviceModifications.Connections.Connection)
                {
                    // Collects this connection's leaf changes from Keying, then ConfigParamList,
                    // then General, in that order.
                    List<DifferenceInformation> result = new List<DifferenceInformation>();

                    if (connection.Keying != null)
                    {
                        // Keying holds one Param here, whereas in chassis-module connections
                        // Keying is itself the parameter collection.
                        DeviceConnectionsConnectionKeyingParam keyingParam = connection.Keying.Param;

                        if (keyingParam != null)
                        {
                            switch (GetModificationState(keyingParam.State))
                            {
                                case DifferenceInformationType.Modified:
                                    result.Add(new DifferenceInformation(
                                        keyingParam.Name,
                                        keyingParam.OldValue,
                                        keyingParam.NewValue));
                                    break;
                                case DifferenceInformationType.Removed:
                                    result.Add(new DifferenceInformation(
                                        keyingParam.Name,
                                        keyingParam.OldValue,
                                        DifferenceInformationType.Removed));
                                    break;
                                case DifferenceInformationType.Added:
                                    result.Add(new DifferenceInformation(
                                        keyingParam.Name,
                                        keyingParam.NewValue,
                                        DifferenceInformationType.Added));
                                    break;
                            }
                        }
                    }

                    // ConfigParamList and its ParamGroup are both optional, and if either is
                    // missing nothing is added.
                    if (connection.ConfigParamList != null)
                    {
                        DeviceConnectionsConnectionConfigParamListParamGroup group =
                            connection.ConfigParamList.ParamGroup;
                        if (group != null)
                        {
                            // group.Param is enumerated directly, so a ParamGroup needs a non-null
                            // Param collection; the next line skips null entries inside it.
                            foreach (var paramGroupParam in group.Param)
                            {
                                if (paramGroupParam == null) continue;
                                switch (GetModificationState(paramGroupParam.State))
                                {
                                    case DifferenceInformationType.Modified:
                                        result.Add(new DifferenceInformation(
                                            paramGroupParam.Name,
                                            paramGroupParam.OldValue,
                                            paramGroupParam.NewValue));
                                        break;
                                    case DifferenceInformationType.Removed:
                                        result.Add(new DifferenceInformation(
                                            paramGroupParam.Name,
                                            paramGroupParam.OldValue,
                                            DifferenceInformationType.Removed));
                                        break;
                                    case DifferenceInformationType.Added:
                                        result.Add(new DifferenceInformation(
                                            paramGroupParam.Name,
                                            paramGroupParam.NewValue,
                                            DifferenceInformationType.Added));
                                        break;
                                }
                            }
                        }
                    }

                    if (connection.General != null)
                    {
                        if (connection.General.Param != null)
                        {
                            // Flat General parameters go straight into the connection's list,
                            // while the parameter groups below become nested entries.
                            foreach (var param in connection.General.Param)
                            {
                                switch (GetModificationState(param.State))
                                {
                                    case DifferenceInformationType.Modified:
                                        result.Add(new DifferenceInformation(
                                            param.Name,
                                            param.OldValue,
                                            param.NewValue));
                                        break;
                                    case DifferenceInformationType.Removed:
                                        result.Add(new DifferenceInformation(
                                            param.Name,
                                            param.OldValue,
                                            DifferenceInformationType.Removed));
                                        break;
                                    case DifferenceInformationType.Added:
                                        result.Add(new DifferenceInformation(
                                            param.Name,
                                            param.NewValue,
                                            DifferenceInformationType.Added));
                                        break;
                                }
                            }
                        }
                        if (connection.General.ParamGroup != null)
                        {
                            // Each ParamGroup and its Param collection are enumerated directly, so
                            // both must be non-null once General.ParamGroup exists.
                            foreach (DeviceConnectionsConnectionGeneralParamGroup paramGroup in
                                connection.General.ParamGroup)
                            {
                                // Each parameter group gets its own sub-list, so its changes
                                // appear as one nested entry under the connection.
                                List<DifferenceInformation> subResult
                                    = new List<DifferenceInformation>();

                                foreach (DeviceConnectionsConnectionGeneralParamGroupParam param in
                                    paramGroup.Param)
                                {
                                    switch (GetModificationState(param.State))
                                    {
                                        case DifferenceInformationType.Modified:
                                            subResult.Add(new DifferenceInformation(
                                                param.Name,
                                                param.OldValue,
                                                param.NewValue));
                                            break;
                                        case DifferenceInformationType.Removed:
                                            subResult.Add(new DifferenceInformation(
                                                param.Name,
                                                param.OldValue,
                                                DifferenceInformationType.Removed));
                                            break;
                                        case DifferenceInformationType.Added:
                                            subResult.Add(new DifferenceInformation(
                                                param.Name,
                                                param.NewValue,
                                                DifferenceInformationType.Added));
                                            break;
                                    }
                                }
                                // The group entry is added even when none of its parameters
                                // changed, which gives an empty nested entry marked Modified.
                                result.Add(new DifferenceInformation(
                                    paramGroup.Name,
                                    subResult,
                                    DifferenceInformationType.Modified));
                            }
                        }
                    }
                    else if (connection.State != null)
                    {
                        // The connection's own State is read only when it has no General section,
                        // so a connection with General never reports its own add, remove or modify
                        // state, and one with neither General nor State adds nothing here.
                        switch (GetModificationState(connection.State))
                        {
                            case DifferenceInformationType.Modified:
                                result.Add(new DifferenceInformation(
                                    connection.Name,
                                    connection.OldValue,
                                    connection.NewValue));
                                break;
                            case DifferenceInformationType.Removed:
                                result.Add(new DifferenceInformation(
                                    connection.Name,
                                    connection.OldValue,
                                    DifferenceInformationType.Removed));
                                break;
                            case DifferenceInformationType.Added:
                                result.Add(new DifferenceInformation(
                                    connection.Name,
                                    connection.NewValue,
                                    DifferenceInformationType.Added));
                                break;
                        }
                    }

                    // Each connection yields one group titled by Label, not Name, even when its
                    // list is empty.
                    yield return new DifferenceInformation(
                        connection.Label,
                        result,
                        DifferenceInformationType.Modified);
                }
            }

            // Chassis modules come last, and each module yields either one state entry or one
            // group of connection changes, never both.
            if (ethernetIpDeviceModifications.Chassis != null)
            {
                foreach (DeviceChassisModule module in
                    ethernetIpDeviceModifications.Chassis.Module)
                {
                    // A module with its own State is reported as a whole through the two-argument
                    // constructor, and its connections are not examined; an unknown State text
                    // yields an entry of type Same here instead of being dropped.
                    if (module.State != null)
                    {
                        yield return new DifferenceInformation(
                            module.Name, GetModificationState(module.State));
                    }
                    else if (module.Connections != null)
                    {
                        // One flat list serves the whole module: changes from all its connections
                        // are merged with no per-connection level.
                        List<DifferenceInformation> result = new List<DifferenceInformation>();

                        foreach (DeviceChassisModuleConnectionsConnection connection in
                            module.Connections.Connection)
                        {
                            // connection.Keying is enumerated directly as a parameter collection,
                            // so every chassis connection needs a non-null Keying.
                            foreach (DeviceChassisModuleConnectionsConnectionParam param in
                                connection.Keying)
                            {
                                switch (GetModificationState(param.State))
                                {
                                    case DifferenceInformationType.Modified:
                                        result.Add(new DifferenceInformation(
                                            param.Name,
                                            param.OldValue,
                                            param.NewValue));
                                        break;
                                    case DifferenceInformationType.Removed:
                                        result.Add(new DifferenceInformation(
                                            param.Name,
                                            param.OldValue,
                                            DifferenceInformationType.Removed));
                                        break;
                                    case DifferenceInformationType.Added:
                                        result.Add(new DifferenceInformation(
                                            param.Name,
                                            param.NewValue,
                                            DifferenceInformationType.Added));
                                        break;
                                }
                            }

                            // Once General exists, its Param collection is enumerated directly and
                            // must be non-null.
                            if (connection.General != null)
                            {
                                foreach (DeviceChassisModuleConnectionsConnectionGeneralParam param in
                                    connection.General.Param)
                                {
                                    switch (GetModificationState(param.State))
                                    {
                                        case DifferenceInformationType.Modified:
                                            result.Add(new DifferenceInformation(
                                                param.Name,
                                                param.OldValue,
                                                param.NewValue));
                                            break;
                                        case DifferenceInformationType.Removed:
                                            result.Add(new DifferenceInformation(
                                                param.Name,
                                                param.OldValue,
                                                DifferenceInformationType.Removed));
                                            break;
                                        case DifferenceInformationType.Added:
                                            result.Add(new DifferenceInformation(
                                                param.Name,
                                                param.NewValue,
                                                DifferenceInformationType.Added));
                                            break;
                                    }
                                }
                            }

                            // Both ConfigParamList and its ParamGroup are optional here; the
                            // group's Param array is then walked in document order.
                            if (connection.ConfigParamList != null)
                            {
                                if (connection.ConfigParamList.ParamGroup != null)
                                {
                                    foreach (DeviceChassisModuleConnectionsConnectionConfigParamListParamGroupParam param in
                                        connection.ConfigParamList.ParamGroup.Param)
                                    {
                                        switch (GetModificationState(param.State))
                                        {
                                            case DifferenceInformationType.Modified:
                                                result.Add(new DifferenceInformation(
                                                    param.Name,
                                                    param.OldValue,
                                                    param.NewValue));
                                                break;
                                            case DifferenceInformationType.Removed:
                                                result.Add(new DifferenceInformation(
                                                    param.Name,
                                                    param.OldValue,
                                                    DifferenceInformationType.Removed));
                                                break;
                                            case DifferenceInformationType.Added:
                                                result.Add(new DifferenceInformation(
                                                    param.Name,
                                                    param.NewValue,
                                                    DifferenceInformationType.Added));
                                                break;
                                        }
                                    }
                                }
                            }
                        }
                        // Reached only for modules without State but with Connections; a module
                        // with neither yields nothing at all.
                        yield return new DifferenceInformation(
                            module.Name,
                            result,
                            DifferenceInformationType.Modified);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the modification state.
        /// </summary>
        /// <param name="stateText">The state text.</param>
        private static DifferenceInformationType GetModificationState(string stateText)
        {
            // Matching is exact and case-sensitive, and a null stateText matches no case.
            switch (stateText)
            {
                case "Modified":
                    return DifferenceInformationType.Modified;
                case "Removed":
                    return DifferenceInformationType.Removed;
                case "Added":
                // "New" is treated the same as "Added".
                case "New":
                    return DifferenceInformationType.Added;
            }
            // Every other text, including null, empty or lower-case "modified", maps to Same,
            // which the extractor's switches ignore except in whole-module State entries.
            return DifferenceInformationType.Same;
        }
    }
}
