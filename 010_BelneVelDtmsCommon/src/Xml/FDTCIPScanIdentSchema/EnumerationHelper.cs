/*
 * Converts the resultState and configuredState enumerations of the CIP scan identification schema
 * between their schema text and their enum values. Parsing is an exact, case-sensitive match that
 * throws InvalidOperationException for any other text. The ToString extensions do the reverse and
 * throw for values with no named member. ScanIdentifications and ScanIdentification call these
 * when reading and writing their attributes.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Common.Xml.FDTCIPScanIdentSchema
{
    static class EnumerationHelper
    {
        /// <summary>
        /// For example, "final" gives resultState.final, while "Final" or an empty string throws.
        /// </summary>
        internal static resultState ParseresultState(string value)
        {
            switch (value)
            {
                case "provisional":
                    return resultState.provisional;
                case "final":
                    return resultState.final;
                case "error":
                    return resultState.error;
                default:
                    throw new InvalidOperationException(value + " is invalid for resultState");
            }
        }

        /// <summary>
        /// Called in the static form, because value.ToString() on an enum binds to Enum.ToString
        /// instead of this extension.
        /// </summary>
        internal static string ToString(this resultState value)
        {
            switch (value)
            {
                case resultState.provisional:
                    return "provisional";
                case resultState.final:
                    return "final";
                case resultState.error:
                    return "error";
                default:
                    throw new InvalidOperationException(value.ToString() + " is invalid fo resultState");
            }
        }

        /// <summary>
        /// The four accepted names map one to one onto configuredState members. The exception
        /// message includes the rejected text.
        /// </summary>
        internal static configuredState ParseconfiguredState(string value)
        {
            switch (value)
            {
                case "configuredAndPhysicallyAvailable":
                    return configuredState.configuredAndPhysicallyAvailable;
                case "configuredAndNotPhysicallyAvailable":
                    return configuredState.configuredAndNotPhysicallyAvailable;
                case "availableButNotConfigured":
                    return configuredState.availableButNotConfigured;
                case "notApplicable":
                    return configuredState.notApplicable;
                default:
                    throw new InvalidOperationException(value + " is invalid for configuredState");
            }
        }

        /// <summary>
        /// An undefined cast value appears as its number in the message, because value.ToString()
        /// there is Enum.ToString.
        /// </summary>
        internal static string ToString(this configuredState value)
        {
            switch (value)
            {
                case configuredState.configuredAndPhysicallyAvailable:
                    return "configuredAndPhysicallyAvailable";
                case configuredState.configuredAndNotPhysicallyAvailable:
                    return "configuredAndNotPhysicallyAvailable";
                case configuredState.availableButNotConfigured:
                    return "availableButNotConfigured";
                case configuredState.notApplicable:
                    return "notApplicable";
                default:
                    throw new InvalidOperationException(value.ToString() + " is invalid fo configuredState");
            }
        }
    }
}
