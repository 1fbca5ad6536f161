/*
 * Converts the identification schema's enumerations to and from attribute text, accepting exactly
 * the member names except Unknown. IdDeviceRole.ReadXml parses its deviceRole attribute through
 * ParsedeviceRole, and its WriteXml formats the value through ToString only when
 * pnioident_deviceRoleSpecified is set. A rejected value throws InvalidOperationException, which
 * ends the XML read or write.
 */
namespace BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema
{
    using System;

    /// <summary>
    /// Converts the schema's enumerations from and to their XML text, which is the member name;
    /// Unknown has no XML text.
    /// </summary>
    internal static class EnumerationHelper
    {
        internal static busProtocol ParsebusProtocol(string value)
        {
            return Parse<busProtocol>(value);
        }

        internal static deviceRole ParsedeviceRole(string value)
        {
            return Parse<deviceRole>(value);
        }

        internal static idDTMSupportLevel ParseidDTMSupportLevel(string value)
        {
            return Parse<idDTMSupportLevel>(value);
        }

        internal static string ToString(busProtocol value)
        {
            return Format(value);
        }

        internal static string ToString(deviceRole value)
        {
            return Format(value);
        }

        internal static string ToString(idDTMSupportLevel value)
        {
            return Format(value);
        }

        private static T Parse<T>(string value) where T : struct
        {
            T result;
            // Enum.IsDefined with a string compares member names case-sensitively, so numeric text
            // such as 1, other casing or a comma list of names fails here before TryParse could
            // accept it.
            if (value != "Unknown" && Enum.IsDefined(typeof(T), value) && Enum.TryParse(value, out result))
            {
                return result;
            }

            throw new InvalidOperationException(value + " is invalid for " + typeof(T).Name);
        }

        private static string Format<T>(T value) where T : struct
        {
            var name = value.ToString();
            if (name == "Unknown" || !Enum.IsDefined(typeof(T), value))
            {
                throw new InvalidOperationException(name + " is invalid for " + typeof(T).Name);
            }

            return name;
        }
    }
}
