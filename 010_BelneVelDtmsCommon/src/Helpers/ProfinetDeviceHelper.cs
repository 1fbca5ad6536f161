/*
 * Lists the property names of IProfinetDeviceStack, including those declared on its base
 * interfaces, and gives the name of a DTM variable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using BelneVel.Dtms.Common.Interfaces.Profinet;

namespace BelneVel.Dtms.Common.Helpers
{
    public static class ProfinetDeviceHelper
    {
        public static IEnumerable<string> DeviceStackParameters
        {
            get { return GetTypeProperties(typeof(IProfinetDeviceStack)); }
        }

        public static string UseDeviceStackDtmVariableName
        {
            get { return "UseDeviceStack"; }
        }

        /// <summary>
        /// For an interface type, GetProperties returns only the properties it declares, so base
        /// interfaces are visited recursively. GetInterfaces already returns indirect bases, so a
        /// name can be yielded more than once. Results are produced lazily as they are enumerated.
        /// </summary>
        public static IEnumerable<string> GetTypeProperties(Type type)
        {
            foreach (PropertyInfo prop in type.GetProperties())
            {
                yield return prop.Name;
            }

            foreach (Type typeInterface in type.GetInterfaces())
            {
                foreach (var prop in GetTypeProperties(typeInterface))
                {
                    yield return prop;
                }
            }
        }
    }
}
