/*
 * Maps the iecDataType enumeration to and from its XML attribute text; FDTChannel uses it when
 * reading and writing its iecDataType attribute. Both directions are plain switches over the same
 * names, so a new member needs a case in each switch, or one direction throws.
 */
namespace BelneVel.Dtms.Common.Xml.FDTDevIOChannelParameterSchema
{
    using System;

#pragma warning disable 1591

    internal static class EnumerationHelper
    {
        /// <summary>
        /// Matching is exact and case-sensitive, so "bool" or an empty string is rejected with
        /// InvalidOperationException, which propagates out of FDTChannel.ReadXml.
        /// </summary>
        internal static iecDataType ParseiecDataType (string value)
        {
            switch (value)
            {
                case "BOOL": return iecDataType.BOOL;
                case "SINT": return iecDataType.SINT;
                case "INT": return iecDataType.INT;
                case "DINT": return iecDataType.DINT;
                case "LINT": return iecDataType.LINT;
                case "USINT": return iecDataType.USINT;
                case "UINT": return iecDataType.UINT;
                case "UDINT": return iecDataType.UDINT;
                case "ULINT": return iecDataType.ULINT;
                case "REAL": return iecDataType.REAL;
                case "LREAL": return iecDataType.LREAL;
                case "TIME": return iecDataType.TIME;
                case "DATE": return iecDataType.DATE;
                case "TIMEOFDAY": return iecDataType.TIMEOFDAY;
                case "DATEANDTIME": return iecDataType.DATEANDTIME;
                case "STRING": return iecDataType.STRING;
                case "BYTE": return iecDataType.BYTE;
                case "WORD": return iecDataType.WORD;
                case "DWORD": return iecDataType.DWORD;
                case "LWORD": return iecDataType.LWORD;
                case "WSTRING": return iecDataType.WSTRING;
                // The text "UNKNOWN" maps to UNKNOWN_1; this is the only case where the member
                // name and the XML text differ, and the reverse switch restores it.
                case "UNKNOWN": return iecDataType.UNKNOWN_1;
            }
            throw new InvalidOperationException(value + " is invalid for iecDataType");
        }

        /// <summary>
        /// Because an enum has its own ToString, value.ToString() never reaches this extension;
        /// callers write EnumerationHelper.ToString(value), as FDTChannel.WriteXml does, to get
        /// "UNKNOWN" rather than "UNKNOWN_1".
        /// </summary>
        internal static string ToString (this iecDataType value)
        {
            switch (value)
            {
                case iecDataType.BOOL: return "BOOL";
                case iecDataType.SINT: return "SINT";
                case iecDataType.INT: return "INT";
                case iecDataType.DINT: return "DINT";
                case iecDataType.LINT: return "LINT";
                case iecDataType.USINT: return "USINT";
                case iecDataType.UINT: return "UINT";
                case iecDataType.UDINT: return "UDINT";
                case iecDataType.ULINT: return "ULINT";
                case iecDataType.REAL: return "REAL";
                case iecDataType.LREAL: return "LREAL";
                case iecDataType.TIME: return "TIME";
                case iecDataType.DATE: return "DATE";
                case iecDataType.TIMEOFDAY: return "TIMEOFDAY";
                case iecDataType.DATEANDTIME: return "DATEANDTIME";
                case iecDataType.STRING: return "STRING";
                case iecDataType.BYTE: return "BYTE";
                case iecDataType.WORD: return "WORD";
                case iecDataType.DWORD: return "DWORD";
                case iecDataType.LWORD: return "LWORD";
                case iecDataType.WSTRING: return "WSTRING";
                case iecDataType.UNKNOWN_1: return "UNKNOWN";
            }
            // Only values outside the named members get here, such as an out-of-range integer cast
            // to iecDataType.
            throw new InvalidOperationException(value.ToString() + " is invalid fo iecDataType");
        }
    }
}
