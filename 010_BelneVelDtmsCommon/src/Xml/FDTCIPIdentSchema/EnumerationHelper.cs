/*
 * Converts the two enumerations of the CIP identification schema between their schema text and
 * their enum values, for the serialization classes. Each parse method accepts only the exact,
 * case-sensitive names and throws InvalidOperationException for any other text. Each ToString
 * method does the reverse and throws for a value with no named member.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Common.Xml.FDTCIPIdentSchema
{
    static class EnumerationHelper
    {
        /// <summary>
        /// Matches the exact schema text. For example, "protocol_CIP_EthernetIP" gives
        /// busProtocol.protocol_CIP_EthernetIP, while "Protocol_CIP_EthernetIP" or a null value
        /// falls to the default and throws.
        /// </summary>
        internal static busProtocol ParsebusProtocol(string value)
        {
            switch (value)
            {
                case "protocol_CIP_DeviceNet":
                    return busProtocol.protocol_CIP_DeviceNet;
                case "protocol_CIP_EthernetIP":
                    return busProtocol.protocol_CIP_EthernetIP;
                case "protocol_CIP_ControlNet":
                    return busProtocol.protocol_CIP_ControlNet;
                default:
                    throw new InvalidOperationException(value + " is invalid for busProtocol");
            }
        }

        /// <summary>
        /// Declared as an extension, but value.ToString() on an enum still binds to the instance
        /// method Enum.ToString. Callers therefore invoke it in the static form
        /// EnumerationHelper.ToString(value).
        /// </summary>
        internal static string ToString(this busProtocol value)
        {
            switch (value)
            {
                case busProtocol.protocol_CIP_DeviceNet:
                    return "protocol_CIP_DeviceNet";
                case busProtocol.protocol_CIP_EthernetIP:
                    return "protocol_CIP_EthernetIP";
                case busProtocol.protocol_CIP_ControlNet:
                    return "protocol_CIP_ControlNet";
                default:
                    // Here value.ToString() is Enum.ToString, so a cast number with no member,
                    // such as (busProtocol)7, appears as "7" in the message.
                    throw new InvalidOperationException(value.ToString() + " is invalid fo busProtocol");
            }
        }

        /// <summary>
        /// Accepts the five support level names exactly as listed; any other text, including the
        /// same name in a different letter case, throws.
        /// </summary>
        internal static idDTMSupportLevel ParseidDTMSupportLevel(string value)
        {
            switch (value)
            {
                case "genericSupport":
                    return idDTMSupportLevel.genericSupport;
                case "profileSupport":
                    return idDTMSupportLevel.profileSupport;
                case "blockspecificProfileSupport":
                    return idDTMSupportLevel.blockspecificProfileSupport;
                case "specificSupport":
                    return idDTMSupportLevel.specificSupport;
                case "identSupport":
                    return idDTMSupportLevel.identSupport;
                default:
                    throw new InvalidOperationException(value + " is invalid for idDTMSupportLevel");
            }
        }

        /// <summary>
        /// Called in the static form for the same reason as the busProtocol overload.
        /// </summary>
        internal static string ToString(this idDTMSupportLevel value)
        {
            switch (value)
            {
                case idDTMSupportLevel.genericSupport:
                    return "genericSupport";
                case idDTMSupportLevel.profileSupport:
                    return "profileSupport";
                case idDTMSupportLevel.blockspecificProfileSupport:
                    return "blockspecificProfileSupport";
                case idDTMSupportLevel.specificSupport:
                    return "specificSupport";
                case idDTMSupportLevel.identSupport:
                    return "identSupport";
                default:
                    throw new InvalidOperationException(value.ToString() + " is invalid fo idDTMSupportLevel");
            }
        }
    }
}
