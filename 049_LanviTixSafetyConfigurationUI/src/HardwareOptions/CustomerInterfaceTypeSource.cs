/*
 * Builds the array of customer interface types a controller may choose, from its type name and
 * firmware version. Versions below 8.7.5 get only the two base entries. From that version on,
 * case-insensitive substring matches on the type name add more entries.
 */
using System;
using System.Collections.Generic;
using LanviTix.SafetyConfiguration.Contracts.Enums;

namespace LanviTix.SafetyConfiguration.UI.HardwareOptions
{
    public static class CustomerInterfaceTypeSource
    {
        public static Array GetValues(string controllerType, Version controllerVersion)
        {
            var customerInterfaceTypes = new List<CustomerInterfaceType>
            {
                CustomerInterfaceType.USE_HW_ID_FROM_ROBOT_SENSOR,
                CustomerInterfaceType.CI8
            };

            if (controllerVersion < new Version("8.7.5"))
            {
                return customerInterfaceTypes.ToArray();
            }

            var ct = controllerType.ToLowerInvariant();

            if (ct.Contains("krc5 micro"))
            {
                customerInterfaceTypes.Add(CustomerInterfaceType.EFSYS_INIT);
                customerInterfaceTypes.Add(CustomerInterfaceType.EFSYS_USED);
            }

            // A "krc5 micro" name also matches this check, so it ends up with all five entries.
            if (ct.Contains("krc5"))
            {
                customerInterfaceTypes.Add(CustomerInterfaceType.PROBE_CONNECTED);
            }

            return customerInterfaceTypes.ToArray();
        }
    }
}
