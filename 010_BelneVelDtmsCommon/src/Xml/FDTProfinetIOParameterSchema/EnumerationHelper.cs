/*
 * Converts the parameter schema's seven enumerations to and from XML text by member name, and
 * refuses Unknown in both directions. Each typed overload only fixes T and forwards to Parse or
 * Format, so all seven share one rule. Any other failure throws InvalidOperationException naming
 * the value and the enum type.
 */
namespace BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema
{
    using System;

    /// <summary>
    /// Converts the schema's enumerations from and to their XML text, which is the member name;
    /// Unknown has no XML text.
    /// </summary>
    internal static class EnumerationHelper
    {
        internal static consistency Parseconsistency(string value)
        {
            return Parse<consistency>(value);
        }

        internal static discardIOXS ParsediscardIOXS(string value)
        {
            return Parse<discardIOXS>(value);
        }

        internal static ioType ParseioType(string value)
        {
            return Parse<ioType>(value);
        }

        internal static reduceInputSubmoduleDataLength ParsereduceInputSubmoduleDataLength(string value)
        {
            return Parse<reduceInputSubmoduleDataLength>(value);
        }

        internal static reduceOutputSubmoduleDataLength ParsereduceOutputSubmoduleDataLength(string value)
        {
            return Parse<reduceOutputSubmoduleDataLength>(value);
        }

        internal static sharedInput ParsesharedInput(string value)
        {
            return Parse<sharedInput>(value);
        }

        internal static startupMode ParsestartupMode(string value)
        {
            return Parse<startupMode>(value);
        }

        internal static string ToString(consistency value)
        {
            return Format(value);
        }

        internal static string ToString(discardIOXS value)
        {
            return Format(value);
        }

        internal static string ToString(ioType value)
        {
            return Format(value);
        }

        internal static string ToString(reduceInputSubmoduleDataLength value)
        {
            return Format(value);
        }

        internal static string ToString(reduceOutputSubmoduleDataLength value)
        {
            return Format(value);
        }

        internal static string ToString(sharedInput value)
        {
            return Format(value);
        }

        internal static string ToString(startupMode value)
        {
            return Format(value);
        }

        private static T Parse<T>(string value) where T : struct
        {
            T result;
            // A null value passes the Unknown test and reaches Enum.IsDefined, which throws
            // ArgumentNullException instead of the InvalidOperationException below.
            if (value != "Unknown" && Enum.IsDefined(typeof(T), value) && Enum.TryParse(value, out result))
            {
                return result;
            }

            // The message names the enum type: ParsestartupMode("x") throws "x is invalid for
            // startupMode".
            throw new InvalidOperationException(value + " is invalid for " + typeof(T).Name);
        }

        private static string Format<T>(T value) where T : struct
        {
            var name = value.ToString();
            // A value with no member, such as one cast from 99, formats as the digits 99 and fails
            // IsDefined, so it never reaches the XML. Unknown is defined but is refused by its
            // name.
            if (name == "Unknown" || !Enum.IsDefined(typeof(T), value))
            {
                throw new InvalidOperationException(name + " is invalid for " + typeof(T).Name);
            }

            return name;
        }
    }
}
